/*
 * Destroys its game object time seconds after it starts.
 */
using UnityEngine;

public class SkillDestroy : MonoBehaviour
{
    public float time;

    void Start()
    {
        Destroy(gameObject, time);
    }
}
