using UnityEngine;

/// <summary>
/// Plays the sound of its object's AudioSource.
/// </summary>
public class AudioManagerBase : MonoBehaviour
{
    public void play()
    {
        GetComponent<AudioSource>().Play();
    }
}
