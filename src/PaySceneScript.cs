/*
 * Each frame, Escape quits the app; a left click on this object's own 2D collider shows the MCC
 * and MNC reported by Notif and sends BuySpirit to this object.
 */
using System;
using UnityEngine;

[Serializable]
public class PaySceneScript : MonoBehaviour
{
	public TextMesh text;

	private Vector3 tempVector3;

	private Vector2 tempVector2;

	private GameObject objectSelected;

	public PaySceneScript()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		CheckInput();
	}

	public virtual void CheckInput()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
		else if (Input.GetMouseButtonDown(0))
		{
			tempVector3 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			tempVector2 = new Vector2(tempVector3.x, tempVector3.y);
			// Converts the click to world space and takes the collider at that 2D point, or null
			// if there is none.
			objectSelected = (!Physics2D.OverlapPoint(tempVector2)) ? null : Physics2D.OverlapPoint(tempVector2).gameObject;
			// Only a hit on this very GameObject triggers the purchase; clicks on other colliders
			// are ignored.
			if (objectSelected && objectSelected == gameObject)
			{
				text.text = "Trying to buy..." + Notif.GetMCC() + "-" + Notif.GetMNC() + ".";
				// SendMessage invokes BuySpirit on this object's components with an empty string
				// argument.
				gameObject.SendMessage("BuySpirit", string.Empty);
				print(Notif.GetMNC());
				print(Notif.GetMCC());
			}
		}
	}

	public virtual void Main()
	{
	}
}
