/*
 * Turns mouse or touch input into taps on a single video button: a press records the 2D collider
 * under the pointer, and the release acts only if it lands on that same object. A green button
 * turns red and sends StartPlaying; any other colour sends StartCaching. Escape quits.
 */
using UnityEngine;

[System.Serializable]
public class PokktDemoScript : MonoBehaviour {

	public TextMesh textState;
	public GameObject buttonVideo;
	
	private Vector3 tempVector3;
	private Vector2 tempVector2;
	
	private GameObject objectSelected;
	private GameObject objectDown;
	
	public virtual void Start () {}
	
	public virtual void Update() { CheckInput(); }
	
	public virtual void CheckInput()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
			Application.Quit();
		
		else
		{
			//=============================
			if (Input.GetMouseButtonDown(0))
			{
				tempVector3 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				tempVector2 = new Vector2(tempVector3.x, tempVector3.y);
				// OverlapPoint yields null when no 2D collider lies under the point.
				objectSelected = (Physics2D.OverlapPoint(tempVector2)) ? Physics2D.OverlapPoint(tempVector2).gameObject : null;
				
				if (objectSelected)
				{
					objectDown = objectSelected;
					
					// Pressed feedback: the button grows from 2 by 1 to 2.2 by 1.1.
					if (objectSelected == buttonVideo)
						buttonVideo.transform.localScale = new Vector3(2.2f,1.1f,1f);
				}
			}
			
			//=============================
			if (Input.GetMouseButtonUp(0))
			{
				tempVector3 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				tempVector2 = new Vector2(tempVector3.x, tempVector3.y);
				objectSelected = (Physics2D.OverlapPoint(tempVector2)) ? Physics2D.OverlapPoint(tempVector2).gameObject : null;
				
				if (objectSelected)
				{
					if (objectDown == objectSelected)
					{
						if (objectSelected == buttonVideo)
						{
							textState.text = "Video Caching";
							if (buttonVideo.GetComponent<Renderer>().material.color == Color.green)
							{
								buttonVideo.GetComponent<Renderer>().material.color = Color.red;
								gameObject.SendMessage("StartPlaying",0);
							}
							
							else
								gameObject.SendMessage("StartCaching",0);
						}
					}
				}
				
				// This runs on every release, hit or miss, so the button returns to normal size.
				buttonVideo.transform.localScale = new Vector3(2f,1f,1f);
				objectSelected = null;
			}
		}
	}
}
