using UnityEngine;

public class SMoothmovement : MonoBehaviour {
    
    Vector2 velocity;//放置速度
    public float smoothTimeX;//放置平滑移動的上限 smoothed time
    public GameObject player;//player物件

    // Update is called once per frame
    void LateUpdate () {
        //移動質與目標值，importvalue是此移動的計算時間，此例子與smoothed time(參考vector2 velocity)是相同的時間
        float posX = Mathf.SmoothDamp (transform.position.x, player.transform.position.x, ref velocity.x, smoothTimeX);
        // Each axis keeps its own velocity component across frames, and z is kept so the camera's
        // depth never changes.
        float posY = Mathf.SmoothDamp(transform.position.y, player.transform.position.y, ref velocity.y , smoothTimeX);
        //用以上方法算出兩個posX與posY 構成主物件的中心位置
        transform.position = new Vector3(posX,posY , transform.position.z);//設定移動距離
    }
}
