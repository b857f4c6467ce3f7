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

	/// <summary>
	/// This is a coroutine and must be started with StartCoroutine. The object waits out the delay
	/// before it is positioned and shown.
	/// </summary>
	public virtual IEnumerator Init(bool isPlus, Vector3 posFrom, Vector3 posTo, float delay)
	{
		yield return new WaitForSeconds(delay);
		// Moving z by -1 draws the marker in front of the two given points.
		this.posFrom = posFrom + new Vector3((float)0, (float)0, (float)(-1));
		this.posTo = posTo + new Vector3((float)0, (float)0, (float)(-1));
		this.delay = delay;
		step = default(float);
		transform.position = this.posFrom;
		SpriteRenderer spriteRenderer = plusMinus;
		Sprite[] array = plusMinusSprite;
		int num;
		if (isPlus)
		{
			num = 0;
		}
		else
		{
			num = 1;
		}
		spriteRenderer.sprite = array[num];
		Color color = plusMinus.color;
		color.a = 0f;
		plusMinus.color = color;
		gameObject.SetActive(true);
	}

	public virtual void Update()
	{
		if (gameObject.activeInHierarchy)
		{
			// step grows by deltaTime, so the marker lives about one second and is deactivated
			// once step passes 1.
			bool flag = step < 0f || step > 1f;
			if (flag)
			{
				gameObject.SetActive(false);
			}
			else
			{
				Vector3 vector = Vector3.Lerp(posFrom, posTo, step);
				transform.position = vector;
				// Alpha rises from 0 to 1 over the first half and falls back to 0 over the second.
				if (step > 0.5f)
				{
					float num3 = Mathf.Lerp(1f, 0f, (step - 0.5f) * 2);
					Color color = plusMinus.color;
					float num4 = color.a = num3;
					Color color2 = plusMinus.color = color;
				}
				else
				{
					float num5 = Mathf.Lerp(0f, 1f, step * 2);
					Color color3 = plusMinus.color;
					float num6 = color3.a = num5;
					Color color4 = plusMinus.color = color3;
				}
				float num7 = step;
				float deltaTime = Time.deltaTime;
				float num8 = step = num7 + deltaTime;
			}
		}
	}

	public virtual void Main()
	{
	}
}
