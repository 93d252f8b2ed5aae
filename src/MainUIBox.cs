/*
 * Fills the menu backdrop with boxNum copies of theBox. Each copy gets a random position within
 * plus or minus LenghtXYZ on each axis, a random rotation, a uniform scale from 0.01 to boxSize,
 * and a random colour.
 */
using UnityEngine;

public class MainUIBox : MonoBehaviour 
{
	public Vector3 LenghtXYZ;
	
	public int boxNum;

	public float boxSize;

	public Transform theBox;

	// Use this for initialization
	void Start () 
	{
		for(int i=0;i<boxNum;i++)
		{
			Vector3 dPos = new Vector3(Random.Range(-LenghtXYZ.x,LenghtXYZ.x),
			                           Random.Range(-LenghtXYZ.y,LenghtXYZ.y),
			                           Random.Range(-LenghtXYZ.z,LenghtXYZ.z));

			Transform box = Instantiate(theBox,dPos,Quaternion.Euler(Random.Range(0f,360f),Random.Range(0f,360f),Random.Range(0f,360f))) as Transform;

			float scaleValue = Random.Range(0.01f,boxSize);

			box.localScale = new Vector3(scaleValue,scaleValue,scaleValue);

			// Reading renderer.material gives each box its own material copy, so the colours stay
			// independent.
			box.renderer.material.color = new Color(Random.Range(0f,1f),Random.Range(0f,1f),Random.Range(0f,1f));
		}
	}
}
