/*
 * Keeps a group of puzzle cell objects together with serializable data used to save and restore
 * it. Init creates fresh data with a new GUID string as its id and returns that id. ReadySave
 * copies the current sibling index and world position into the data. Reset adopts stored data and
 * moves the transform back to the stored position, which needs all three position entries.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PuzzleGameCellGroupData
{
    public string groupId;
    public bool isBgGroup;

    public int siblingIndex;

    public float[] position = new float[3];
}


public class PuzzleGameCellGroup : MonoBehaviour
{
    public PuzzleGameCellGroupData puzzleCellGroupData;

    public List<GameObject> cells = new List<GameObject>();


    public string Init()
    {
        puzzleCellGroupData = new PuzzleGameCellGroupData();
        puzzleCellGroupData.groupId = System.Guid.NewGuid().ToString();
        return puzzleCellGroupData.groupId;
    }

    public void ReadySave()
    {
        puzzleCellGroupData.siblingIndex = this.transform.GetSiblingIndex();
        puzzleCellGroupData.position[0] = this.transform.position.x;
        puzzleCellGroupData.position[1] = this.transform.position.y;
        puzzleCellGroupData.position[2] = this.transform.position.z;

    }

    public void Reset(PuzzleGameCellGroupData p)
    {
        puzzleCellGroupData = p;
        this.transform.position = new Vector3(puzzleCellGroupData.position[0],
            puzzleCellGroupData.position[1], puzzleCellGroupData.position[2]);
    }

    public void AddCell(GameObject o)
    {
        cells.Add(o);
    }

}
