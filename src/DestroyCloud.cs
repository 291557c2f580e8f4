/*
 * Plays a sound once and returns its object to the pool 0.8 seconds after Init; a play request
 * that arrives before Start is deferred through isPlay.
 */
using UnityEngine;

public class DestroyCloud : MonoBehaviour {
	AudioManagerBase audioManager;
	bool isPlay=false;
	// Use this for initialization
	void Start () {
		audioManager=transform.GetComponent<AudioManagerBase>();
		if (isPlay){
			audioManager.play();
			isPlay=false;
		}
	}

	public void Init(bool play){
		Invoke ("DestroyIt", 0.8f);
		if (play){
			if (audioManager!=null){
				audioManager.play();
			}
			else{
				isPlay=true;
			}
		}

	}


	void DestroyIt(){
		GameObjManager.Instance.RecycleObj(gameObject);
	}
}
