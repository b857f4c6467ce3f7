/*
 * Drives a jumping ghost character's sprites, shadow and lifecycle. Start may swap in the
 * alternate sprite arrays, Init places and activates it, StartJump launches it, and a collision on
 * layer 10 lands it. LateUpdate then shows velocity-based sprites while airborne and random idle
 * sprites on the ground, timed by refreshSprite. Bubar destroys the character, its shadow and the
 * panorama.
 */
using UnityEngine;

[System.Serializable]
public class CopinkScript : MonoBehaviour {

    public Animator animBody;
    public SpriteRenderer head;
	public SpriteRenderer body;
	public Sprite[] headSprite;
	public Sprite[] bodySprite;
	public Transform shadow;
	public ParticleSystem pocongParticle;

	public GameObject panorama;
	public Sprite[] coponkHeadSprite;
	public Sprite[] coponkBodySprite;

	private bool isOnGround;
    private float refreshSprite;


	private int[] ghostSort = new int[] {0,1,2,3,4,5};
	private string[] ghostSortName = new string[] {"Krampus", "Coponk", "Frosty", "Copink", "Pocink", "Scrowy"};
    
	public void Start(){
		// The saved index picks a name through ghostSort. An index outside 0 to 5 throws.
		int index = PlayerPrefs.GetInt("ghostIndex", 1);

		if(ghostSortName[ghostSort[index]] == "Copink"){
			headSprite = coponkHeadSprite;
			bodySprite = coponkBodySprite;

			head.sprite = headSprite[0];
			body.sprite = bodySprite[0];
		}

		// After any swap the alternate arrays are cleared, so the swap cannot be repeated later.
		coponkHeadSprite = null;
		coponkBodySprite = null;
	}

	public void Init(float posX){

		Vector3 pos = transform.position;
		pos.x = posX;
		transform.position = pos;

		Vector3 shadowCoord = shadow.position;
		shadowCoord.x = this.transform.position.x;
		shadow.position = shadowCoord;

		this.gameObject.SetActive(true);
		shadow.gameObject.SetActive(true);

	}
	
	public void Update () {

	}

	public void LateUpdate(){
		// The shadow grows as the body falls below y = 4.4. For example, y = 4.4 gives 0.3 * 0.8 =
		// 0.24, and y ≤ 0.5 gives the maximum of 0.6 * 0.8 = 0.48.
		float tempPos = 0.3f + Mathf.Clamp((4.4f - this.transform.position.y)/13, 0.0f, 0.3f);
		tempPos = tempPos * 0.8f;
		
		Vector3 shadowCoord = shadow.localScale;
		
		shadowCoord.x = tempPos;
		
		shadow.localScale = shadowCoord;

		shadowCoord.y = shadow.localScale.x;
		
		shadow.localScale = shadowCoord;

		// Opacity follows the scale: 0.24 gives alpha 0.31 and 0.48 gives 0.37.
		tempPos = 0.25f + shadow.localScale.x * 0.25f;

		Color color = shadow.GetComponent<Renderer>().material.color;
		color.a = tempPos;
		
		shadow.GetComponent<Renderer>().material.color = color;

		if(!isOnGround){
			// Between -1 and 1 vertical velocity, the current sprite is kept.
			if(this.GetComponent<Rigidbody2D>().velocity.y > 1)
			{
				if(body.sprite != bodySprite[0]){
					body.sprite = bodySprite[0];
				}
			}else if(this.GetComponent<Rigidbody2D>().velocity.y < -1)
			{
				if(body.sprite != bodySprite[1]){
                	body.sprite = bodySprite[1];
				}
            }


		}else{
			if(refreshSprite < 0){
				refreshSprite = UnityEngine.Random.Range(1f, 2.001f);
				// The integer Range excludes its maximum, so the body gets sprite 2 or 3 and the
				// head sprite 1 to 3.
				body.sprite = bodySprite[UnityEngine.Random.Range(2,4)];	
				head.sprite = headSprite[UnityEngine.Random.Range(1,4)];
            }else{
				refreshSprite -= Time.deltaTime;
			}
		}

        
	}

	public void StartJump()
	{
		// Only this method clears isOnGround.
		isOnGround = false;
		body.sprite = bodySprite[0];
		this.GetComponent<Rigidbody2D>().AddForce(Vector2.up * 1800, ForceMode2D.Impulse);
		pocongParticle.Play();

	}

	public void CopinkBlink()
	{
		// Resetting the timer delays the next random idle sprite by 1 to 2 seconds.
		refreshSprite = UnityEngine.Random.Range(1f, 2.001f);
	}
	
	public void OnTrig(int layer)
	{
		// The layer argument is ignored.
		body.sprite = bodySprite[4];
	}


	public void OnCollisionEnter2D(Collision2D coll)
	{
		// Only contacts with layer 10 count as landing.
		if(coll.gameObject.layer == 10)
		{
			isOnGround = true;
			body.sprite = bodySprite[3];

			if(UnityEngine.Random.Range(0, 2) == 0){
				head.sprite = headSprite[0];
			}

			refreshSprite = UnityEngine.Random.Range(1f, 2.001f);

		}

	}


	public void Bubar(){

		Destroy(panorama);
		Destroy(shadow.gameObject);
		Destroy(this.gameObject);
	}
}
