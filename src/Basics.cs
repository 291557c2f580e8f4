using UnityEngine;
using DG.Tweening; //dotween需要

public class Basics: MonoBehaviour {
    public Transform cubeA;
    public Transform cubeB;

    /// <summary>
    /// Both cubes make the same endless relative yoyo move: A through the shortcut, B through the
    /// generic getter and setter.
    /// </summary>
    void Start () {
        // Recycling off, safe mode on, only errors logged; this runs before any tween is created.
        DOTween.Init(false,true,LogBehaviour.ErrorsOnly);

        //方法一:物件直接做移動，且回圈行駛
        /* 語法: "移動類".移動動作(要改變的值, 要變化的時間) 控制次數:SetLoops(-1, LoopType.Yoyo) -1無限次，Yoyo 循環模式到底的時候會自動回來。
         * SetRealative()是空間移動，跳脫原本的位置XYZ
         * Linear 恆速移動，InOutQuad是動作由慢變快
         * OutBounce 抵達目標時會彈跳
         * */
        //既然cubeA有使用DG.tween(using DG.Tweening) 則此功能會抓到快捷物件
        cubeA.DOMove (new Vector3(-2,2,0), 1).SetRelative ().SetLoops (-1, LoopType.Yoyo);

        //方法二:WDOTween物件
        //語法:WDOTween.to(取值時機, 要變成目標值的時機 ,目標值, 花的時間)
        //中間兩個分別是資料取的聯集，此處例子與Tweener相同，只是這個方法才可以掛載其他對象
        DOTween.To (() => cubeB.position, x => cubeB.position = x, new Vector3(-2,2,0), 1).SetRelative().SetLoops (-1, LoopType.Yoyo);
    }

}
