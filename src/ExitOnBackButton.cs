/*
 * Quits the application on an Escape key press or a mouse click on this object.
 */
using UnityEngine;

public class ExitOnBackButton : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape))
		{            
			Application.Quit();
		}
	}

	private void OnMouseDown()
	{
		Application.Quit();

	}
}
