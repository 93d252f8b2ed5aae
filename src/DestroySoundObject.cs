/*
 * Removes its own game object once the attached audio source stops playing.
 */
using UnityEngine;

public class DestroySoundObject : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
        if (!audio.isPlaying)
        {
            Destroy(gameObject);
        }
    }
}
