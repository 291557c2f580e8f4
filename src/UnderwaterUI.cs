/*
 * Drives a Dropdown that shows exactly one of several objects: on change, every listed object is
 * hidden, then the one at the selected index is shown.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UnderwaterUI : MonoBehaviour {
    Dropdown waterSwitch;

    [SerializeField]//確保private欄位可在inspector界面使用
    List<GameObject> options;

    void Start () {
        waterSwitch = GetComponent<Dropdown>();
        waterSwitch.captionText.text = "Water Type";
    }

    public void OnChange() {
        foreach (GameObject option in options) {
            if (option != null)
                option.SetActive(false);
        }

        // The dropdown index has to be within the options list.
        GameObject selectedOption = options[waterSwitch.value];
        if (selectedOption != null)
            selectedOption.SetActive(true);
    }
}
