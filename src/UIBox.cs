/*
 * Spins the object around the world origin on a random axis, at a speed drawn anew each frame
 * between speed.x and speed.y degrees per second.
 */
using UnityEngine;

public class UIBox : MonoBehaviour 
{
    private Transform trans;
    private Vector3 direction;
    public Vector2 speed;
    private float nextTime;


    void Start()
    {
        trans = transform;
        direction = new Vector3(Random.Range(-360f, 360f), Random.Range(-360f, 360f), Random.Range(-360f, 360f));
    }

    void Update()
    {
        trans.RotateAround(Vector3.zero, direction, Random.Range(speed.x, speed.y) * Time.deltaTime);
    }
}
