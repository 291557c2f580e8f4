using UnityEngine;
using DG.Tweening;

public class Sequences: MonoBehaviour {
    public Transform target;

    private void Start() {
        Sequence sq = DOTween.Sequence();
        // Duration() is read while the chain is built, so the inserted X move spans only the 2
        // seconds appended so far.
        sq.Append(target.DOMoveY(2, 1)) //Append:一個一個往後執行 DOMoveY(高度, 花多久時間)
          .Join(target.DORotate(new Vector3(0, 135, 0), 1))//Join: 讓個別參數放置在Sequence同一軌道 結合.DORotate(目標,花時間, Rotate模式(預設: RotateMode.Fast))
          .Append(target.DOScaleY(0.2f, 1)) 
          .Insert(0, target.DOMoveX(4, sq.Duration()).SetRelative())//Insert:drag放置軌道任意的時間點 sq.Durati()把sequence中的時間長度抓出來
          .SetLoops(4, LoopType.Yoyo);//LoopType 重複模式(Yoyo: 到底時往回播放
    }
}
