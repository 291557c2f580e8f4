/*
 * Loads a scene by name, replacing the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;		

public class LevelController:MonoBehaviour{
	public void LoadScene(string sceneN){
		SceneManager.LoadScene(sceneN);
	}

}
