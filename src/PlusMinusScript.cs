/*
 * Shows a floating plus or minus sign that glides from one point to another while fading in and
 * then out, and hides itself when done. Init is an iterator, so its body waits the delay and sets
 * everything up only when it is run as a coroutine.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class PlusMinusScript : MonoBehaviour
{
	public SpriteRenderer plusMinus;

	public Sprite[] plusMinusSprite;

	private float step;

	private Vector3 posFrom;

	private Vector3 posTo;

	private float delay;

	public PlusMinusScript()
	{
	}

	public virtual void Start()
	{
	}

	public virtual IEnumerator Init(bool isPlus, Vector3 posFrom, Vector3 posTo, float delay)
	{
		yield return new WaitForSeconds(delay);
		// Both endpoints are shifted by -1 along z.
		this.posFrom = posFrom + new Vector3(0, 0, -1);
		this.posTo = posTo + new Vector3(0, 0, -1);
		this.delay = delay;
		step = 0;
		transform.position = this.posFrom;
		plusMinus.sprite = plusMinusSprite[isPlus ? 0 : 1];
		Color color = plusMinus.color;
		color.a = 0f;
		plusMinus.color = color;
		gameObject.SetActive(true);
	}

	public virtual void Update()
	{
		if (gameObject.activeInHierarchy)
		{
			// step counts elapsed seconds, so the flight lasts about one second before the object
			// deactivates.
			if (step < 0f || step > 1f)
			{
				gameObject.SetActive(false);
			}
			else
			{
				transform.position = Vector3.Lerp(posFrom, posTo, step);
				// Alpha rises over the first half and falls over the second: step 0.25 gives 0.5,
				// step 0.5 gives 1, and step 0.75 gives 0.5.
				if (step > 0.5f)
				{
					Color color = plusMinus.color;
					color.a = Mathf.Lerp(1f, 0f, (step - 0.5f) * 2);
					plusMinus.color = color;
				}
				else
				{
					Color color = plusMinus.color;
					color.a = Mathf.Lerp(0f, 1f, step * 2);
					plusMinus.color = color;
				}
				step += Time.deltaTime;
			}
		}
	}

	public virtual void Main()
	{
	}
}
