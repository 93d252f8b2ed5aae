using UnityEngine;
using System.Collections;

public class Cube : MonoBehaviour 
{
	private GameWorld theGameWorld;//GameWorld 脚本

	private GameSetup theGameSetup;//GameSetup 脚本
	
	private Transform trans;//方块 Transform组件

	bool IsCol;//是否与特定区域碰撞

	float col_posY;//取到碰撞区域的Y坐标值

	bool CanGameOver;

	//初始化
	void Start () 
	{
		theGameWorld = GameObject.FindGameObjectWithTag("gameWorld").GetComponent<GameWorld>();
		theGameSetup = GameObject.FindGameObjectWithTag("gameSetup").GetComponent<GameSetup>();

		trans = transform;

		IsCol = false;
		// Sits far below any ground, so the Mode2 height check in Update cannot fire until a
		// ground hit records the real height.
		col_posY = -100;

		CanGameOver = true;
	}	

	// Update is called once per frame
	void Update () 
	{
		switch(Application.loadedLevelName)
		{
			case "Mode1":
			break;
			case "Mode2":
			// CanGameOver makes GameOver fire once, here or in WaitTest; without it every frame
			// below the ground would call it again.
			if(trans.position.y < col_posY && CanGameOver)
			{
				theGameSetup.GameOver();

				CanGameOver = false;
			}
			break;
			case "Mode3":
			break;
		}
	}

	void OnCollisionEnter(Collision col)
	{
		switch(Application.loadedLevelName)
		{
			case "Mode1":
			// Cubes pair only when their colour tags match; both are destroyed and one point
			// scored. Untagging the other cube keeps its own contact from pairing again.
			if(col.gameObject.tag == trans.tag)
			{
				Instantiate(theGameWorld.vfx_explosion02,col.gameObject.transform.position ,Quaternion.Euler(270,0,0));
				
				Destroy(col.gameObject);
				
				col.gameObject.tag = "Untagged";
				
				Destroy(trans.gameObject);
				
				theGameSetup.ShowScore();
			}
			
			Instantiate(theGameWorld.vfx_smoke,col.contacts[0].point,Quaternion.Euler(270,0,0));
			break;
			
			case "Mode2":
			switch(col.gameObject.tag)
			{
				case "ground":
				// Only the first ground contact counts; later bounces must not restart the timer
				// or move the recorded height.
				if(!IsCol)
				{
					col_posY = col.gameObject.transform.position.y;

					// Retagging as ground lets the next cube land on this one in Mode2.
					trans.tag = "ground";

					StartCoroutine(WaitTest());
					
					IsCol = true;
					
					Instantiate(theGameWorld.vfx_smoke,col.contacts[0].point,Quaternion.Euler(270,0,0));
				}
				break;
			}
			break;

			case "Mode3":
			if(col.gameObject.tag == trans.tag)
			{
				theGameSetup.ShowScore();

				Destroy(trans.gameObject);

				Instantiate(theGameWorld.vfx_explosion,col.contacts[0].point,Quaternion.Euler(270,0,0));
			}
			else
			{
				Instantiate(theGameWorld.vfx_smoke02,col.contacts[0].point,Quaternion.Euler(270,0,0));

				Destroy(trans.gameObject);

				theGameSetup.GameOver();
			}
			break;
		}
	}

	void OnTriggerEnter(Collider col)
	{
		switch(col.tag)
		{
			case "deadLine":
			theGameSetup.GameOver();
			break;
		}
	}

	IEnumerator WaitTest()
	{
		// After three seconds the cube must still sit at or above the ground height it first hit,
		// or the game ends.
		yield return new WaitForSeconds(3);

		if(trans.position.y >= col_posY)
		{
			theGameSetup.ShowScore();
		}
		else if(CanGameOver)
		{
			theGameSetup.GameOver();

			CanGameOver = false;
		}
	}
}
