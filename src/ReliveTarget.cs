/*
 * Acts as a checkpoint. When Player touches it, it shows obj, plays its sound only the first time
 * and becomes GameStatus.target; if target was empty, it also becomes startTarget. After the first
 * touch, obj follows the checkpoint's visibility.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class ReliveTarget : PlayerCollisionBase
{
    public GameObject obj;
    bool isShow;
    AudioManagerBase audioManager;
    void Start()
    {
        audioManager = transform.GetComponent<AudioManagerBase>();
    }

    protected override void Collision()
    {
        if (!isShow)
        {
            audioManager.play();
        }
        obj.SetActive(true);
        isShow = true;

        if (GameStatus.Instance.target == null)
        {
            GameStatus.Instance.startTarget = this.transform;
        }

        GameStatus.Instance.target = this.transform;
    }

    private void OnBecameVisible()
    {
        if (isShow)
        {
            obj.SetActive(true);
        }
    }

    private void OnBecameInvisible()
    {
        obj.SetActive(false);
    }
}
