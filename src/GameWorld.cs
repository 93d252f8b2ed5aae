/*
 * Drops a cube from the UFO's position on each new touch, giving it the texture picked in advance.
 * The UFO tint shows that pick, and the cube is tagged by its texture's colour so Cube can compare
 * tags on contact. In Mode1 and Mode3 each drop speeds up the UFO animation. Mode3 also gives each
 * sock a random texture no other sock has, tagged the same way.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;


public class GameWorld : MonoBehaviour 
{
	public Transform UFO;//母体

	private Transform UFO_color;

	public Transform Cube;//方块

	public Texture2D[] Cube_texture;//可更换图片

	/// <summary>
	/// The same index picks both the UFO tint and the next cube's texture, so Cube_texture needs at
	/// least five entries that line up with ufoColors. Random.Range with ints excludes the upper
	/// bound, giving 0 to 4.
	/// </summary>
	int textureID = 0;//图标id

	private int click = 0;//点击的次数

	//2个袜子
	public Transform[] Socks;
	
	//2个袜子纹理
	public Texture2D[] Sock_textures;

	//Mode3 模式所用的袜子图片
	private List<Texture2D> sockTexList = new List<Texture2D>();

	private Transform box;

	//自毁特效
	public Transform vfx_explosion,vfx_explosion02;
	
	//落地冒烟特效
	public Transform vfx_smoke, vfx_smoke02;

	Color[] ufoColors = new Color[5];

	public List<Transform> Boxes = new List<Transform>();

	void Start () 
	{
		click = 0;	

		//颜色初始化
		ufoColors[0] = new Color(0.91f,0.23f,0.29f,0.4f);
		ufoColors[1] = new Color(0.17f,0.68f,0.30f,0.4f);
		ufoColors[2] = new Color(0.78f,0.53f,0.20f,0.4f);
		ufoColors[3] = new Color(0.22f,0.39f,0.89f,0.4f);
		ufoColors[4] = new Color(0.59f,0.23f,0.90f,0.4f);

		//随机获得颜色ID
		textureID = Random.Range(0,ufoColors.Length);

		//第一个方块显示颜色初始化
		UFO_color = FindChild(UFO,"ufo_color");
		
		UFO_color.renderer.material.SetColor("_TintColor",ufoColors[textureID]);

		switch(Application.loadedLevelName)
		{
		case "Mode1":
			UFO.GetComponent<Animator>().speed = 1;
			Boxes.Clear();
			break;

		case "Mode2":
			UFO.GetComponent<Animator>().speed = 1;
			break;

		case "Mode3":
			UFO.GetComponent<Animator>().speed = 1;

			foreach(Texture2D tex in Sock_textures)
			{
				sockTexList.Add(tex);
			}

			foreach (Transform sock in Socks) 
			{
				// Removing the chosen texture means no two socks share one. This needs at least as
				// many sock textures as socks.
				Texture2D t = sockTexList[Random.Range(0,sockTexList.Count)];

				sock.renderer.material.mainTexture = t;

				sockTexList.Remove(t);
				
				switch(t.name)
				{
				case "socks_red":
					sock.tag = "red";
					break;
				
				case "socks_green":
					sock.tag = "green";
					break;
				
				case "socks_yellow":
					sock.tag = "yellow";
					break;
				
				case "socks_blue":
					sock.tag = "blue";
					break;

				case "socks_purple":
					sock.tag = "purple";
					break;
				}
			}
			break;
		}
	}

	void Update () 
	{
		if(Input.touchCount > 0 )
		{
			// Only the Began phase of the first touch counts, so one tap drops exactly one cube.
			if(Input.GetTouch(0).phase == TouchPhase.Began)
			{
				Creat();
			}		
		}
	}

	public void Creat () 
	{
		switch(Application.loadedLevelName)
		{
			case "Mode1":
			box = Instantiate(this.Cube,UFO.position,Quaternion.identity) as Transform;

			box.renderer.material.mainTexture = Cube_texture[textureID];

			box.rigidbody.AddForce(new Vector3(0, -1000, 0));

			// The speed is checked before adding, so it rises from 1 by 0.005 a drop, reaches
			// about 2 after some 200 drops, and then stops.
			if(UFO.GetComponent<Animator>().speed < 2)
			{
				UFO.GetComponent<Animator>().speed += 0.005f;
			}
			break;
			
			case "Mode2":
			box = Instantiate(this.Cube,UFO.position,Quaternion.Euler(270,Random.Range(0f,360f),0)) as Transform;

			box.renderer.material.mainTexture = Cube_texture[textureID];

			box.rigidbody.AddForce(new Vector3(0, -1000, 0));
			break;

			case "Mode3":
			box = Instantiate(this.Cube,UFO.position,Quaternion.identity) as Transform;

			box.localScale = new Vector3 (0.7f, 0.7f, 0.7f);

			box.renderer.material.mainTexture = Cube_texture[textureID];

			box.rigidbody.AddForce(new Vector3(0, -1000, 0));
	
			box.rigidbody.AddTorque(Random.Range(0,360),Random.Range(0,360),Random.Range(0,360));
			
			if(UFO.GetComponent<Animator>().speed < 2)
			{
				UFO.GetComponent<Animator>().speed += 0.005f;
			}
			break;
		}

		// A texture name outside these five leaves the tag the prefab already had.
		switch(box.renderer.material.mainTexture.name)
		{
			case "cube_red":
			box.tag = "red";
			break;
			
			case "cube_green":
			box.tag = "green";
			break;
			
			case "cube_yellow":
			box.tag = "yellow";
			break;

			case "cube_blue":
			box.tag = "blue";

			break;
			
			case "cube_purple":
			box.tag = "purple";
			break;
		}

		click += 1;

		textureID = Random.Range(0,ufoColors.Length);
		
		UFO_color.renderer.material.SetColor("_TintColor",ufoColors[textureID]);
	}

	//查找子集组件
	Transform FindChild(Transform _parent,string _name)
	{
		// The search includes the parent itself and only active objects, and returns the first
		// match by name or null.
		Transform[] allChilds = _parent.GetComponentsInChildren<Transform>();
		
		foreach (Transform child in allChilds)
		{
			if (child.name == _name)
			{
				return child;
			}
		}
		
		return null;
	}
}
