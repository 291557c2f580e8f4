/*
 * Declares serializable data for one puzzle cell: grid ids and counts, sibling and layer indices,
 * boundary and completion flags, origin, size and position as float arrays, and an invalidKey
 * list. PuzzleGameCell itself has no members.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class PuzzleGameCellData
{
    public bool isOver;
    public int xId;
    public int yId;
    public int numX;
    public int numY;
    public int siblingIndex;
    public int layerIndex;
    public bool isBoundary;

    public float[] originPosition = new float[3];
    public float[] cellSize = new float[2];

    public string puzzlesTransformId = string.Empty;
    public float[] position = new float[3];
    public List<string> invalidKey = new List<string>();


}


public class PuzzleGameCell : MonoBehaviour
{

}
