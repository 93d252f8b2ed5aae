/*
 * Opens a menu entry on a tap: the object under the touch when it begins is remembered, and the
 * entry's scene or panel opens only if the same object is still hit when the touch ends. Dragging
 * off an entry cancels it.
 */
using UnityEngine;

public class MainLoad : MonoBehaviour 
{
	private GameSetup theGameSetup;

	public Transform MenuObj;

	private Transform hitObj;

	void Start()
	{
		theGameSetup = GameObject.FindGameObjectWithTag("gameSetup").GetComponent<GameSetup>();
	}

	void Update()
	{
		if(Input.touchCount > 0)
		{
			if(Input.GetTouch(0).phase == TouchPhase.Began)
			{
				// Input.mousePosition is used for the ray; on mobile, Unity maps the first touch
				// onto the mouse position.
				Ray ray=Camera.main.ScreenPointToRay( Input.mousePosition);
				
				RaycastHit hit;
				
				if(Physics.Raycast(ray,out hit))
				{
					hitObj = hit.transform;
				}
				else
				{
					hitObj = null;
				}
			}
		}

		if(Input.touchCount > 0)
		{
			if(Input.GetTouch(0).phase == TouchPhase.Ended)
			{
				Ray ray=Camera.main.ScreenPointToRay( Input.mousePosition);
				
				RaycastHit hit;
				
				if(Physics.Raycast(ray,out hit)&& hit.transform == hitObj)
				{
					switch(hit.collider.name)
					{
					case "Mode1":
						Application.LoadLevel("Mode1");
						break;
						
					case "Mode2":
						Application.LoadLevel("Mode2");
						break;
						
					case "Mode3":
						Application.LoadLevel("Mode3");
						break;
						
					case "Credits":
						Application.LoadLevel("Credits");
						break;
						
					case "Setup":
						theGameSetup.setupPanel.IsVisible = true;
						break;
					}
				}
			}
		}

	}
}
