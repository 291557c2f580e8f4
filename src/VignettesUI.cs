/*
 * Drives a Dropdown that swaps the sprite of one Image: the selected index picks a sprite from
 * options, and a null entry hides the Image instead of showing it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class VignettesUI : MonoBehaviour {
    Dropdown switcher;

    [SerializeField]
    Image image;//在inspectot選單中有一個Image Compenent

    [SerializeField]//有指定該選項才顯示
    List<Sprite> options;//有一個同名的類

    void Start () {
        switcher = GetComponent<Dropdown>();//與current物件綁定
        switcher.captionText.text = "Vingette Type";
    }

    public void OnChange() {
        Sprite sprite = options[switcher.value];
        bool hasValue = sprite != null;

        image.gameObject.SetActive(hasValue);//如果使用到image物件才用setActive

        if(hasValue){
            image.sprite = sprite;
         }
    }
}
