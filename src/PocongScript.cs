/*
 * Drives a ghost character's sprites, shadow and reactions. Start picks a skin from the saved
 * ghost index. StartJump, OnCollisionEnter2D and LateUpdate then share isOnGround and the
 * animator's "status" integer: a jump sets status -1, so LateUpdate shows rising or falling
 * frames, and touching layer 10 switches to idle frames that change on a random timer. OnTrig and
 * PocongSad are coroutines that briefly override sprites, and OnTrig puts back the status it
 * found. HalloweenTime swaps in the Scrowy skin behind a smoke animation, or, when passed false,
 * releases those sprites.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PocongScript : MonoBehaviour {
	
	public GameManagerScript gmScript;
	public Game2ManagerScript gm2Script;
	public Animator animHead;
	public Animator animBody;
	public SpriteRenderer head;
	public SpriteRenderer body;
	public GameObject hand;
	/// <summary>
	/// Frame layout used below: body 0 rising, 1 falling, 2 and 3 idle, 4 layer 12 hit, 5 and 6
	/// layer 13 hit; head 0 normal, 1 to 3 the sad sequence.
	/// </summary>
	public Sprite[] headSprite;
	public Sprite[] bodySprite;
	public TrailRenderer legTrail;
	public AudioClip[] kungfuAudio;
	public Transform shadow;
	public ParticleSystem pocongParticle;
	public Sprite[] sandyHeadSprite;
	public Sprite[] sandyBodySprite;
	public Sprite[] snowyHeadSprite;
	public Sprite[] snowyBodySprite;
	public Sprite[] copinkHeadSprite;
	public Sprite[] copinkBodySprite;
	public Sprite[] pocinkHeadSprite;
	public Sprite[] pocinkBodySprite;
	public Sprite[] scrowyHeadSprite;
	public Sprite[] scrowyBodySprite;
	public SpriteRenderer smoke;
	public Sprite[] smokeSprite;
	
	private bool isOnGround;
	private float refreshSprite;
	private int headHit;
	private int bodyHit;
	private int legHit;
	/// <summary>
	/// ghostSort maps the saved index to a slot in ghostSortName, and Start compares names, so
	/// index 1 (Coponk) matches no branch and keeps the sprites set in the inspector.
	/// </summary>
	private int[] ghostSort = {0,1,2,3,4,5};
	private string[] ghostSortName = {"Krampus","Coponk","Frosty","Copink","Pocink","Scrowy"};
	
	public virtual void Start () 
	{
		int indexGhost = PlayerPrefs.GetInt("ghostIndex", 1);
		
		headHit = 0;
		bodyHit = 0;
		legHit = 0;
		
		// Nulling the skin fields afterwards leaves the chosen skin intact, because headSprite and
		// bodySprite still reference the arrays; the Scrowy arrays are kept since HalloweenTime
		// needs them.
		if (ghostSortName[ghostSort[indexGhost]] == ghostSortName[0])
			ChangeSkin(sandyHeadSprite, sandyBodySprite);
		
		else if (ghostSortName[ghostSort[indexGhost]] == ghostSortName[2])
			ChangeSkin(snowyHeadSprite, snowyBodySprite);
		
		else if (ghostSortName[ghostSort[indexGhost]] == ghostSortName[3])
			ChangeSkin(copinkHeadSprite, copinkBodySprite);
		
		else if (ghostSortName[ghostSort[indexGhost]] == ghostSortName[4])
		{
			ChangeSkin(pocinkHeadSprite, pocinkBodySprite);
			// Only the Pocink skin turns on the extra hand object.
			hand.SetActive(true);
		}
		
		else if (ghostSortName[ghostSort[indexGhost]] == ghostSortName[5])
			ChangeSkin(scrowyHeadSprite, scrowyBodySprite);
		
		// destroy unnecessary asset
		sandyHeadSprite = null;
		sandyBodySprite = null;
		snowyHeadSprite = null;
		snowyBodySprite = null;
		copinkHeadSprite = null;
		copinkBodySprite = null;
		pocinkHeadSprite = null;
		pocinkBodySprite = null;
	}
	
	//==============================================================
	
	public virtual void Init (float posX) 
	{
		Vector3 tempPosition = transform.position;
		tempPosition.x = posX;
		transform.position = tempPosition;
		
		// The shadow takes the same x while keeping its own y.
		Vector3 shadowPosition = shadow.position;
		shadowPosition.x = transform.position.x;
		shadow.position = shadowPosition;
		
		gameObject.SetActive(true);
		shadow.gameObject.SetActive(true);
	}
	
	//==============================================================
	
	public virtual void Update () {}
	
	//==============================================================
	
	public virtual void LateUpdate()
	{
		// The shadow grows as the body drops: at y 4.4 the scale is 0.3, and at y -0.5 the term is
		// 4.9 / 13 = 0.377, clamped to 0.3, giving 0.6.
		float tempScale = 0.3f + Mathf.Clamp((4.4f - transform.position.y) / 13, 0, 0.3f);
		Vector3 tempLocalScale = shadow.localScale;
		tempLocalScale.x = tempScale;
		shadow.localScale = tempLocalScale;
		// Y is copied from the new x so the shadow scales evenly.
		tempLocalScale = shadow.localScale;
		tempLocalScale.y = shadow.localScale.x;
		shadow.localScale = tempLocalScale;
		
		// With scale between 0.3 and 0.6, alpha runs from 0.325 to 0.4.
		float tempAlpha = 0.25f + (shadow.localScale.x * 0.25f);
		Color tempColor = shadow.GetComponent<Renderer>().material.color;
		tempColor.a = tempAlpha;
		shadow.GetComponent<Renderer>().material.color = tempColor;
		
		if (!isOnGround)
		{
			if (animBody.GetInteger("status") == -1)
			{
				// Vertical speed between -1 and 1 keeps whatever frame is showing.
				if (GetComponent<Rigidbody2D>().velocity.y > 1 && body.sprite != bodySprite[0])
					body.sprite = bodySprite[0];
				
				else if (GetComponent<Rigidbody2D>().velocity.y < -1 && body.sprite != bodySprite[1])
					body.sprite = bodySprite[1];
			}
		}
		
		else
		{
			// Each idle frame lasts 1 to 2.001 seconds before another is drawn.
			if (refreshSprite < 0)
			{
				refreshSprite = Random.Range (1f, 2.001f);
				// Integer Random.Range excludes its upper bound, so this picks frame 2 or 3.
				body.sprite = bodySprite[Random.Range(2,4)];
			}
			
			else
				refreshSprite -= Time.deltaTime;
		}
	}
	
	//==============================================================
	
	public virtual void StartJump()
	{
		isOnGround = false;
		
		animBody.SetInteger("status", -1);
		body.sprite = bodySprite[0];
		// isOnGround stays false until a collision with layer 10.
		GetComponent<Rigidbody2D>().AddForce(new Vector2(0, 1800), ForceMode2D.Impulse);
		
		pocongParticle.Play();
	}

	//==============================================================
	
	public virtual IEnumerator PocongSad()
	{
		// The head runs frames 1, 2, 3 over one, one and two seconds, then returns to frame 0
		// after four seconds in all.
		animHead.Play("HeadSad");
		head.sprite = headSprite[1];
		
		yield return new WaitForSeconds(1f);
		head.sprite = headSprite[2];
		
		yield return new WaitForSeconds(1f);
		head.sprite = headSprite[3];
		
		yield return new WaitForSeconds(2f);
		head.sprite = headSprite[0];
	}
	
	//==============================================================
	
	public virtual IEnumerator OnTrig(int layer)
	{
		// Captured first so the layer 12 and 13 branches can restore it after their temporary -2
		// or -3 states.
		int tempStatus = animBody.GetInteger("status");
		
		if (layer == 11)
		{
			headHit++;
			animHead.Play("HeadSundul");
		}
		
		else if (layer == 12)
		{
			bodyHit++;
			animBody.SetInteger("status", -2);
			body.sprite = bodySprite[4];
			
			yield return new WaitForSeconds(0.25f);
			animBody.SetInteger("status", tempStatus);
		}
		
		else if (layer == 13)
		{
			animBody.SetInteger("status", -3);
			body.sprite = bodySprite[5];
			
			yield return new WaitForSeconds(0.05f);
			body.sprite = bodySprite[6];
			
			// legHit++ uses the old value, so the kick chance rises with each miss: 1 in 10 at
			// legHit 0, 1 in 9 at 1, and at 9 the range is 0 to 1, which always gives 0; a kick
			// resets the count.
			if (Random.Range(0, 10 - (legHit++%10)) == 0)
			{
				legHit = 0;
				// Either manager may be assigned; the effect plays when whichever is present has
				// the flag at 1.
				if (((gmScript) && gmScript.isSound == 1) || ((gm2Script) && gm2Script.isSound == 1))
				{
					GetComponent<AudioSource>().clip = kungfuAudio[Random.Range(0, kungfuAudio.Length)];
					GetComponent<AudioSource>().Play();
				}
				if (((gmScript) && gmScript.isVibrate == 1) || ((gm2Script) && gm2Script.isVibrate == 1))
					Handheld.Vibrate();
				legTrail.gameObject.SetActive(true);
				animBody.Play("BodyKick");
				
				yield return new WaitForSeconds(0.4f);
				
				legTrail.gameObject.SetActive(false);
			}
			
			else
				yield return new WaitForSeconds(0.1f);
			
			// Both outcomes end on idle frame 3.
			body.sprite = bodySprite[3];
			animBody.SetInteger("status", tempStatus);
		}
	}
	
	//==============================================================
	
	public virtual void OnCollisionEnter2D(Collision2D coll)
	{
		if (coll.gameObject.layer == 10)
		{
			isOnGround = true;
			
			animBody.SetInteger("status", 1);
			body.sprite = bodySprite[3];
			refreshSprite = Random.Range (1f, 2.001f);
		}
	}

	//==============================================================
	
	public virtual IEnumerator HalloweenTime(bool isTrue)
	{
		if (isTrue)
		{
			smoke.GetComponent<AudioSource>().Play(0);
			
			// Ten smoke frames at 0.1 seconds each, so smokeSprite needs at least ten entries.
			for (int i = 0;i < 10;i++)
			{
				smoke.sprite = smokeSprite[i];
				
				// The skin changes at frame 3, while the smoke is drawn over the body.
				if (i == 3)
				{
					headSprite = scrowyHeadSprite;
					bodySprite = scrowyBodySprite;
					
					head.sprite = headSprite[0];
					body.sprite = bodySprite[0];
				}
				
				yield return new WaitForSeconds(0.1f);
			}
			
			smoke.sprite = null;
		}
		
		else 
		{
			// destroy unnecessary asset
			scrowyHeadSprite = null;
			scrowyBodySprite = null;
			
			// Destroy removes only the smoke SpriteRenderer component; after this the true path
			// has neither it nor the Scrowy sprites to use.
			Destroy(smoke);
		}
	}
	
	//==============================================================
	
	public virtual void ChangeSkin(Sprite[] headSkin, Sprite[] bodySkin)
	{
		// Both arrays need at least one frame, since frame 0 is shown at once.
		headSprite = headSkin;
		bodySprite = bodySkin;
		
		head.sprite = headSprite[0];
		body.sprite = bodySprite[0];
	}
}
