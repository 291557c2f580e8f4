/*
 * Every 0.65 seconds, toggles the next object in puzzles on or off and wraps back to the first
 * after the last, so the pieces flash in a repeating cycle.
 */
using UnityEngine;
using DG.Tweening;
public class PuzzleLoading : MonoBehaviour
{
    private int index;

    public GameObject[] puzzles;

    float time;

    void Update()
    {
        time += Time.deltaTime;
        if (time >= 0.65f)
        {
            time -= 0.65f;
            if (index >= puzzles.Length)
            {
                index = 0;
            }
            puzzles[index].SetActive(!puzzles[index].activeSelf);
            index++;
        }

    }
}
