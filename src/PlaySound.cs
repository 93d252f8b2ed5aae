/*
 * Plays one randomly chosen clip from Sounds when the configured trigger fires: at start, on
 * click, or when a dfControl becomes visible. After waitTime seconds, it creates a copy of the
 * soundObject prefab under the main camera. It then sets the copy's clip, looping and
 * VolumeControl category, and starts playback.
 */
using UnityEngine;
using System.Collections;

public class PlaySound : MonoBehaviour
{
    public enum Trigger    //触发类型
    {
        OnClick,
        OnStart,
        OnShow
    }
    public Trigger trigger;

    public enum Category  //音频种类枚举
    {
         Music, Audio
    }
    public Category category = Category.Audio;   //默认为音效音乐

    public bool Isloop;

    [Range(0,1)]    //inspector检视面板显示最大值和最小值  在代码中是实际数值
    public static float volume = 1;

    public AudioClip[] Sounds;   //合集attack  随机播放

    public Transform soundObject;

    private AudioClip clip;
    public float waitTime;
    void Start()
    {
        if (trigger == Trigger.OnStart)    //当触发条件为自动
        {
            // Sounds must not be empty; with Length 3 this picks index 0, 1 or 2, since the
            // integer Range excludes its maximum.
            clip = Sounds[Random.Range(0, Sounds.Length)];
            StartCoroutine(Play(clip));
        }
    } 
    void OnClick()
    {
        if (trigger == Trigger.OnClick)   //点击触发
        {
            clip = Sounds[Random.Range(0, Sounds.Length)];
            StartCoroutine(Play(clip));
        }
    }
    public void OnIsVisibleChanged(dfControl control, bool value)
    {
        if (value && trigger == Trigger.OnShow)   //如果对象此时显示为激活状态 显示按钮孩子（attack）对象控制音频
        {
            clip = Sounds[Random.Range(0, Sounds.Length)];
            StartCoroutine(Play(clip));
        }

    }
    IEnumerator Play(AudioClip _clip)
    {
        yield return new WaitForSeconds(waitTime);
        // The prefab must carry an audio source and a VolumeControl, because both are used below.
        Transform _soundObj = Instantiate(soundObject) as Transform;
        _soundObj.parent = Camera.main.transform;   //与相机相连接
        _soundObj.audio.clip = _clip;
        _soundObj.audio.loop = Isloop;
        switch (category)   //将设置脚本引用过来
        {
            case Category.Music:
                _soundObj.GetComponent<VolumeControl>().category = VolumeControl.Category.Music;
                break;
            case Category.Audio:
                _soundObj.GetComponent<VolumeControl>().category = VolumeControl.Category.Audio;
                break;
        }
        _soundObj.audio.Play();
    }
}
