/*
 * Sizes its circle trigger from GameLevel, for example 0.05 + 3 × 0.2 = 0.65 at GameLevel 3. On
 * contact with an Enemy it sets PlayerStatus to 0 and saves an incremented DieNum.
 */
using UnityEngine;

public class PlayerDieTrigger : MonoBehaviour
{
    void Start()
    {
        this.transform.GetComponent<CircleCollider2D>().radius = (float)(0.05 + GameStatus.Instance.gameStatusData.GetNumberValue("GameLevel") * 0.2);
    }

    protected void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "Enemy")
        {
            GameStatus.Instance.SetPlayerStatus(0);
            EncryptionManager.SetInt("DieNum", EncryptionManager.GetInt("DieNum", 0) + 1);
            EncryptionManager.Save();
        }
    }
}
