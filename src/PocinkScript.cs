/*
 * Runs a jumping character built from head, body and hand sprites with a ground shadow. Start
 * reads ghostIndex from PlayerPrefs and, when it maps to "Pocink", swaps in the coponk sprite set,
 * hides the hand and uses the jump clip. A collision with layer 10 marks the character grounded,
 * and StartJump jumps only while grounded, so no jump can happen before the first landing.
 * LateUpdate resizes the shadow by height; in the air it sets the head sprite from vertical
 * velocity, and on the ground it restores the resting sprites every 1 to 2 seconds.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class PocinkScript : MonoBehaviour
{
	public Animator animHead;

	public Animator animBody;

	public Animator animHand;

	public SpriteRenderer head;

	public SpriteRenderer body;

	public GameObject hand;

	public Sprite[] headSprite;

	public Sprite[] bodySprite;

	public Transform shadow;

	public ParticleSystem pocongParticle;

	public ParticleSystem sweatParticle;

	public GameObject gantunganImlek;

	public GameObject panorama;

	public Sprite[] coponkHeadSprite;

	public Sprite[] coponkBodySprite;

	public AudioClip jumpAudioClip;

	private bool isOnGround;

	private float refreshSprite;

	private int[] ghostSort;

	private string[] ghostSortName;

	public PocinkScript()
	{
		// ghostSort maps each index to itself, so ghostIndex picks a name directly; index 4 is
		// "Pocink", and an index outside 0 to 5 throws.
		ghostSort = new int[6]
		{
			0,
			1,
			2,
			3,
			4,
			5,
		};
		ghostSortName = new string[6]
		{
			"Krampus",
			"Coponk",
			"Frosty",
			"Copink",
			"Pocink",
			"Scrowy",
		};
	}

	public virtual void Start()
	{
		int index = PlayerPrefs.GetInt("ghostIndex", 1);
		if (ghostSortName[ghostSort[index]] == "Pocink")
		{
			headSprite = coponkHeadSprite;
			bodySprite = coponkBodySprite;
			head.sprite = headSprite[0];
			body.sprite = bodySprite[0];
			hand.SetActive(false);
			GetComponent<AudioSource>().clip = jumpAudioClip;
		}
		coponkHeadSprite = null;
		coponkBodySprite = null;
	}

	public virtual void Init()
	{
		print("Masuk");
		gameObject.SetActive(true);
		shadow.gameObject.SetActive(true);
	}

	public virtual void Update()
	{
	}

	public virtual void LateUpdate()
	{
		Vector3 localScale = shadow.localScale;
		// The shadow width is 0.3 when y is 4.4 and grows to a maximum of 0.6 when y is 0.5 or
		// lower, since (4.4 - 0.5) / 13 = 0.3. Alpha follows it, from 0.325 up to 0.4.
		localScale.x = 0.3f + Mathf.Clamp((4.4f - transform.position.y) / 13f, 0, 0.3f);
		shadow.localScale = localScale;
		localScale = shadow.localScale;
		localScale.y = shadow.localScale.x;
		shadow.localScale = localScale;
		float alpha = 0.25f + shadow.localScale.x * 0.25f;
		Color color = shadow.GetComponent<Renderer>().material.color;
		color.a = alpha;
		shadow.GetComponent<Renderer>().material.color = color;
		if (!isOnGround)
		{
			float y = GetComponent<Rigidbody2D>().velocity.y;
			// The head sprite changes only when vertical speed exceeds 1 either way, so near the
			// top of a jump it keeps its last sprite.
			if (y > 1f)
			{
				head.sprite = headSprite[1];
			}
			else if (y < -1f)
			{
				head.sprite = headSprite[2];
			}
		}
		else if (!(refreshSprite >= 0))
		{
			refreshSprite = UnityEngine.Random.Range(1f, 2.001f);
			body.sprite = bodySprite[0];
			head.sprite = headSprite[0];
		}
		else
		{
			refreshSprite -= Time.deltaTime;
		}
	}

	public virtual IEnumerator StartJump(float delay, int isSound)
	{
		PocinkSweat();
		yield return new WaitForSeconds(delay);
		if (isOnGround)
		{
			// Clearing the grounded flag before the impulse blocks a second jump until another
			// layer-10 collision.
			isOnGround = false;
			body.sprite = bodySprite[2];
			if (isSound == 1)
			{
				GetComponent<AudioSource>().Play();
			}
			GetComponent<Rigidbody2D>().AddForce(new Vector2(0f, 1800f), ForceMode2D.Impulse);
			pocongParticle.Play();
		}
	}

	public virtual void PocinkSweat()
	{
		// Sweat plays only when the character is at y 1 or below.
		if (!(transform.position.y > 1f))
		{
			sweatParticle.Play();
		}
	}

	public virtual IEnumerator OnTrig(int layer)
	{
		// The trigger layer chooses the reaction: 15 plays a head animation, 16 shows body sprite
		// 1 for 0.25 s, and 17 runs sprites 3, 4 and 3 and ends on 5, which stays until the next
		// landing or grounded refresh.
		if (layer == 15)
		{
			animHead.Play("PocinkHeadSundul");
		}
		else if (layer == 16)
		{
			body.sprite = bodySprite[1];
			yield return new WaitForSeconds(0.25f);
			body.sprite = bodySprite[0];
		}
		else if (layer == 17)
		{
			body.sprite = bodySprite[3];
			yield return new WaitForSeconds(0.1f);
			body.sprite = bodySprite[4];
			yield return new WaitForSeconds(0.4f);
			body.sprite = bodySprite[3];
			yield return new WaitForSeconds(0.1f);
			body.sprite = bodySprite[5];
		}
	}

	public virtual void OnCollisionEnter2D(Collision2D coll)
	{
		if (coll.gameObject.layer == 10)
		{
			isOnGround = true;
			body.sprite = bodySprite[0];
			refreshSprite = UnityEngine.Random.Range(1f, 2.001f);
		}
	}

	/// <summary>
	/// Destroys the panorama, the Imlek decoration, the shadow and this character.
	/// </summary>
	public virtual void Bubar()
	{
		UnityEngine.Object.Destroy(panorama);
		UnityEngine.Object.Destroy(gantunganImlek);
		UnityEngine.Object.Destroy(shadow.gameObject);
		UnityEngine.Object.Destroy(gameObject);
	}

	public virtual void Main()
	{
	}
}
