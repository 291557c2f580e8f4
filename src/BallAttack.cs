/*
 * Spawns a pooled object at the target's position and rotation every `time` seconds, then calls
 * Init on its AutoRecycle component.
 */
using UnityEngine;

public class BallAttack:MonoBehaviour {

    public Transform target;
    public string path;
    private float attackTime = 0;
    public float time = 3;

	void Update () {
        attackTime += Time.deltaTime;
        // The timer is reduced by `time`, not zeroed, so overshoot carries over: with time 3 and
        // attackTime 3.2, the next spawn comes 2.8 seconds later.
        if(time <= attackTime) {
            // 使用对象池来管理Obj
            attackTime -=time;

            AutoRecycle obj = GameObjManager.Instance.GetGameObj(path, target.position, target.rotation).GetComponent<AutoRecycle>();
            obj.Init();
        }
    }

}
