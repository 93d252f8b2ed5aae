/*
 * Each frame, sets the attached audio source's volume to GameSetup's music or effects level,
 * chosen by category, which PlaySound sets after creating the object.
 */
using UnityEngine;

public class VolumeControl : MonoBehaviour
{
    public enum Category
    {
        Music,Audio
    }
    [HideInInspector]
    public Category category = Category.Audio;

    void Start()
    {
    }

    void Update()
    {
        switch (category)
        {
            case Category.Music:
                audio.volume = GameSetup.musicVolume;   //引用GameSetup音量
                break;
            case Category.Audio:
                audio.volume = GameSetup.audioVolume;
                break;
        }
    }
}
