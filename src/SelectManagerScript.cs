/*
 * Drives a Unity character select screen. After a title animation handed to taScript, the player
 * steps through six ghosts with two arrows and cycles a difficulty label. Tapping the tomb either
 * starts the game with an unlocked ghost or spends stored currency to unlock it. Update is a small
 * state machine on tiraiState, and CheckInput, called from it, turns presses into SetGhost,
 * SetMode and StartTheGame calls while Escape toggles a pause menu. Currency and unlock status
 * persist through EncryptedPlayerPrefs, and the chosen ghost, mode and date go to PlayerPrefs
 * before GoGhost and the curtain fade load the game scene.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SelectManagerScript : MonoBehaviour
{
	//Ghost
	public SpriteRenderer ghost;
	public Sprite[] ghostSprite;
	public SpriteRenderer ghostGlow;
	public Sprite[] ghostGlowSprite;
	public GameObject ghostLock;
	public SpriteRenderer spiritLock;
	public SpriteRenderer ghostTomb;
	public SpriteRenderer lockSpirit;

	/// <summary>
	/// Curtain whose material alpha is set to 0 in state 0 and raised to 1 in state 2 before the
	/// game scene loads.
	/// </summary>
	public Renderer tirai;
	/// <summary>
	/// Indices used here: 0 title, 1 the "have" label, 2 currency balance, 3 ghost name, 4 unlock
	/// cost line, 5 mode label, 6 faded in together with the curtain.
	/// </summary>
	public TextMesh[] texts;
	/// <summary>
	/// Arrow 0 steps to the previous ghost and arrow 1 to the next; arrowSprite 0 is the normal
	/// look and 1 the pressed one.
	/// </summary>
	public SpriteRenderer[] arrow;
	public Sprite[] arrowSprite;
	public SpriteRenderer mode;
	public SpriteRenderer sperm;

	//Title Stuff
	public TitleAnim2Script taScript;

	public MenuScript menuScript;
	
	Vector3 tempVector3;
	Vector2 tempVector2;

	/// <summary>
	/// objectSelected holds the collider under the pointer at the latest press or release;
	/// objectDown remembers the press target, so a release acts only when it lands on the same
	/// object.
	/// </summary>
	GameObject objectSelected;
	GameObject objectDown;
	
	public AudioSource audioSource;
	public AudioSource arrowAS;
	public AudioClip[] audioClip;
	
	//Language
	string[] EnglishText = new string[]{"Select Ghost","You have","to unlock","Easy","Normal","Hard"};
	string[] IndonesianText = new string[]{"Pilih Hantu","Kamu memiliki","untuk buka","Mudah","Sedang","Sulit"};
	
	//Ghosts
	int[] ghostSort = new int[]{0,1,2,3,4,5};	//Orderlist
	/// <summary>
	/// Read through ghostSort. Each name is also the EncryptedPlayerPrefs key holding that ghost's
	/// remaining cost, and a cost of 0 means unlocked.
	/// </summary>
	string[] ghostSortName = new string[]{"Krampus","Coponk","Frosty","Copink","Pocink","Scrowy"};	//Name of Hantu
	int[] ghostSortCost = new int[]{0,0,100,150,200,250};	//Harga hantu
	
	/// <summary>
	/// -1 title animation, 0 one-frame curtain setup, 1 interactive select, 2 curtain fade into the
	/// game, 3 no Update branch runs, used while GoGhost plays and after the load starts.
	/// </summary>
	public int tiraiState;
	/// <summary>
	/// Sway direction of the arrows, +1 or -1.
	/// </summary>
	int arah;
	
	//index
	int ghostIndex;	//Number of Hantu (from 0)
	int modeIndex;	//Number of difficulty mode (from 0)
	string dateIndex;	//Date (formatted as ddMMyy)
	/// <summary>
	/// 0 lets a tomb press on a locked ghost start an animation; 1 during the refusal shake and 2
	/// during a purchase, so repeat presses are ignored until it is back at 0.
	/// </summary>
	int lockAnim;	//Anims for lock
	
	//Ghost anim
	float ghostAnim;
	/// <summary>
	/// Tilt speed in degrees per second; ghostAnimFlag marks that a random direction pick was
	/// already made in the current bob sweep.
	/// </summary>
	int ghostAnimRotate;
	int ghostAnimFlag;
	int arahGhostAnim;
	int arahGlowAnim;
	
	// Use this for initialization
	public virtual void Start () 
	{
		tiraiState = -1;
		taScript.gameObject.SetActive(true);
		// tiraiState was just set to -1, so the title animation is initialised and Update keeps
		// driving it while the state stays -1.
		if(tiraiState == -1)
		{
			taScript.Init();
		}
		else if(tiraiState == 0)
		{
			taScript.tirai.gameObject.SetActive(false);
			taScript.telrono.gameObject.SetActive(false);
			taScript.textPresent.gameObject.SetActive(false);
			taScript.co.gameObject.SetActive(false);
			taScript.head.gameObject.SetActive(false);
			taScript.pong.gameObject.SetActive(false);
			taScript.sperm.gameObject.SetActive(false);
			audioSource.volume = 1;
		}
		//Cek currency
		EncryptedPlayerPrefs.Init();
		// A missing currency key reads as the default -1, so a first run stores a starting balance
		// of 10.
		if(EncryptedPlayerPrefs.GetInt("spiritCurrency", -1) < 0)
			EncryptedPlayerPrefs.SetInt("spiritCurrency", 10);
		// After the balance is shown, each ghost's cost is replaced by the value stored under its
		// name, falling back to the built-in price, so a ghost bought earlier loads with cost 0.
		texts[2].text = EncryptedPlayerPrefs.GetInt("spiritCurrency", 0).ToString();
		
		//Cek ghost lock status
		for(int i=0; i < ghostSortCost.Length; i++)
			ghostSortCost[i] = EncryptedPlayerPrefs.GetInt(ghostSortName[i], ghostSortCost[i]);
	
		
		//Respectively
		arah = 1;
		lockAnim = 0;

		//Set language (Indonesian or English)
		if(Application.systemLanguage == SystemLanguage.Indonesian)
			EnglishText = IndonesianText;
		// Swapping the array reference makes every later EnglishText lookup, including the cost
		// suffix and mode names, use the Indonesian strings.
		texts[0].text= EnglishText[0];
		texts[1].text= EnglishText[1];
		
		ghostIndex = 0;
		// Mode 1 shows the middle difficulty label, EnglishText[4].
		modeIndex = 1;

		ghostAnim = 0.5f;
		ghostAnimRotate = 4;
		ghostAnimFlag = 0;
		arahGhostAnim = 1;
		arahGlowAnim = 1;

		// Six digits: two each for day, month and year.
		dateIndex = System.DateTime.Now.ToString("ddMMyy"); //DD MM yy (LOL, INDO=)
		// These must follow the language and cost setup above, since both read EnglishText and
		// ghostSortCost.
		SetGhost(ghostIndex);
		SetMode(modeIndex);
		
		// The integer Random.Range excludes its upper bound, so one of BGM1, BGM2 or BGM3 is
		// loaded from Resources.
		audioSource.clip = (AudioClip) Resources.Load("BGM"+Random.Range(1,4), typeof(AudioClip));
		
		//Play Random BGM
		audioSource.Play();
	}
	
	// Update is called once per frame
	public virtual void Update () 
	{
		if(tiraiState == -1)
		{
			taScript.UpdateAnim();
		}
		else
		{
			if(tiraiState == 0)
			{
				//Access curtain and set their color to transparent
				Color c = tirai.material.color;
				// The curtain is made transparent before it is enabled; state 1 takes over on the
				// next frame.
				c.a = 0;
				tirai.material.color = c;
				tirai.gameObject.SetActive(true);
				tiraiState = 1;
			}
			else if(tiraiState == 1)
			{
				CheckInput ();
				
				//what i can remember, this for arrow anim state
				if(objectSelected ==null || objectSelected.layer != 18)
				{
					// Arrow 0 moves at 0.25 units per second and turns at x -2.55 and -2.65, a 0.1
					// wide sway. This is skipped while a layer 18 object is held.
					arrow[0].transform.localPosition += new Vector3((Time.deltaTime)*arah*0.25f,0,0);

					if (arrow[0].transform.localPosition.x >= -2.55f)
						arah = -1;
					else if (arrow[0].transform.localPosition.x <= -2.65f)
						arah = 1;

					// Arrow 1 mirrors arrow 0 across x = 0, so the two sway in and out together.
					arrow[1].transform.localPosition = new Vector3(-arrow[0].transform.localPosition.x , arrow[1].transform.localPosition.y , arrow[1].transform.localPosition.z);
				}
				
				//Idle animatede
				if(!ghostLock.activeInHierarchy && ghost.transform.localScale == Vector3.one)
				{
					// Runs only for an unlocked ghost at rest scale. GoGhost changes the scale,
					// which stops it, and SetGhost restores it. ghostAnim from 0 to 1 maps to a
					// bob height from -0.2 to 0.2, about one second per sweep.
					ghost.transform.localPosition = new Vector3(ghost.transform.localPosition.x , Mathf.Lerp(-0.2f,0.2f,ghostAnim), ghost.transform.localPosition.z);
					ghostGlow.transform.localPosition = new Vector3(ghostGlow.transform.localPosition.x , ghost.transform.localPosition.y , ghostGlow.transform.localPosition.z);
					ghostAnim += Time.deltaTime * arahGhostAnim;
					
					// Reaching either end reverses the bob and allows a new random pick in the
					// next sweep.
					if(ghostAnim >= 1)
					{
						arahGhostAnim = -1;
						ghostAnimFlag = 0;
					}
					else if(ghostAnim <= 0)
					{
						arahGhostAnim = 1;
						ghostAnimFlag = 0;
					}
					else if(ghostAnimFlag == 0)
					{
						// Once per sweep, inside the outer quarters, the direction is redrawn:
						// Random.Range(0,2) gives 0 or 1, so 0*2-1 = -1 or 1*2-1 = 1, and the bob
						// may turn back early.
						if(ghostAnim <= 0.25f || ghostAnim >= 0.75f)
						{
							arahGhostAnim = Random.Range(0,2)*2-1;
							ghostAnimFlag = 1;
						}
					}
					
					if(ghostGlow.gameObject.activeInHierarchy)
					{
						// Both alphas rise at 0.025 per second, so the glow, set to 0.5 by
						// DropLock, needs about 20 seconds to reach 1.
						if(ghost.material.color.a <= 1)
							ghost.material.color = new Color(
								ghost.material.color.r,
								ghost.material.color.g,
								ghost.material.color.b,
								ghost.material.color.a + (Time.deltaTime*0.025f));
						
						if(ghostGlow.material.color.a <= 1)
							ghostGlow.material.color = new Color(
								ghostGlow.material.color.r,
								ghostGlow.material.color.g,
								ghostGlow.material.color.b,
								ghostGlow.material.color.a + (Time.deltaTime*0.025f));
						
						// The glow pulses between scale 0.95 and 1.05 at 0.1 per second.
						float glowScale = ghostGlow.transform.localScale.x + Time.deltaTime*arahGlowAnim*0.1f;
						ghostGlow.transform.localScale = new Vector3(glowScale, glowScale , ghostGlow.transform.localScale.z);
						
						if(ghostGlow.transform.localScale.x >= 1.05f)
							arahGlowAnim = -1;
						else if(ghostGlow.transform.localScale.x <= 0.95f)
							arahGlowAnim = 1;
					}
					
					ghost.transform.eulerAngles = new Vector3(ghost.transform.eulerAngles.x , ghost.transform.eulerAngles.y , ghost.transform.eulerAngles.z + Time.deltaTime*ghostAnimRotate);
					// eulerAngles.z reads within 0 to 360, so a tilt of -1 degree reads as 359.
					// The two ranges turn the 4 degrees per second back past +4 or 356, keeping
					// the tilt near plus or minus 4 degrees.
					if(ghost.transform.eulerAngles.z > 4 && ghost.transform.eulerAngles.z <180)
						ghostAnimRotate = -4;
					else if(ghost.transform.eulerAngles.z < 356 && ghost.transform.eulerAngles.z >180)
						ghostAnimRotate = 4;
				}
			}
			else if(tiraiState == 2)
			{
				//Go the game
				tirai.material.color = new Color(
					tirai.material.color.r,
					tirai.material.color.g,
					tirai.material.color.b,
					tirai.material.color.a + Time.deltaTime* 0.4f );
				// The sprite and texts[6] copy the curtain alpha; at 0.4 per second a curtain
				// starting at 0 reaches 1 in about 2.5 seconds.
				sperm.color = new Color
					(sperm.color.r,
					 sperm.color.g,
					 sperm.color.b,
					 tirai.material.color.a);
				texts[6].color = new Color(
					texts[6].color.r,
					texts[6].color.g,
					texts[6].color.b,
					tirai.material.color.a );
				if(tirai.material.color.a >= 1){
				  
					// Moving to 3 first keeps this branch from requesting the scene again on later
					// frames.
					tiraiState = 3;
					
					Application.LoadLevelAsync("Game2Scene");
				}
			}
		}
	}
	
	//CheckInput from modal pause to characterSelect
	public virtual void CheckInput()
	{
		// Escape toggles the pause menu whether or not it is open.
		if (Input.GetKeyDown (KeyCode.Escape))
			if (!menuScript.gameObject.activeInHierarchy)
			{
				// Pausing uses a near-zero time scale rather than 0.
				Time.timeScale = 0.0000001f;
				menuScript.gameObject.SetActive(true);
			}
			else
			{
				Time.timeScale = 1;
				menuScript.gameObject.SetActive(false);
			}
		else if (menuScript.gameObject.activeInHierarchy)
		{
			if(Input.GetMouseButtonDown(0))
			{
				tempVector3 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				tempVector2 = new Vector2(tempVector3.x,tempVector3.y);
				// OverlapPoint is called once to test for a hit and again to take its GameObject;
				// the result is null when nothing is under the pointer.
				objectSelected = Physics2D.OverlapPoint(tempVector2)?Physics2D.OverlapPoint(tempVector2).gameObject:null;
				if(objectSelected)
				{
					objectDown = objectSelected;
					if (objectSelected == menuScript.buttons[0].gameObject || objectSelected == menuScript.buttons[1].gameObject)
					{
						int buttonIndex;
						if (objectSelected == menuScript.buttons[0].gameObject) 
							buttonIndex = 0;
						else
							buttonIndex = 1;
						
						// menuScript.sprites holds pairs per button: normal at buttonIndex*2 (0 or
						// 2), pressed at buttonIndex*2+1.
						menuScript.buttons[buttonIndex].sprite = menuScript.sprites[(buttonIndex*2)+1];
					}
				}
			}
			if (Input.GetMouseButtonUp (0))
			{
				tempVector3 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				tempVector2 = new Vector2(tempVector3.x,tempVector3.y);
				objectSelected = Physics2D.OverlapPoint(tempVector2)?Physics2D.OverlapPoint(tempVector2).gameObject:null;
				// Buttons act only on release over the button that was pressed: button 0 quits,
				// button 1 resumes at time scale 1.
				if(objectSelected && objectDown == objectSelected)
					if(objectSelected == menuScript.buttons[0].gameObject)
						Application.Quit();
					else if(objectSelected == menuScript.buttons[1].gameObject)
					{
						Time.timeScale = 1;
						menuScript.gameObject.SetActive(false);
					}
				
				// Both buttons return to their normal sprites, indices 0 and 2, whatever the
				// release hit.
				menuScript.buttons[0].sprite = menuScript.sprites[0];
				menuScript.buttons[1].sprite = menuScript.sprites[2];
				
				objectSelected = null;
			}
		}
		else
		{
			if(Input.GetMouseButtonDown(0))
			{
				tempVector3 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				tempVector2 = new Vector2(tempVector3.x,tempVector3.y);
				objectSelected = Physics2D.OverlapPoint(tempVector2)?Physics2D.OverlapPoint(tempVector2).gameObject:null;
				if(objectSelected)
				{
					objectDown = objectSelected;
					// An arrow press only plays audioClip 0 and shows the pressed sprite; stepping
					// waits for the release.
					if(objectSelected.layer == 18)
					{
						arrowAS.clip = audioClip[0];
						arrowAS.Play();
						
						if(objectSelected == arrow[0].gameObject)
							arrow[0].sprite = arrowSprite[1];
						else
							arrow[1].sprite = arrowSprite[1];
					}
					else if(objectSelected == mode.gameObject)
					{
						arrowAS.clip = audioClip[1];
						arrowAS.Play();
						// Mode and tomb act on press, not release; each tap advances the
						// difficulty by one and wraps.
						SetMode(modeIndex+1);
					}
					else if(objectSelected == ghostTomb.gameObject)
						StartCoroutine(StartTheGame());
				}
			}
			if (Input.GetMouseButtonUp (0))
			{
				tempVector3 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				tempVector2 = new Vector2(tempVector3.x,tempVector3.y);
				objectSelected = Physics2D.OverlapPoint(tempVector2)?Physics2D.OverlapPoint(tempVector2).gameObject:null;
				// Stepping happens only if the release is over the same arrow that was pressed.
				if(objectSelected && objectDown == objectSelected)
					if(objectSelected == arrow[0].gameObject)
						SetGhost(ghostIndex-1);
					else if(objectSelected == arrow[1].gameObject)
						SetGhost(ghostIndex+1);
					
				// Both arrows return to the normal sprite on any release.
				arrow[0].sprite = arrowSprite[0];
				arrow[1].sprite = arrowSprite[0];
				
				objectSelected = null;
			}
		}
	}
	
	//If slcted, go the game
	public virtual IEnumerator StartTheGame()
	{
		//If unlocked, go the game
		if (ghostSortCost[ghostSort[ghostIndex]] == 0)
		{
			// Cost 0 means unlocked. The index, mode and date go to plain PlayerPrefs, not the
			// encrypted store, and GoGhost plays the exit.
			arrowAS.clip = audioClip[2];
			arrowAS.Play();
			
			//Save PlayerPrefs (Rank by date)
			PlayerPrefs.SetInt("ghostIndex", ghostIndex);
			PlayerPrefs.SetInt("modeIndex", modeIndex);
			PlayerPrefs.SetString("dateIndex", dateIndex);
			StartCoroutine(GoGhost());
		}
		else if (lockAnim == 0)
		{
			//If not enough money, play lock anim
			int derajat = 0;
			// The balance is compared with the in-memory cost that Start loaded from storage.
			if (EncryptedPlayerPrefs.GetInt("spiritCurrency", 0) < ghostSortCost[ghostSort[ghostIndex]])
			{
				arrowAS.clip = audioClip[3];
				arrowAS.Play();
				
				lockAnim = 1;
				// Each pass of 8 steps rotates -15, -15, four times +15, then -15, -15, a net 0
				// degrees, so the lock ends where it started. Colours alternate every step, texts
				// every two. 2 passes of 8 at 0.05 seconds is about 0.8 seconds.
				for(int j = 0; j < 2; j++)
					for (int i = 0; i < 8; i++)
					{
						if(i<2)
							derajat = -15;
						else if (i<6)
							derajat = 15;
						else
							derajat = -15;
						spiritLock.transform.Rotate(0,0,derajat);
						spiritLock.material.color = ((i%2) != 0) ? Color.white : Color.red;
						lockSpirit.material.color = ((i%2) != 0) ? Color.white : Color.red;
						texts[2].color = ((i%4) >= 2) ? Color.cyan : Color.red;
						texts[4].color= ((i%4) >= 2) ? Color.yellow : Color.red;
						yield return new WaitForSeconds(0.05f);
					}
			}
			else
			{
				arrowAS.clip = audioClip[4];
				arrowAS.Play();
				
				// Writing 0 under the ghost's name keeps it unlocked on later runs.
				lockAnim = 2; 
				//Unlock ghost
				EncryptedPlayerPrefs.SetInt(ghostSortName[ghostSort[ghostIndex]], 0);
				
				//Reduce Currency
				texts[2].text = (EncryptedPlayerPrefs.GetInt("spiritCurrency", 0) - ghostSortCost[ghostSort[ghostIndex]]).ToString();
				texts[2].characterSize = 0.26f;
				// The new balance is written into texts[2] first and parsed back from that text
				// for storage, so display and saved value match; for example 180 minus 150 gives
				// 30.
				EncryptedPlayerPrefs.SetInt("spiritCurrency", int.Parse(texts[2].text));
				
				//Set price
				ghostSortCost[ghostSort[ghostIndex]]= 0;
				
				//Spike anim played LOL
				for(int j = 0; j < 2; j++)
				{
					// The same 16-step shake at 0.025 second intervals. The cost text and
					// lockSpirit alpha drop 0.0625 per step, and 16 × 0.0625 = 1 fades them from 1
					// to 0; characterSize shrinks from 0.26 to 0.10.
					for (int i = 0; i < 8; i++)
					{
						// DropLock starts at the first step of the second pass and runs alongside
						// the rest of the shake.
						if(j == 1 && i == 0)
							StartCoroutine(DropLock());
						
						if(i<2)
							derajat = -15;
						else if (i<6)
							derajat = 15;
						else
							derajat = -15;
						spiritLock.transform.Rotate(0,0,derajat);
						spiritLock.material.color = ((i%2) != 0) ? Color.white : Color.green;
						texts[2].characterSize -= 0.01f;
						texts[4].color = new Color(
							texts[4].color.r, 
							texts[4].color.g, 
							texts[4].color.b, 
							((texts[4].color.a - 0.0625f)));
						
						lockSpirit.material.color = new Color(
							lockSpirit.material.color.r,
							lockSpirit.material.color.g,
							lockSpirit.material.color.b, 
							((lockSpirit.material.color.a - 0.0625f)));
						yield return new WaitForSeconds(0.025f);
					}
				}
			}
			// Reached after either animation, so the next tomb press is accepted again.
			lockAnim = 0;
		}
	}
	
	//Dropped by lock
	public virtual IEnumerator DropLock()
	{
		// 40 steps of 0.25 move the lock 10 units down.
		for (int i = 0; i < 40; i++)
		{
			spiritLock.transform.localPosition = new Vector3( spiritLock.transform.localPosition.x, spiritLock.transform.localPosition.y - 0.25f, spiritLock.transform.localPosition.z);
			yield return new WaitForSeconds(0.01f);
		}
		// The ghost counts as unlocked from here on, which lets the idle animation in Update
		// start. An arrow may have shown a still locked ghost meanwhile: its lock stays.
		ghostLock.SetActive(ghostSortCost[ghostSort[ghostIndex]] != 0);
		
		// A half-transparent glow gives Update's fade-in a starting point.
		ghostGlow.material.color = new Color(
			ghostGlow.material.color.r, 
			ghostGlow.material.color.g, 
			ghostGlow.material.color.b, 
			0.5f);
		
		ghostGlow.gameObject.SetActive(ghostSortCost[ghostSort[ghostIndex]] == 0);
		
		// The lock's y goes back to 0, so it is in place the next time a locked ghost is shown.
		spiritLock.transform.localPosition = new Vector3(spiritLock.transform.localPosition.x, 0, spiritLock.transform.localPosition.z);
	}
	
	//Set all states
	public virtual void SetGhost(int index)
	{
		// Adding the length first wraps steps below zero: -1 becomes (-1+6)%6 = 5, and 6 becomes
		// 0.
		ghostIndex = (index + ghostSort.Length)%ghostSort.Length;
		
		texts[3].text =  ghostSortName[ghostSort[ghostIndex]];
		ghost.sprite = ghostSprite[ghostSort[ghostIndex]];
		ghostGlow.sprite = ghostGlowSprite[ghostSort[ghostIndex]];
		
		//Lockedornot
		ghost.transform.localPosition = new Vector3(ghost.transform.localPosition.x, 0 , ghost.transform.localPosition.z);
		ghostGlow.transform.localPosition = new Vector3(ghostGlow.transform.localPosition.x, 0, ghostGlow.transform.localPosition.z);
		
		// Resetting the position and scale to rest satisfies the scale check that gates the idle
		// animation.
		ghost.transform.localScale = Vector3.one;
		ghostGlow.transform.localScale = Vector3.one;
		
		// Unlocked ghosts show fully opaque with their glow. Locked ones show at half alpha with
		// the lock and cost line.
		if(ghostSortCost[ghostSort[ghostIndex]] == 0)
		{
			ghost.material.color = new Color(
				ghost.material.color.r, 
				ghost.material.color.g, 
				ghost.material.color.b, 
				1);
			ghostLock.SetActive(false);
			ghostGlow.gameObject.SetActive(true);
		}
		else
		{
			ghost.material.color = new Color(
				ghost.material.color.r, 
				ghost.material.color.g, 
				ghost.material.color.b, 
				0.5f);
			ghostLock.SetActive(true);
			ghostGlow.gameObject.SetActive(false);
			// The cost line and lockSpirit are made opaque again because the purchase animation
			// fades them to 0.
			texts[4].text = ghostSortCost[ghostSort[ghostIndex]].ToString() +" "+ EnglishText[2];
			
			texts[4].color = new Color(
				texts[4].color.r, 
				texts[4].color.g, 
				texts[4].color.b, 
				1);
			
			lockSpirit.material.color = new Color(
				lockSpirit.material.color.r, 
				lockSpirit.material.color.g, 
				lockSpirit.material.color.b, 
				1);
		}
	}
	
	//Access to combat game
	public virtual IEnumerator GoGhost()
	{
		// State 3 stops input handling and the idle animation during the exit.
		tiraiState = 3;
		int i;
		
		// Squash: 5 steps lower the ghost by 0.02 and shrink its y scale by 0.02 each, from 1 to
		// 0.9.
		for(i = 0; i < 5; i++)
		{
			ghost.transform.localPosition = new Vector3(ghost.transform.localPosition.x, ghost.transform.localPosition.y - 0.02f , ghost.transform.localPosition.z);
			ghostGlow.transform.localPosition = new Vector3(ghostGlow.transform.localPosition.x, ghost.transform.localPosition.y, ghostGlow.transform.localPosition.z);
			
			ghost.transform.localScale = new Vector3(ghost.transform.localScale.x, ghost.transform.localScale.y - 0.02f , ghost.transform.localScale.z);
			ghostGlow.transform.localScale = new Vector3(ghostGlow.transform.localScale.x, ghost.transform.localScale.y, ghostGlow.transform.localScale.z);
			yield return new WaitForSeconds(0.01f);
		}
		
		// Launch: 25 steps of 0.4 raise it 10 units. The first 5 restore scale by 0.019 each, to
		// 0.995, and the glow's y scale grows 0.125 for 10 steps, 1.25 in all.
		for(i = 0; i < 25; i++)
		{
			ghost.transform.localPosition = new Vector3(ghost.transform.localPosition.x, ghost.transform.localPosition.y + 0.4f , ghost.transform.localPosition.z);
			ghostGlow.transform.localPosition = new Vector3(ghostGlow.transform.localPosition.x, ghost.transform.localPosition.y, ghostGlow.transform.localPosition.z);
			
			if(i < 5)
				ghost.transform.localScale = new Vector3(ghost.transform.localScale.x, ghost.transform.localScale.y + 0.019f , ghost.transform.localScale.z);
			if(i < 10)
				ghostGlow.transform.localScale = new Vector3(ghostGlow.transform.localScale.x, ghostGlow.transform.localScale.y + 0.125f, ghostGlow.transform.localScale.z);
			yield return new WaitForSeconds(0.01f);
		}
		
		// State 2 starts the curtain fade in Update, which then loads the game scene.
		tiraiState = 2;
		
		// Both are pinned at y 10, away from the rest position.
		ghost.transform.localPosition = new Vector3(ghost.transform.localPosition.x, 10 , ghost.transform.localPosition.z);
		ghostGlow.transform.localPosition = new Vector3(ghostGlow.transform.localPosition.x, 10 , ghostGlow.transform.localPosition.z);
	}
	
	//Set difficulty mode
	public virtual void SetMode(int index)
	{
		// Adding 3 first wraps a step below zero; stepping from 2 gives (3+3)%3 = 0.
		modeIndex = (index + 3)%3;
		// Mode names sit at EnglishText indices 3 to 5.
		texts[5].text = EnglishText[modeIndex+3];
	}
}
