using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class GameManagerScript : MonoBehaviour {
	public TitleAnimScript taScript;
	public SpiritCurrencyScript spiritCurrencyScript;
	public BuyCurrencyScript buyCurrencyScript;
	public PanoramaScript panoramaScript;
	/// <summary>
	/// Index 0 appears in the screenshot photobomb, index 1 in the random flash during play, and
	/// index 2 in a fade whose strength grows with scoreAcc on every scored hit.
	/// </summary>
	public KuntilanakScript[] kuntilanakScript;
	public PocongScript pocongScript;
	public CopinkScript copinkScript;
	public PocinkScript pocinkScript;
	public MenuScript menuScript;
	public Transform pocong;
	public Rigidbody2D spiritBall;
	public Transform spiritRenderer;
	public ParticleSystem spiritParticle;
	public Transform spiritShadow;
	public TrailRenderer spiritTrail;
	public ParticleSystem groundParticle;
	/// <summary>
	/// Slots used here: 0 current score, 1 best, 2 today's best, 3 the first-round instructions
	/// (destroyed once play starts, which later marks that a round has happened), 4 the tap hint, 5
	/// the game-over heading, 6 the play-again label, 7 an error log, 8 the rate prompt and 9 a
	/// free-spirit label.
	/// </summary>
	public TextMesh[] texts;
	public TiangScript tiangScript;
	public SpriteRenderer tree;
	public ParticleSystem treeParticle;
	public Texture2D[] treeTexture;
	public AudioClip[] treeAudio;
	public AudioClip[] spiritAudio;
	public AudioClip[] pocongAudio;
	public AudioClip[] endAudio;
	public AudioClip[] miscAudio;
	public AudioClip[] kuntilanakAudio;
	public GameObject fbButton, lbButton, ssButton, vbButton, sdButton, rateButton, laterButton;
	public ContinueScript gameoverButton;
	public ContinueScript continueButton;
	public GameObject pokktButton;
	/// <summary>
	/// Three power-up toggles; powerupSprite holds pairs for each, with the odd index shown when
	/// off and the even index when on.
	/// </summary>
	public SpriteRenderer[] powerupSpriteRenderer;
	public Renderer tirai;
	public GameObject leaderBoards;
	public Renderer[] userAvatar;
	public TextMesh[] userName, userScore;
	public GameObject[] ray;
	public SpriteRenderer moon;
	public Sprite[] moonSprite;
	public GameObject panoramaLow;
	public Sprite[] powerupSprite;
	public GameObject plusMinusPrefab, plusMinusParent;
	public Transform barFull;
	/// <summary>
	/// gameState values are described at the top of the file; isVibrate and isSound are 1 or 0 and
	/// are persisted in plain PlayerPrefs.
	/// </summary>
	public int gameState, isVibrate, isSound;
	/// <summary>
	/// scoreAcc rises by one per scored hit and falls by 3 (1 on Fridays) at each loss, clamped to
	/// 0..500; playAcc counts rounds started; treeAcc counts tree hits, and every tenth one pays a
	/// spirit; continueCost doubles with each continue; spiritWay is the +1 or -1 direction of the
	/// idle bob.
	/// </summary>
	private int score, scoreBest, scoreToday, scoreAcc, playAcc, treeAcc, continueCost, spiritWay;
	/// <summary>
	/// A positive ballSpeed moves the ball toward the tree and a negative one brings it back; the
	/// sign checks in OnColl and OnTrig rely on this so a hit reverses it only once.
	/// </summary>
	private float ballSpeed, ballSpeedFloor, miscSoundTimer, miscSoundTween;
	private int miscSoundType;
	private string ssFilename, tanggal;
	private int fbScore;
	/// <summary>
	/// Set once in Start from the date, then read by the ambient sound, photobomb, scoring and
	/// Kuntilanak checks.
	/// </summary>
	private bool isHalloween, isFridaythe13th, isFriday, isThe13th, isValentine, isImlek, isChristmas, isSetPanoramaLow;
	/// <summary>
	/// Power-up flags are toggled on the game-over screen, charged one spirit each by StartTheGame
	/// and cleared at each loss.
	/// </summary>
	private bool isPowerUp1, isPowerUp2, isPowerUp3, isPokktCached;
	/// <summary>
	/// Time of the last press of the rewarded-video button; the button stays hidden until 60
	/// seconds after it.
	/// </summary>
	private float lastPokktClicked;
	/// <summary>
	/// Pool of ten floating plus/minus markers made in Start and reused by UsePlus, UsePlusMinus
	/// and UseMinus.
	/// </summary>
	private GameObject[] plusMinus;
	private PlusMinusScript[] plusMinusScript;
	private Vector3 tempVector3;
	private Vector2 tempVector2;
	private GameObject objectSelected, objectDown;
	/// <summary>
	/// Only index 0 is shown, as the game-over heading; Start swaps this reference for the
	/// Indonesian array when the system language is Indonesian.
	/// </summary>
	private string[] EnglishWording = new string[]{"Use Power Up?",
			"Not Bad","Noob","Slow","Stupid","Idiot","Retarded","Moron","Dumb","Dull","Dummy","Loser","Brainless","Fool","Nitwit","Dunce","Bonehead","Dumbbell","Pinhead","Dork","Simpleton"};
	private string[] IndonesianWording = new string[]{"Gunakan Bantuan?",
			"Boleh Juga","Cupu","Lamban","Bego","Bloon","Bodoh","Tolol","Sampah","Pandir","Terbelakang","Otak Udang","Pecundang","Lemot","Dungu","Otak Keledai","Bebal","Pilon","Goblok","Lemah","Cuma Segini?"};
	/// <summary>
	/// Indices 0 and 1 prefix the best and today's-best labels, 2 to 5 are copied into texts[3] to
	/// texts[6], 6 and 7 label the game-over and continue buttons, 8 goes to texts[9], and 9 and 10
	/// are the toasts after a rewarded video.
	/// </summary>
	private string[] EnglishText = new string[]{"Best Score\n","Today's Best\n","Keep the spirit\nball bouncing\nto the tree", "Tap to jump", "", "Play again?","Play Again","Continue","Free 10","Watch until finished, to earn free spirit","You earn 10 free spirit"};
	private string[] IndonesianText = new string[]{"Skor Terbaik\n","Terbaik Hari Ini\n","Terus pantulkan\nbola arwah\nke pohon", "Tekan untuk loncat", "", "Main lagi?","Main Lagi","Lanjutkan","Gratis 10","Dapatkan arwah dengan menonton iklan sampai selesai","Kamu mendapatkan 10 arwah gratis"};
	public void Start () {
		// Settings default to 1 when never saved; EncryptedPlayerPrefs.Init runs before any
		// encrypted read below.
		isVibrate = PlayerPrefs.GetInt("isVibrate", 1);
		isSound = PlayerPrefs.GetInt("isSound", 1);
		EncryptedPlayerPrefs.Init();
		// A missing best score reads as -1, so the SetBestScore(0) call below raises it to 0 and
		// writes it on first launch.
		scoreBest = EncryptedPlayerPrefs.GetInt("scoreBest", -1);
		// On the first launch of a new calendar day the stored date differs from today's yyyyMMdd,
		// so today's best is reset to -1 and the isSetLow flag is cleared; the default string
		// never matches a real date, so first launch takes this path too.
		if(EncryptedPlayerPrefs.GetString("todayDate", "19800929") != System.DateTime.Now.ToString("yyyyMMdd")) {
			EncryptedPlayerPrefs.SetString("todayDate", System.DateTime.Now.ToString("yyyyMMdd"));
			EncryptedPlayerPrefs.SetInt("scoreToday", -1);
			PlayerPrefs.SetInt("isSetLow", 0);
		}
		// -1 marks a missing balance, so a first launch starts with 10 spirits.
		if(EncryptedPlayerPrefs.GetInt("spiritCurrency", -1) == -1) EncryptedPlayerPrefs.SetInt("spiritCurrency", 10);
		spiritCurrencyScript.SetCurrency(EncryptedPlayerPrefs.GetInt("spiritCurrency", -1));
		// Replacing the references means every later read of EnglishWording or EnglishText returns
		// the Indonesian strings.
		if(Application.systemLanguage == SystemLanguage.Indonesian) {
			EnglishWording = IndonesianWording;
			EnglishText = IndonesianText;
		}
		
		
		// texts[3] to texts[6] receive EnglishText[2] to EnglishText[5].
		for(int i = 3; i <= 6; i++) texts[i].text = EnglishText[i - 1];
		gameoverButton.buttonText.text = EnglishText[6];
		continueButton.buttonText.text = EnglishText[7];
		texts[9].text = EnglishText[8];
		// Read after the daily reset above, so on a new day this is -1 and the next SetBestScore
		// call raises it to 0.
		scoreToday = EncryptedPlayerPrefs.GetInt("scoreToday", -1);
		ssFilename = "";
		// With zero as the new score these calls only refresh the labels unless a stored value is
		// still -1.
		SetBestScore(0);
		SetScore(0);
		fbScore = 0;
		// Starting at -1 makes Update drive taScript.UpdateAnim instead of the game states.
		gameState = -1;
		scoreAcc = 0;
		playAcc = 0;
		treeAcc = 0;
		ballSpeedFloor = 5.0f;
		isPokktCached = false;
		lastPokktClicked = 0;
		taScript.gameObject.SetActive(true);
		if(gameState == -1) {
			taScript.Init();
		} else if(gameState == 0) {
			tirai.gameObject.SetActive(false);
			taScript.telrono.gameObject.SetActive(false);
			taScript.textPresent.gameObject.SetActive(false);
			taScript.co.gameObject.SetActive(false);
			taScript.head.gameObject.SetActive(false);
			taScript.pong.gameObject.SetActive(false);
			taScript.sperm.gameObject.SetActive(false);
			SetStart();
		}
		SetButtonColor();
		isHalloween = false;
		isFridaythe13th = false;
		isFriday = false;
		isThe13th = false;
		isValentine = false;
		isImlek = false;
		isChristmas = false;
		// Schedules the first ambient-sound check one second after load with type 0, which only
		// chooses the next sound type.
		SetMiscSound(1, 0);
		// tanggal is ddMMyy; modes 1, 2 and 3 force fixed values that land in the Valentine, Imlek
		// and Halloween branches below, and any other mode uses today's date.
		if(PlayerPrefs.GetInt("mode", 0) == 1) tanggal = "140215";
		else if(PlayerPrefs.GetInt("mode", 0) == 2) tanggal = "190215";
		else if(PlayerPrefs.GetInt("mode", 0) == 3) tanggal = "311015";
		else tanggal = System.DateTime.Now.ToString("ddMMyy");
		// The checks run in order and the first match wins, so the Friday and 13th checks run only
		// when no holiday matched. Valentine covers February 11 to 17 of any year, Imlek February
		// 18 to 24 only when the year digits are "15", and Christmas December 17 to January 14.
		// Example: "190215" fails Valentine because 19 > 17 and then matches Imlek.
		if(tanggal.Substring(0, 2) == "31" && tanggal.Substring(2, 2) == "10") {
			print("Halloween");
			isHalloween = true;
			if(isSound == 1) pocongScript.smoke.GetComponent<AudioSource>().volume = 1;
			print(isSound);
		} else if(tanggal.Substring(2, 2) == "02" && int.Parse(tanggal.Substring(0, 2)) >= 11 && int.Parse(tanggal.Substring(0, 2)) <= 17) {
			print("Valentine");
			isValentine = true;
			spiritParticle.startColor = new Color(1, 0.415f, 1);
			spiritBall.GetComponent<SpiritScript>().SetSpiritAnim("SpiritValAnim");
			pocongScript.Init(-2.2f);
			copinkScript.Init(-2.75f);
		} else if(tanggal.Substring(4, 2) == "15" && tanggal.Substring(2, 2) == "02" && int.Parse(tanggal.Substring(0, 2)) >= 18 && int.Parse(tanggal.Substring(0, 2)) <= 24) {
			print("Imlek");
			isImlek = true;
			spiritParticle.startColor = new Color(0.992f, 0.968f, 0.137f);
			spiritBall.GetComponent<SpiritScript>().SetSpiritAnim("SpiritImlekAnim");
			pocinkScript.Init();
		} else if(tanggal.Substring(2, 2) == "12" && int.Parse(tanggal.Substring(0, 2)) >= 17 || tanggal.Substring(2, 2) == "01" && int.Parse(tanggal.Substring(0, 2)) <= 14) {
			print("Christmas");
			isChristmas = true;
			spiritParticle.startColor = new Color(0.992f, 0.968f, 0.137f);
			spiritBall.GetComponent<SpiritScript>().SetSpiritAnim("SpiritImlekAnim");
		} else {
			// The weekday always comes from the real clock, even when a mode forces tanggal.
			if(tanggal.Substring(0, 2) == "13" && System.DateTime.Now.DayOfWeek == System.DayOfWeek.Friday) {
				print("Friday the 13th");
				isFridaythe13th = true;
			} else if(tanggal.Substring(0, 2) == "13") {
				print("13th");
				isThe13th = true;
				// On a 13th that is not a Friday one random ray object is switched on.
				ray[Random.Range(0, ray.Length)].SetActive(true);
			} else if(System.DateTime.Now.DayOfWeek == System.DayOfWeek.Friday) {
				print("Friday");
				isFriday = true;
			}
		}
		// Random.Range with integers excludes its upper bound, so outside Imlek one of BGM1, BGM2
		// or BGM3 is loaded.
		if(isImlek) Camera.main.GetComponent<AudioSource>().clip = (AudioClip)Resources.Load("BGMImlek", typeof(AudioClip));
		else Camera.main.GetComponent<AudioSource>().clip = (AudioClip)Resources.Load("BGM" + Random.Range(1, 4), typeof(AudioClip));
		// Props for seasons not in effect are removed before panoramaScript.Init so it sees only
		// the active ones.
		if(!isHalloween) Destroy(panoramaScript.panoramaHalloween);
		if(!isValentine) copinkScript.Bubar();
		if(!isImlek) pocinkScript.Bubar();
		if(!isChristmas) Destroy(panoramaScript.panoramaChristmas);
		panoramaScript.Init(tanggal.Substring(0, 2), tanggal.Substring(2, 2), System.DateTime.Now.Hour,
			(int)System.DateTime.Now.DayOfWeek, isHalloween, isFridaythe13th, isThe13th, isFriday, isValentine, isImlek, isChristmas);
		isSetPanoramaLow = false;
		// UsePlus and UsePlusMinus take the first inactive marker, while UseMinus starts from
		// index 9 and works down.
		plusMinus = new GameObject[10];
		plusMinusScript = new PlusMinusScript[10];
		for(int i = 0; i < 10; i++) {
			plusMinus[i] = (GameObject)Instantiate(plusMinusPrefab, Vector3.zero, Quaternion.identity);
			plusMinus[i].transform.parent = plusMinusParent.transform;
			plusMinusScript[i] = plusMinus[i].GetComponent<PlusMinusScript>();
		}
	}
	/// <summary>
	/// Updates only the field and label; persistence happens through SetBestScore at a loss.
	/// </summary>
	public void SetScore(int newScore) {
		score = newScore;
		texts[0].text = "" + score;
	}
	/// <summary>
	/// Returns 0 when nothing improved, 1 when only the all-time best improved, and 2 whenever
	/// today's best improved, because the second check overwrites the first. Example: best 12,
	/// today 5, newScore 8 gives 2; newScore 15 raises both and also gives 2. Each improved value
	/// is written, a new best also sends GetFBScore, and both labels are refreshed on every call.
	/// </summary>
	public int SetBestScore(int newScore) {
		int returnInt = 0;
		if(scoreBest < newScore) {
			scoreBest = newScore;
			EncryptedPlayerPrefs.SetInt("scoreBest", scoreBest);
			gameObject.SendMessage("GetFBScore", "");
			returnInt = 1;
		}
		texts[1].text = EnglishText[0] + "" + scoreBest;
		if(scoreToday < newScore) {
			scoreToday = newScore;
			EncryptedPlayerPrefs.SetInt("scoreToday", scoreToday);
			returnInt = 2;
		}		
		texts[2].text = EnglishText[1] + "" + scoreToday;
		return returnInt;
	}
	/// <summary>
	/// Puts the ball back at its resting spot as a kinematic, fully transparent body facing right,
	/// so state 0 in Update fades it in and bobs it.
	/// </summary>
	public void SetStart() {
		gameState = 0;
		spiritRenderer.GetComponent<Renderer>().material.color = new Color(spiritRenderer.GetComponent<Renderer>().material.color.r, spiritRenderer.GetComponent<Renderer>().material.color.g, spiritRenderer.GetComponent<Renderer>().material.color.b, 0);
		spiritRenderer.rotation = Quaternion.identity;
		spiritBall.isKinematic = true;
		spiritBall.transform.position = new Vector3(-1.8f, 1, 20);
		spiritBall.transform.localScale = new Vector3(1, spiritBall.transform.localScale.y, spiritBall.transform.localScale.z);
		// With the low panorama active the trail is moved along with the ball so it does not draw
		// a streak to the reset position.
		if(panoramaLow && panoramaLow.activeInHierarchy) {
			spiritTrail.transform.position = new Vector3(spiritBall.transform.position.x, spiritBall.transform.position.y, spiritTrail.transform.position.z);
		}
		spiritWay = 1;		
		// The Halloween coroutine is started only before the first round, while playAcc is still
		// 0.
		if(playAcc == 0) StartCoroutine(pocongScript.HalloweenTime(isHalloween));
	}
	public void SetPokktCached(bool isSet) {
		isPokktCached = isSet;
	}
	/// <summary>
	/// Picks a new horizontal speed and vertical kick; called when a round starts and at every
	/// return hit in OnTrig.
	/// </summary>
	public void SetBallSpeed() {
		
		// The floor rises by 0.1 per call within 2..6, and the speed is drawn from [floor, floor +
		// 2.1). Example: floor 5 becomes 5.1, giving a speed of 5.1 to 7.2; with power-up 1 the
		// floor is 0 and clamps straight to 2, giving 2 to 4.1.
		ballSpeedFloor = Mathf.Clamp(ballSpeedFloor + 0.1f, 2, 6);
		ballSpeed = Random.Range(ballSpeedFloor, ballSpeedFloor + 2.1f);
		
		// The vertical direction is kept: a falling ball gets -8 to -4, a rising one gets 4 up to
		// (4.5 - y) * 2, which is 7 at y = 1.
		if(spiritBall.velocity.y < 0) spiritBall.velocity = new Vector2(spiritBall.velocity.x, Random.Range(-8.0f, -4.0f));
		else spiritBall.velocity = new Vector2(spiritBall.velocity.x, Random.Range(4.0f, (4.5f - spiritBall.transform.position.y) * 2));
		
		// The other character jumps only when it is 0 to 4.6 units ahead of the ball. The jump
		// value is distance / 9.2 minus the vertical speed over 69 (far half) or 92 (near half).
		// Example: distance 3 and vertical speed 6 give 0.326 - 0.087, about 0.24.
		if(pocinkScript && pocinkScript.gameObject.activeInHierarchy && ballSpeed > 0) {
			var distance = pocinkScript.transform.position.x - spiritBall.transform.position.x;
			if(distance > 0 && distance < 4.6f) {
				var VAdj = 0.0f;
				if(distance > 2.3f) {
					VAdj = spiritBall.velocity.y / 69;
					StartCoroutine(pocinkScript.StartJump(distance / 9.2f - VAdj, isSound));
				} else {
					VAdj = spiritBall.velocity.y / 92;
					StartCoroutine(pocinkScript.StartJump(distance / 9.2f - VAdj, isSound));
				}
			}
		}
	}
	/// <summary>
	/// Stores an absolute due time, so LateUpdate compares it with Time.timeSinceLevelLoad.
	/// </summary>
	public void SetMiscSound(float timer, int type) {
		miscSoundTimer = Time.timeSinceLevelLoad + timer;
		miscSoundType = type;
	}
	/// <summary>
	/// The shadow tracks the ball's x position and grows as the ball gets lower: scale = 0.1 +
	/// clamp((4.4 - y) / 13, 0, 0.3) and alpha = 0.25 + scale * 0.375. Example: y = 0.5 gives scale
	/// 0.4 and alpha 0.4, while y = 4.4 gives scale 0.1 and alpha about 0.29.
	/// </summary>
	public void LateUpdate(){
		if(spiritRenderer.GetComponent<Renderer>().material.color.a >= 0.5f){
			spiritShadow.position = new Vector3(spiritBall.transform.position.x, spiritShadow.position.y, spiritShadow.position.z);
			spiritShadow.localScale = new Vector3(0.1f + Mathf.Clamp((4.4f - spiritBall.transform.position.y) / 13, 0, 0.3f), spiritShadow.localScale.y, spiritShadow.localScale.z);
			spiritShadow.localScale = new Vector3(spiritShadow.localScale.x, spiritShadow.localScale.x, spiritShadow.localScale.z);
			float alpha = 0.25f + spiritShadow.localScale.x * 0.375f;
			spiritShadow.GetComponent<Renderer>().material.color = new Color(spiritShadow.GetComponent<Renderer>().material.color.r, spiritShadow.GetComponent<Renderer>().material.color.g, spiritShadow.GetComponent<Renderer>().material.color.b, alpha);
		} else {
			// While the ball is less than half visible the shadow copies the ball's alpha, so both
			// fade in together.
			spiritShadow.GetComponent<Renderer>().material.color = new Color(spiritShadow.GetComponent<Renderer>().material.color.r, spiritShadow.GetComponent<Renderer>().material.color.g, spiritShadow.GetComponent<Renderer>().material.color.b, spiritRenderer.GetComponent<Renderer>().material.color.a);
		}
		// Ambient-sound sequencer: miscSoundTween is a budget in seconds that each played sound
		// spends, and the sequence ends when the budget drops below zero.
		if(miscSoundTimer >= 0) {
			if(Time.timeSinceLevelLoad - miscSoundTimer > 0) {
				var type = 0;
				var timer = 0.0f;
				if(miscSoundType == 0){
					// Random.Range(2, 4) gives 2 or 3, so on Friday and 13th days a sequence
					// always follows. Otherwise 1 is folded into 0, giving type 0 (choose again) a
					// 1/2 chance and types 2 and 3 a 1/4 chance each.
					if(isFridaythe13th || isThe13th || isFriday) type = Random.Range(2, 4);
					else {
						type = Random.Range(0, 4);
						if(type == 1) type = 0;
					}
					// An integer budget of 60 to 119 seconds; the type is scheduled after that
					// wait, or at once when a finished sequence has reset miscSoundTimer to 0.
					miscSoundTween = Random.Range(60, 120);
					SetMiscSound(miscSoundTimer == 0 ? 0 : miscSoundTween, type);
				} else if(miscSoundType == 2) {
					if(isSound == 1) {
						texts[0].GetComponent<AudioSource>().clip = miscAudio[2];
						texts[0].GetComponent<AudioSource>().Play();
					}
					timer = 5 + 2f / Mathf.Clamp(score, 1f, 100f);
					miscSoundTween -= timer;
					if(miscSoundTween < 0) {
						miscSoundTimer = 0;
						miscSoundType = 0;
					} else SetMiscSound(timer, 2);
				} else if(miscSoundType == 3) {
					if(isSound == 1) {
						texts[0].GetComponent<AudioSource>().clip = miscAudio[3];
						texts[0].GetComponent<AudioSource>().Play();
					}
					timer = 0.1f + 1f / Mathf.Clamp(score, 1f, 100f);
					miscSoundTween -= timer;
					SetMiscSound(timer, 4);
				} else if(miscSoundType == 4) {
					if(isSound == 1) {
						texts[0].GetComponent<AudioSource>().clip = miscAudio[4];
						texts[0].GetComponent<AudioSource>().Play();
					}
					timer = 0.1f + 2f / Mathf.Clamp(score, 1f, 100f);
					miscSoundTween -= timer;
					if(miscSoundTween < 0) {
						miscSoundTimer = 0;
						miscSoundType = 0;
					} else SetMiscSound(timer, 3);
				}
			}
		}
	}
	/// <summary>
	/// State -1 only advances the title animation; every other state handles input, music and
	/// overlays first and then its own animation below.
	/// </summary>
	public void Update () {
		if(gameState == -1) {
			taScript.UpdateAnim();
		} else {
			// A coroutine runs synchronously up to its first yield, so input is handled within
			// this frame; only the delayed second jump in CheckInput resumes later.
			StartCoroutine(CheckInput());

			// After the title, its audio fades at 0.4 per second and the title object is destroyed
			// at zero; the if(taScript) test uses Unity's destroyed-object check.
			if(taScript) {
				if(taScript.GetComponent<AudioSource>().volume > 0){
					taScript.GetComponent<AudioSource>().volume -= Time.deltaTime * 0.4f;
					if(taScript.GetComponent<AudioSource>().volume <= 0) Destroy(taScript.gameObject);
				}
			}
			// Music restarts if it has stopped while sound is on, and its volume eases up at 0.4
			// per second.
			if(isSound == 1) if(!Camera.main.GetComponent<AudioSource>().isPlaying) Camera.main.GetComponent<AudioSource>().Play();
			if(Camera.main.GetComponent<AudioSource>().volume < 1) Camera.main.GetComponent<AudioSource>().volume += Time.deltaTime * 0.4f;
			// The else belongs to the inner if, so the overlay loses alpha at 1 per second and is
			// disabled once its alpha reaches zero.
			if(tirai.gameObject.activeInHierarchy)
			if(tirai.material.color.a > 0) tirai.material.color = new Color(tirai.material.color.r, tirai.material.color.g, tirai.material.color.b, tirai.material.color.a - Time.deltaTime);
			else tirai.gameObject.SetActive(false);
			// The screenshot file is checked every frame because it may not exist yet right after
			// CaptureScreenshot. Once present it is moved to a Pictures/Copong folder four levels
			// above persistentDataPath and scanned.
			if(ssFilename.Length > 0 && System.IO.File.Exists(Application.persistentDataPath + "/" + ssFilename)) {
				try {
					if(!System.IO.Directory.Exists(Application.persistentDataPath + "/../../../../Pictures/")) System.IO.Directory.CreateDirectory(Application.persistentDataPath + "/../../../../Pictures/");
					if(!System.IO.Directory.Exists(Application.persistentDataPath + "/../../../../Pictures/Copong/")) System.IO.Directory.CreateDirectory(Application.persistentDataPath + "/../../../../Pictures/Copong/");
					System.IO.File.Move(Application.persistentDataPath + "/" + ssFilename, Application.persistentDataPath + "/../../../../Pictures/Copong/" + ssFilename);
					Notif.ShowToast("Saved to Pictures folder");
					Notif.ScanMedia(Application.persistentDataPath + "/../../../../Pictures/Copong/" + ssFilename);
				}catch(System.Exception){
					Notif.ShowToast("Error when saving");
				}
				// Clearing the name stops the polling whether the move succeeded or failed.
				ssFilename = "";
			}
		}
		// State 0: the instructions and the ball fade in at 0.5 alpha per second, which takes 2 s
		// for the ball.
		if(gameState == 0) {
			if(texts[3] && texts[3].gameObject.activeInHierarchy) if(texts[3].color.a < 1) {
				var f = texts[3].color.a + Time.deltaTime * 0.5f;
				var newColor = texts[3].color;
				newColor.a = f;
				texts[3].color = newColor;
			}
			if(spiritRenderer.GetComponent<Renderer>().material.color.a < 1) {
				var f = spiritRenderer.GetComponent<Renderer>().material.color.a + Time.deltaTime * 0.5f;
				var newColor = spiritRenderer.GetComponent<Renderer>().material.color;
				newColor.a = f;
				spiritRenderer.GetComponent<Renderer>().material.color = newColor;
				// The share buttons pop from 0 to 0.9 while ball alpha goes 0 to 0.2, then settle
				// to 0.8 by alpha 0.4; Lerp clamps t, so they stay at 0.8 after that. Example:
				// alpha 0.1 gives t 0.5 and scale 0.45.
				if(spiritRenderer.GetComponent<Renderer>().material.color.a <= 0.2f) fbButton.transform.localScale = Vector3.Lerp(new Vector3(0, 0, 1), new Vector3(0.9f, 0.9f, 1), spiritRenderer.GetComponent<Renderer>().material.color.a * 5);
				else fbButton.transform.localScale = Vector3.Lerp(new Vector3(0.9f, 0.9f, 1), new Vector3(0.8f, 0.8f, 1), (spiritRenderer.GetComponent<Renderer>().material.color.a - 0.2f) * 5);
				lbButton.transform.localScale = fbButton.transform.localScale;
				ssButton.transform.localScale = fbButton.transform.localScale;
			} else {
				// Entering state 1: if the instructions are gone, a round has been played, so the
				// game-over set appears. The continue button appears with a full 1.6 bar only when
				// score > 0. On the first visit only the tap hint is shown.
				gameState = 1;
				if(!texts[3]) {
					texts[6].gameObject.SetActive(true);
					gameoverButton.gameObject.SetActive(true);
					if(isPokktCached) {
						if(lastPokktClicked + 60 < Time.timeSinceLevelLoad) pokktButton.gameObject.SetActive(true);
					} else pokktButton.gameObject.SetActive(false);
					if(score > 0) {
						barFull.localScale = new Vector3(1.6f, barFull.localScale.y, barFull.localScale.z);
						continueButton.gameObject.SetActive(true);
					}
					if(panoramaLow && panoramaLow.activeInHierarchy) spiritTrail.gameObject.SetActive(true);
				} else texts[4].gameObject.SetActive(true);
			}
			// Bobs the ball between y 1 and 2 at one unit per second.
			spiritBall.transform.position = new Vector3(spiritBall.transform.position.x, spiritBall.transform.position.y + spiritWay * Time.deltaTime, spiritBall.transform.position.z);
			if(spiritBall.transform.position.y > 2) spiritWay = -Mathf.Abs(spiritWay);
			else if(spiritBall.transform.position.y < 1) spiritWay = Mathf.Abs(spiritWay);
			// The heading slides down from y 9 at 10 units per second; the snap branch runs on the
			// frame it falls below 3.5. That frame shows the rate prompt on every tenth round
			// until rated, or destroys the prompt text once rated.
			if(texts[5].gameObject.activeInHierarchy) {
				if(texts[5].transform.position.y > 3.5f) texts[5].transform.position = new Vector3(texts[5].transform.position.x, texts[5].transform.position.y - Time.deltaTime * 10, texts[5].transform.position.z);
				else if(texts[5].transform.position.y < 3.5f) {
					texts[5].transform.position = new Vector3(texts[5].transform.position.x, 3.5f, texts[5].transform.position.z);
					if(PlayerPrefs.GetInt("isRated", 0) == 0 && playAcc % 10 == 0) RateDisplayed(true);
					else if(PlayerPrefs.GetInt("isRated", 0) != 0) {
						if(texts[8]) Destroy(texts[8].gameObject);
					}
				}
				if(texts[0].characterSize < 0.25f) texts[0].characterSize += Time.deltaTime;
			}
		} else if(gameState == 1) {
			// In state 1 the hint and play-again label alphas rise and fall with spiritWay, so
			// they blink in step with the bob.
			if(texts[4]) if(texts[4].gameObject.activeInHierarchy) {
				var f = texts[4].color.a + Time.deltaTime * 2 * spiritWay;
				var newColor = texts[4].color;
				newColor.a = f;
				texts[4].color = newColor;
			}
			spiritBall.transform.position = new Vector3(spiritBall.transform.position.x, spiritBall.transform.position.y + spiritWay * Time.deltaTime, spiritBall.transform.position.z);
			if(spiritBall.transform.position.y > 2) spiritWay = -Mathf.Abs(spiritWay);
			else if(spiritBall.transform.position.y < 1) spiritWay = Mathf.Abs(spiritWay);
			if(texts[6].gameObject.activeInHierarchy) {
				var f = texts[6].color.a + Time.deltaTime * 2 * spiritWay;
				var newColor = texts[6].color;
				newColor.a = f;
				texts[6].color = newColor;
			}
			// A button that is not held grows at 2 per second from the 0 set at a loss until it
			// reaches 1.05, then snaps to 1, which gives a pop-in. A button released at 1.1 snaps
			// straight to 1. The video button copies the game-over button.
			if(objectSelected != gameoverButton.gameObject) {
				if(gameoverButton.transform.localScale.x < 1.05f && gameoverButton.transform.localScale.x != 1) {
					gameoverButton.transform.localScale = new Vector3(gameoverButton.transform.localScale.x + Time.deltaTime * 2, gameoverButton.transform.localScale.y, gameoverButton.transform.localScale.z);
					gameoverButton.transform.localScale = new Vector3(gameoverButton.transform.localScale.x, gameoverButton.transform.localScale.x, gameoverButton.transform.localScale.z);
				} else if(gameoverButton.transform.localScale.x != 1) {
					gameoverButton.transform.localScale = new Vector3(1, gameoverButton.transform.localScale.y, gameoverButton.transform.localScale.z);
					gameoverButton.transform.localScale = new Vector3(gameoverButton.transform.localScale.x, 1, gameoverButton.transform.localScale.z);
				}
				if(pokktButton.activeInHierarchy) pokktButton.transform.localScale = gameoverButton.transform.localScale;
			}
			if(objectSelected != continueButton.gameObject) {
				if(continueButton.transform.localScale.x < 1.05f && continueButton.transform.localScale.x != 1) {
					continueButton.transform.localScale = new Vector3(continueButton.transform.localScale.x + Time.deltaTime * 2, continueButton.transform.localScale.y, continueButton.transform.localScale.z);
					continueButton.transform.localScale = new Vector3(continueButton.transform.localScale.x, continueButton.transform.localScale.x, continueButton.transform.localScale.z);
				} else if(continueButton.transform.localScale.x != 1) {
					continueButton.transform.localScale = new Vector3(1, continueButton.transform.localScale.y, continueButton.transform.localScale.z);
					continueButton.transform.localScale = new Vector3(continueButton.transform.localScale.x, 1, continueButton.transform.localScale.z);
				}
			}
			// The continue countdown runs only while that button is shown at exactly full scale.
			// The else belongs to the bar check, so the button hides once the bar is empty.
			if(continueButton.gameObject.activeInHierarchy && continueButton.transform.localScale == Vector3.one) 
			if(barFull.localScale.x > 0){
				// The bar drains 0.8 per second below score 10, 0.6 for 10 to 19, 0.4 for 20 to 29
				// and 0.35 from 30, and pauses while the leaderboard or shop is open. Example: at
				// score 15 the 1.6 bar lasts about 2.7 s.
				if(!leaderBoards.activeInHierarchy && !buyCurrencyScript.gameObject.activeInHierarchy) barFull.localScale = new Vector3(barFull.localScale.x - Time.deltaTime * (score >= 10 ? (score >= 20 ? (score >= 30 ? 0.35f : 0.4f) : 0.6f) : 0.8f), barFull.localScale.y, barFull.localScale.z);
			} else continueButton.gameObject.SetActive(false);
		} else if(gameState == 2) {
			if(texts[0].characterSize > 0.1f) texts[0].characterSize -= Time.deltaTime;
			// The instructions are destroyed when fully faded; state 0 later tests for their
			// absence to decide whether a round has been played.
			if(texts[3] && texts[3].gameObject.activeInHierarchy) if(texts[3].color.a > 0) {
				var f = texts[3].color.a - Time.deltaTime;
				var newColor = texts[3].color;
				newColor.a = f;
				texts[3].color = newColor;
				newColor = texts[4].color;
				newColor.a = texts[3].color.a;
				texts[4].color = newColor;
			} else {
				texts[3].gameObject.SetActive(false);
				Destroy(texts[3].gameObject);
			}
			// The heading, play-again label and power-up icons fade together by copying texts[5]'s
			// alpha.
			if(texts[5].gameObject.activeInHierarchy) if(texts[5].color.a > 0) {
				var f = texts[5].color.a - Time.deltaTime;
				var newColor = texts[5].color;
				newColor.a = f;
				texts[5].color = newColor;
				newColor = texts[6].color;
				newColor.a = texts[5].color.a;
				texts[6].color = newColor;
				newColor = powerupSpriteRenderer[0].color;
				newColor.a = texts[5].color.a;
				powerupSpriteRenderer[0].color = newColor;
				newColor = powerupSpriteRenderer[1].color;
				newColor.a = texts[5].color.a;
				powerupSpriteRenderer[1].color = newColor;
				newColor = powerupSpriteRenderer[2].color;
				newColor.a = texts[5].color.a;
				powerupSpriteRenderer[2].color = newColor;
			} else {
				texts[5].gameObject.SetActive(false);
				texts[6].gameObject.SetActive(false);
			}
			// Capping deltaTime at 0.1 s limits how far one slow frame can move the ball.
			spiritBall.transform.Translate(ballSpeed * Mathf.Clamp(Time.deltaTime, 0, 0.1f), 0, 0);
			if(panoramaLow && panoramaLow.activeInHierarchy) {
				spiritTrail.transform.position = new Vector3(spiritBall.transform.position.x, spiritTrail.transform.position.y, spiritTrail.transform.position.z);
				spiritTrail.transform.position = new Vector3(spiritTrail.transform.position.x, spiritBall.transform.position.y, spiritTrail.transform.position.z);
			}
			// Tilts the ball sprite with its vertical speed; a speed of 5 gives 140 degrees.
			var angle = 90 + spiritBall.velocity.y * 10;
			spiritRenderer.eulerAngles = new Vector3(spiritRenderer.eulerAngles.x, spiritRenderer.eulerAngles.y, angle);
			// Passing x = -5 ends the round.
			if(spiritBall.transform.position.x < -5) {
				gameState = 3;
				StartCoroutine(pocongScript.PocongSad());
				if(isVibrate == 1) Handheld.Vibrate();
				if(isSound == 1) {
					// Scores of 30 or more pick end clip 9 or 10 and wobble the tree, while lower
					// scores pick clips 0 to 8; both happen only with sound on.
					GetComponent<AudioSource>().clip = endAudio[score >= 30 ? Random.Range(9, 11) : Random.Range(0, 9)];
					GetComponent<AudioSource>().Play();
					if(score >= 30) StartCoroutine(TreeAnim());
				}
				if(panoramaLow && panoramaLow.activeInHierarchy) spiritTrail.gameObject.SetActive(false);
				// Persists the round's score before SetStart below resets the ball and switches to
				// state 0.
				SetBestScore(score);
				texts[5].text = EnglishWording[0];
				texts[5].color = new Color(	texts[5].color.r, texts[5].color.g, texts[5].color.b, 1);
				var newColor = powerupSpriteRenderer[0].color;
				newColor.a = texts[5].color.a;
				powerupSpriteRenderer[0].color = newColor;
				newColor = powerupSpriteRenderer[1].color;
				newColor.a = texts[5].color.a;
				powerupSpriteRenderer[1].color = newColor;
				newColor = powerupSpriteRenderer[2].color;
				newColor.a = texts[5].color.a;
				powerupSpriteRenderer[2].color = newColor;
				// Power-ups are turned off at each loss, so they must be toggled again, and paid
				// again, for the next round.
				isPowerUp1 = false;
				isPowerUp2 = false;
				isPowerUp3 = false;
				powerupSpriteRenderer[0].sprite = !isPowerUp1 ? powerupSprite[1] : powerupSprite[0];
				powerupSpriteRenderer[1].sprite = !isPowerUp2 ? powerupSprite[3] : powerupSprite[2];
				powerupSpriteRenderer[2].sprite = !isPowerUp3 ? powerupSprite[5] : powerupSprite[4];
				texts[5].transform.position = new Vector3(texts[5].transform.position.x, 9, texts[5].transform.position.z);
				texts[5].gameObject.SetActive(true);
				// Zero scale lets the state 0 and state 1 code pop these buttons back in.
				fbButton.transform.localScale = new Vector3(0, 0, 1);
				lbButton.transform.localScale = fbButton.transform.localScale;
				ssButton.transform.localScale = fbButton.transform.localScale;
				gameoverButton.transform.localScale = fbButton.transform.localScale;
				continueButton.transform.localScale = fbButton.transform.localScale;
				pokktButton.transform.localScale = gameoverButton.transform.localScale;
				fbButton.SetActive(true);
				lbButton.SetActive(true);
				ssButton.SetActive(true);
				SetStart();
				// scoreAcc decays by 3 per loss, or 1 on Fridays, so the kuntilanakScript[2] fade
				// builds more slowly across rounds.
				scoreAcc = Mathf.Clamp(scoreAcc - (!isFriday ? 3 : 1), 0, 500);
				// A low-panorama switch requested with "0" is applied here, between rounds.
				if(isSetPanoramaLow) StartCoroutine(SetPanoramaLow("1"));
			}
		}
	}
	/// <summary>
	/// Press and release are handled separately, and an action fires only when the release lands on
	/// the same object as the press.
	/// </summary>
	public IEnumerator CheckInput() {
		int i = 0;
		// Escape closes the topmost thing: the rate prompt (the only place timeScale is exactly
		// 0), then the leaderboard, then the shop, and otherwise it toggles the pause menu.
		if(Input.GetKeyDown(KeyCode.Escape)) {
			if(Time.timeScale == 0) RateDisplayed(false);
			else if(leaderBoards.activeInHierarchy) leaderBoards.SetActive(false);
			else if(buyCurrencyScript.gameObject.activeInHierarchy) buyCurrencyScript.gameObject.SetActive(false);
			else if(!menuScript.gameObject.activeInHierarchy) {
				// The menu uses a tiny nonzero timeScale; if it used 0, the next Escape would be
				// taken as closing the rate prompt.
				Time.timeScale = 0.0000001f;
				menuScript.gameObject.SetActive(true);
			} else {
				Time.timeScale = 1;
				menuScript.gameObject.SetActive(false);
			}
		} else if(menuScript.gameObject.activeInHierarchy) {
			if(Input.GetMouseButtonDown(0)) {
				tempVector3 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				tempVector2 = new Vector2(tempVector3.x, tempVector3.y);
				objectSelected = Physics2D.OverlapPoint(tempVector2) ? Physics2D.OverlapPoint(tempVector2).gameObject : null;
				if(objectSelected) {
					objectDown = objectSelected;
					if(objectSelected == menuScript.buttons[0].gameObject || objectSelected == menuScript.buttons[1].gameObject) {
						int tempInt = (objectSelected == menuScript.buttons[0].gameObject) ? 0 : 1;
						menuScript.buttons[tempInt].sprite = menuScript.sprites[tempInt * 2 + 1];
					}
				}
			}
			if(Input.GetMouseButtonUp(0)) {
				tempVector3 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				tempVector2 = new Vector2(tempVector3.x, tempVector3.y);
				objectSelected = Physics2D.OverlapPoint(tempVector2) ? Physics2D.OverlapPoint(tempVector2).gameObject : null;
				if(objectSelected && objectDown == objectSelected) {
					if(objectSelected == menuScript.buttons[0].gameObject) {
						Time.timeScale = 1;
						Application.LoadLevel("ModeScene");
					} else if(objectSelected == menuScript.buttons[1].gameObject) {
						Time.timeScale = 1;
						menuScript.gameObject.SetActive(false);
					}
				}
				menuScript.buttons[0].sprite = menuScript.sprites[0];
				menuScript.buttons[1].sprite = menuScript.sprites[2];
				objectSelected = null;
			}
		} else {
			// On press the hit object is remembered and given pressed feedback: small buttons
			// shrink to 0.9, large ones grow to 1.1, and shop items enlarge and move to z -2.
			if(Input.GetMouseButtonDown(0)) {
				tempVector3 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				tempVector2 = new Vector2(tempVector3.x, tempVector3.y);
				objectSelected = Physics2D.OverlapPoint(tempVector2) ? Physics2D.OverlapPoint(tempVector2).gameObject : null;
				if(objectSelected) {
					objectDown = objectSelected;
					if(objectSelected == fbButton || objectSelected == lbButton || objectSelected == ssButton || objectSelected == vbButton || objectSelected == sdButton || objectSelected == rateButton || objectSelected == laterButton) objectSelected.transform.localScale = new Vector3(0.9f, 0.9f, 1);
					else if(objectSelected == gameoverButton.gameObject || objectSelected == continueButton.gameObject || objectSelected == pokktButton.gameObject) objectSelected.transform.localScale = new Vector3(1.1f, 1.1f, 1);
					else if(objectSelected == powerupSpriteRenderer[0].gameObject || objectSelected == powerupSpriteRenderer[1].gameObject || objectSelected == powerupSpriteRenderer[2].gameObject) objectSelected.transform.localScale = new Vector3(0.9f, 0.9f, 1);
					else {
						for(i = 0; i < 8; i++) {
							if(objectSelected == buyCurrencyScript.spirits[i]) {
								objectSelected.transform.localScale = new Vector3(0.21f, 0.1615385f, 1);
								buyCurrencyScript.spirits[i].transform.localPosition = new Vector3(buyCurrencyScript.spirits[i].transform.localPosition.x, buyCurrencyScript.spirits[i].transform.localPosition.y, -2);
							}
						}
					}
				}
				// The same press also routes taps: the leaderboard closes itself, the shop
				// background closes the shop, and the currency icon opens it.
				if(objectSelected == leaderBoards) leaderBoards.SetActive(false);
				else if(objectSelected == buyCurrencyScript.gameObject) buyCurrencyScript.ShowShop(false);
				else if(objectSelected == spiritCurrencyScript.spirit) {
					if(!buyCurrencyScript.gameObject.activeInHierarchy) buyCurrencyScript.ShowShop(true);
				} else if(objectSelected != fbButton && objectSelected != lbButton && objectSelected != ssButton && objectSelected != vbButton && objectSelected != sdButton && objectSelected != rateButton && objectSelected != laterButton) {
					// In state 1 a tap anywhere starts a fresh round only when no game-over
					// buttons or shop are showing, which is the first round.
					if(gameState == 1) {
						if(!gameoverButton.gameObject.activeInHierarchy && !continueButton.gameObject.activeInHierarchy && !buyCurrencyScript.gameObject.activeInHierarchy) StartTheGame(0);
					} else if(gameState == 2) {
						// The jump needs the character grounded, and the ground height depends on
						// its scale: y <= 0.5001 at scale 1, or y <= 0.614 at 1.2 with power-up 2.
						if(pocong.localScale.x == 1 && pocong.position.y <= 0.5001f || pocong.localScale.x == 1.2f && pocong.position.y <= 0.614f) {
							pocongScript.StartJump();
							if(isSound == 1) {
								pocong.GetComponent<AudioSource>().clip = pocongAudio[Random.Range(0, pocongAudio.Length)];
								pocong.GetComponent<AudioSource>().Play();
							}
							// The second character jumps 0.1 s later; this yield is the only one
							// in CheckInput.
							if(copinkScript && copinkScript.gameObject.activeInHierarchy) {
								yield return new WaitForSeconds(0.1f);
								copinkScript.StartJump();
								if(isSound == 1) {
									copinkScript.GetComponent<AudioSource>().clip = pocongAudio[Random.Range(0, pocongAudio.Length)];
									copinkScript.GetComponent<AudioSource>().Play();
								}
							}
						}
					}
				}
			}
			if(Input.GetMouseButtonUp(0)) {
				tempVector3 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				tempVector2 = new Vector2(tempVector3.x, tempVector3.y);
				objectSelected = Physics2D.OverlapPoint(tempVector2) ? Physics2D.OverlapPoint(tempVector2).gameObject : null;
				// Actions run only when the release hits the pressed object, so dragging off a
				// button cancels it.
				if(objectSelected && objectDown == objectSelected) {
					if(objectSelected == fbButton) FBPressed();
					else if(objectSelected == lbButton) LBPressed();
					else if(objectSelected == ssButton) StartCoroutine(SSPressed());
					else if(objectSelected == vbButton) VBPressed();
					else if(objectSelected == sdButton) SDPressed();
					else if(objectSelected == rateButton) RatePressed();
					else if(objectSelected == laterButton) RateDisplayed(false);
					else if(objectSelected == gameoverButton.gameObject) StartTheGame(0);
					else if(objectSelected == continueButton.gameObject) {
						// The affordability check reads the stored balance, not the displayed one.
						// Power-up toggles change only the display, so the toggled ones are added
						// to the cost, as StartTheGame charges them.
						if(EncryptedPlayerPrefs.GetInt("spiritCurrency", -1) >= continueCost + (!isPowerUp1 ? 0 : 1) + (!isPowerUp2 ? 0 : 1) + (!isPowerUp3 ? 0 : 1)) {
							StartTheGame(score);
							UseMinus(objectSelected.transform.position, objectSelected.transform.position + new Vector3(0, 3, 0));
						} else NotEnoughSpirit();
					} else if(objectSelected == pokktButton.gameObject) {
						lastPokktClicked = Time.timeSinceLevelLoad;
						gameObject.SendMessage("StartPlaying", 0);
					} else if(objectSelected == powerupSpriteRenderer[0].gameObject && spiritCurrencyScript.currency[0].characterSize == 0.1f) {
						if(spiritCurrencyScript.GetCurrency() >= 1 && !isPowerUp1 || isPowerUp1) {
							isPowerUp1 = !isPowerUp1;
							powerupSpriteRenderer[0].sprite = !isPowerUp1 ? powerupSprite[1] : powerupSprite[0];
							// After the flip, on subtracts one displayed spirit and off adds one
							// back; the stored balance is untouched until StartTheGame charges it.
							StartCoroutine(spiritCurrencyScript.SetContinue(spiritCurrencyScript.GetCurrency() - (!isPowerUp1 ? -1 : 1)));
							UsePlusMinus(!isPowerUp1, objectSelected.transform.position, objectSelected.transform.position + new Vector3(0, 3, 0), 0);
						} else NotEnoughSpirit();
					} else if(objectSelected == powerupSpriteRenderer[1].gameObject && spiritCurrencyScript.currency[0].characterSize == 0.1f) {
						if(spiritCurrencyScript.GetCurrency() >= 1 && !isPowerUp2 || isPowerUp2) {
							isPowerUp2 = !isPowerUp2;
							powerupSpriteRenderer[1].sprite = !isPowerUp2 ? powerupSprite[3] : powerupSprite[2];
							StartCoroutine(spiritCurrencyScript.SetContinue(spiritCurrencyScript.GetCurrency() - (!isPowerUp2 ? -1 : 1)));
							UsePlusMinus(!isPowerUp2, objectSelected.transform.position, objectSelected.transform.position + new Vector3(0, 3, 0), 0);
						} else NotEnoughSpirit();
					} else if(objectSelected == powerupSpriteRenderer[2].gameObject && spiritCurrencyScript.currency[0].characterSize == 0.1f) {
						if(spiritCurrencyScript.GetCurrency() >= 1 && !isPowerUp3 || isPowerUp3) {
							isPowerUp3 = !isPowerUp3;
							powerupSpriteRenderer[2].sprite = !isPowerUp3 ? powerupSprite[5] : powerupSprite[4];
							StartCoroutine(spiritCurrencyScript.SetContinue(spiritCurrencyScript.GetCurrency() - (!isPowerUp3 ? -1 : 1)));
							UsePlusMinus(!isPowerUp3, objectSelected.transform.position, objectSelected.transform.position + new Vector3(0, 3, 0), 0);
						} else NotEnoughSpirit();
					} else {
						// Each shop item sends its purchase id through BuySpirit.
						for(i = 0; i < 8; i++) {
							if(objectSelected == buyCurrencyScript.spirits[i]) {
								gameObject.SendMessage("BuySpirit", buyCurrencyScript.spiritsItemId[i]);
							}
						}
					}
				}
				// Every release resets all button and shop-item scales, whether or not anything
				// was hit.
				fbButton.transform.localScale = new Vector3(0.8f, 0.8f, 1);
				lbButton.transform.localScale = fbButton.transform.localScale;
				ssButton.transform.localScale = fbButton.transform.localScale;
				vbButton.transform.localScale = fbButton.transform.localScale;
				sdButton.transform.localScale = fbButton.transform.localScale;
				rateButton.transform.localScale = fbButton.transform.localScale;
				laterButton.transform.localScale = fbButton.transform.localScale;
				gameoverButton.transform.localScale = new Vector3(1, 1, 1);
				continueButton.transform.localScale = gameoverButton.transform.localScale;
				pokktButton.transform.localScale = gameoverButton.transform.localScale;
				powerupSpriteRenderer[0].transform.localScale = fbButton.transform.localScale;
				powerupSpriteRenderer[1].transform.localScale = fbButton.transform.localScale;
				powerupSpriteRenderer[2].transform.localScale = fbButton.transform.localScale;
				for(i = 0; i < 8; i++) {
					buyCurrencyScript.spirits[i].transform.localScale = new Vector3(0.2f, 0.1538462f, 1);
					buyCurrencyScript.spirits[i].transform.localPosition = new Vector3(buyCurrencyScript.spirits[i].transform.localPosition.x, buyCurrencyScript.spirits[i].transform.localPosition.y, -1);
				}
				objectSelected = null;
			}
		}
	}
	/// <summary>
	/// The argument is the starting score: 0 for a fresh round or the current score for a continue.
	/// </summary>
	public void StartTheGame(int gameover) {
		gameState = 2;
		playAcc++;
		// Charges the continue cost only when continuing, plus one spirit per active power-up.
		// Example: continuing at cost 2 with two power-ups removes 4.
		EnoughSpirit((gameover == 0 ? 0 : continueCost) + (!isPowerUp1 ? 0 : 1) + (!isPowerUp2 ? 0 : 1) + (!isPowerUp3 ? 0 : 1));
		// A fresh round resets the next continue price to 2; each continue doubles it, so the
		// price runs 2, 4, 8 and so on. continueCost already holds the doubled price when UseMinus
		// reads it.
		if(gameover == 0) continueCost = 2;
		else continueCost *= 2;
		continueButton.buttonCost.text = "-" + continueCost;
		// Power-up 1 sets the floor to 0, which the SetBallSpeed call below clamps to 2, slowing
		// the ball.
		ballSpeedFloor = !isPowerUp1 ? 5 : 0;
		pocong.localScale = new Vector3(!isPowerUp2 ? 1 : 1.2f, pocong.localScale.y, pocong.localScale.z);
		pocong.localScale = new Vector3(pocong.localScale.x, pocong.localScale.x, pocong.localScale.z);
		// Power-up 3 and the pending low-panorama flag are passed on to tiangScript.
		tiangScript.TiangBangun(isPowerUp3, isSetPanoramaLow);
		spiritBall.isKinematic = false;
		SetScore(gameover);
		SetBallSpeed();
		fbButton.SetActive(false);
		lbButton.SetActive(false);
		ssButton.SetActive(false);
		gameoverButton.gameObject.SetActive(false);
		pokktButton.gameObject.SetActive(false);
		continueButton.gameObject.SetActive(false);
		tirai.gameObject.SetActive(false);
		pocongScript.head.sprite = pocongScript.headSprite[0];
		// A new sprite is built from treeTexture[0] on each call: a 512 by 512 rectangle, centred
		// pivot, 65 pixels per unit.
		tree.sprite = Sprite.Create(treeTexture[0], new Rect(0, 0, 512, 512), new Vector2(0.5f, 0.5f), 65);
	}
	/// <summary>
	/// White means on and red means off; the music is also started or stopped here, so toggling
	/// sound takes effect at once.
	/// </summary>
	public void SetButtonColor() {
		vbButton.GetComponent<Renderer>().material.color = isVibrate == 1 ? Color.white : Color.red;
		if(isSound == 1) {
			sdButton.GetComponent<Renderer>().material.color = Color.white;
			Camera.main.GetComponent<AudioSource>().Play();
		} else {
			sdButton.GetComponent<Renderer>().material.color = Color.red;
			Camera.main.GetComponent<AudioSource>().Stop();
		}
	}
	/// <summary>
	/// Picks the share text by score: 0 to 5 gives 0, 6 to 10 gives 1, 11 to 20 gives 2, 21 to 40
	/// gives 3, and 41 or more gives 4. Example: score 15 gives text 2.
	/// </summary>
	public void FBPressed() {
		var wording = new string[]{
			"Look I got " + score + " in COPONG game, the PONG of graveyard! It's not best, but I've seen worse",
			"Getting better here! Got " + score + " in COPONG game, the PONG of graveyard!",
			"WOW! I'm awesome! Got " + score + " in COPONG game, the PONG of graveyard!",
			"Got " + score + " in COPONG game! Now I feel PONGOLICIOUS!",
			"I'm so close to beating this COPONG game, got " + score + ", wait, what? it has no end? OK play on.. I mean, PONG on...!"
		};
		if(isVibrate == 1) Handheld.Vibrate();
		// Without a stored userId the text goes through GetFBScore instead of PostFB.
		if(EncryptedPlayerPrefs.GetString("userId", "") == "") gameObject.SendMessage("GetFBScore", wording[(score >= 6 ? (score >= 11 ? (score >= 21 ? (score >= 41 ? 4 : 3) : 2) : 1) : 0)]);
		else gameObject.SendMessage("PostFB", wording[(score >= 6 ? (score >= 11 ? (score >= 21 ? (score >= 41 ? 4 : 3) : 2) : 1) : 0)]);
	}
	public void LBPressed() {
		if(isVibrate == 1) Handheld.Vibrate();
		// Without a stored userId the string "-5" is passed to GetFBScore; otherwise friend scores
		// and the player's own score are both requested.
		if(EncryptedPlayerPrefs.GetString("userId", "") == "") gameObject.SendMessage("GetFBScore", "-5");
		else {
			gameObject.SendMessage("GetFBFriendScore", "");
			gameObject.SendMessage("GetFBScore", "");
		}
	}
	/// <summary>
	/// Hides the UI, may add a surprise to the shot, captures it, then restores everything after
	/// 0.25 s behind a white flash that Update fades out.
	/// </summary>
	public IEnumerator SSPressed() {
		// Rolls 0 to 9, or 0 to 1 on Fridays: 0 shows kuntilanakScript[0], a 1 in 10 chance that
		// becomes 1 in 2 on Fridays.
		var photoBomb = Random.Range(0, !isFriday ? 10 : 2);
		var moonScale = default(Vector3);
		if(isVibrate == 1) Handheld.Vibrate();
		fbButton.SetActive(false);
		lbButton.SetActive(false);
		ssButton.SetActive(false);
		vbButton.SetActive(false);
		sdButton.SetActive(false);
		gameoverButton.gameObject.SetActive(false);
		pokktButton.gameObject.SetActive(false);
		continueButton.gameObject.SetActive(false);
		texts[5].gameObject.SetActive(false);
		texts[6].gameObject.SetActive(false);
		if(photoBomb == 0) {
			kuntilanakScript[0].Showtime(1, 1, 1);
			if(isSound == 1) {
				kuntilanakScript[0].GetComponent<AudioSource>().clip = kuntilanakAudio[0];
				kuntilanakScript[0].GetComponent<AudioSource>().Play();
			}
		} else if(photoBomb == 1 || isFridaythe13th || isThe13th) {
			moon.sprite = moonSprite[1];
			moonScale = moon.transform.localScale;
			moon.transform.localScale = new Vector3(2, 2, 1);
			moon.transform.rotation = Quaternion.identity;
		}
		// The name is only stored here, and Update moves the file once it exists.
		ssFilename = System.DateTime.Now.ToString("yyMMddhhmmss") + ".png";
		Application.CaptureScreenshot(ssFilename);
		if(isSound == 1) {
			GetComponent<AudioSource>().clip = miscAudio[0];
			GetComponent<AudioSource>().Play();
		}
		yield return new WaitForSeconds(0.25f);
		tirai.material.color = new Color(1, 1, 1, 1);
		tirai.gameObject.SetActive(true);
		fbButton.SetActive(true);
		lbButton.SetActive(true);
		ssButton.SetActive(true);
		vbButton.SetActive(true);
		sdButton.SetActive(true);
		gameoverButton.gameObject.SetActive(true);
		if(isPokktCached) {
			if(lastPokktClicked + 60 < Time.timeSinceLevelLoad) pokktButton.gameObject.SetActive(true);
		} else pokktButton.gameObject.SetActive(false);
		texts[5].gameObject.SetActive(true);
		texts[6].gameObject.SetActive(true);
		// Only a continue offer whose bar has not run out comes back.
		if(score > 0 && barFull.localScale.x > 0) {
			barFull.localScale = new Vector3(1.6f, barFull.localScale.y, barFull.localScale.z);
			continueButton.gameObject.SetActive(true);
		}
		if(photoBomb == 0) kuntilanakScript[0].Init();
		else if(photoBomb == 1 || isFridaythe13th || isThe13th) {
			moon.sprite = moonSprite[0];
			moon.transform.localScale = moonScale;
		}
	}
	/// <summary>
	/// Flips between 0 and 1, persists the value, and vibrates as feedback when vibration is now
	/// on.
	/// </summary>
	public void VBPressed() {
		isVibrate = (isVibrate == 0 ? 1 : 0);
		PlayerPrefs.SetInt("isVibrate", isVibrate);
		if(isVibrate == 1) Handheld.Vibrate();
		SetButtonColor();
	}
	/// <summary>
	/// Same toggle for sound; SetButtonColor then starts or stops the music.
	/// </summary>
	public void SDPressed() {
		isSound = (isSound == 0 ? 1 : 0);
		PlayerPrefs.SetInt("isSound", isSound);
		if(isVibrate == 1) Handheld.Vibrate();
		SetButtonColor();
	}
	/// <summary>
	/// Marks the game as rated, so Update deletes the prompt text instead of showing it again.
	/// </summary>
	public void RatePressed() {
		if(isVibrate == 1) Handheld.Vibrate();
		Application.OpenURL("market://details?id=net.obnono.copong");
		PlayerPrefs.SetInt("isRated", 1);
		RateDisplayed(false);
	}
	/// <summary>
	/// Showing the prompt sets timeScale to 0, which Escape checks in order to close it.
	/// </summary>
	public void RateDisplayed(bool isShow) {
		if(isShow) {
			var EnglishRateWording = new string[]{
				"You better RATE us now or\nyou'll dream playing PONG!",
				"Keep Copong happy,\nplease RATE us",
				"You seems to like\nCOPONG game,\nplease RATE us please :D",
				"Don't wake up in\ngraveyard playing PONG,\njust RATE us now!"
			};
			var IndonesianRateWording = new string[]{
				"Kamu sebaiknya memberikan\nCopong RATE atau\nkamu akan mimpikan Pocong!",
				"Buat si Copong senang,\nberikan RATE kamu",
				"Kamu sepertinya suka\ngame COPONG,\ntolong, berikan RATE :D",
				"Jangan sampai mimpi\ndi kuburan sama si Copong,\nberikan RATE sekarang!"
			};
			var rateWording = Application.systemLanguage == SystemLanguage.Indonesian ? IndonesianRateWording : EnglishRateWording;
			Time.timeScale = 0;
			tirai.material.color = new Color(0.05f, 0.05f, 0.05f, 0.95f);
			tirai.gameObject.SetActive(true);
			texts[8].text = rateWording[Random.Range(0, 4)];
			texts[8].gameObject.SetActive(true);
			rateButton.SetActive(true);
			laterButton.SetActive(true);
		} else {
			texts[8].gameObject.SetActive(false);
			rateButton.SetActive(false);
			laterButton.SetActive(false);
			Time.timeScale = 1;
		}
	}
	/// <summary>
	/// Appears only from score 25 on Fridays or 50 otherwise, with a 1 in (10 - (score - 1) % 10)
	/// chance per tree hit. Example: score 50 gives Range(0, 1), which is certain, and score 51
	/// gives 1 in 10, so the odds climb within each block of ten.
	/// </summary>
	public IEnumerator KuntilanakAnim() {
		if(isFriday && score >= 25 || !isFriday && score >= 50) if(kuntilanakScript[1].isReady && Random.Range(0, 10 - (score - 1) % 10) == 0) {
			// Clearing isReady keeps overlapping tree hits from starting a second run before Init
			// ends this one.
			kuntilanakScript[1].isReady = false;
			if(isSound == 1) {
				kuntilanakScript[1].GetComponent<AudioSource>().clip = kuntilanakAudio[1];
				kuntilanakScript[1].GetComponent<AudioSource>().Play();
			}
			// Fades in over ten steps of 0.025 s, holds for 1 s, then fades out over nine steps of
			// 0.02 s.
			for(var i = 1; i <= 10; i++) {
				kuntilanakScript[1].Showtime(i * 0.1f, i * 0.2f, i * 0.2f);
				yield return new WaitForSeconds(0.025f);
			}
			kuntilanakScript[1].Showtime(0.9f, 1, 1);
			yield return new WaitForSeconds(1);
			for(var i = 8; i >= 0; i--) {
				kuntilanakScript[1].Showtime(i * 0.1f, i * 0.2f, i * 0.2f);
				yield return new WaitForSeconds(0.02f);
			}
			kuntilanakScript[1].Init();
		}
	}
	/// <summary>
	/// Shakes the tree in 0.05 steps: two up, then alternating groups of four down and four up,
	/// ending with two up. Over 40 steps the total is zero, so the tree ends where it started.
	/// </summary>
	public IEnumerator TreeAnim() {
		var sign = 0.05f;
		var times = 2;
		for(var y = 0; y < 40; y++) {
			tree.transform.position = new Vector3(tree.transform.position.x, tree.transform.position.y + sign, tree.transform.position.z);
			times--;
			if(times == 0) {
				sign = -sign;
				times = 4;
			}
			yield return new WaitForSeconds(0.05f);
		}
	}
	/// <summary>
	/// Layer 8 is the tree hit and layer 10 the bounce that plays groundParticle; the ballSpeed
	/// &gt; 0 check lets a tree hit count only while the ball is moving toward it.
	/// </summary>
	public IEnumerator OnColl(int layer) {
		if(layer == 8) {
			if(ballSpeed > 0) {
				// Every tenth tree hit pays one spirit: the display counts up and EnoughSpirit(-1)
				// adds one to the stored balance.
				if((++treeAcc) % 10 == 0) {
					UsePlus(spiritBall.transform.position + new Vector3(-0.2f, 0, 0), spiritBall.transform.position + new Vector3(-0.2f, 3, 0));
					StartCoroutine(spiritCurrencyScript.SetContinue(spiritCurrencyScript.GetCurrency() + 1));
					EnoughSpirit(-1);
				}
				// Reversing the sign sends the ball back and flips its sprite to face left.
				ballSpeed = -ballSpeed;
				spiritBall.transform.localScale = new Vector3(-Mathf.Abs(spiritBall.transform.localScale.x), spiritBall.transform.localScale.y, spiritBall.transform.localScale.z);
				if(isSound == 1) {
					spiritBall.GetComponent<AudioSource>().clip = spiritAudio[Random.Range(0, spiritAudio.Length)];
					spiritBall.GetComponent<AudioSource>().Play();
				}
				if(isVibrate == 1) Handheld.Vibrate();
				if(isSound == 1) {
					tree.GetComponent<AudioSource>().clip = treeAudio[Random.Range(0, treeAudio.Length)];
					tree.GetComponent<AudioSource>().Play();
				}
				StartCoroutine(KuntilanakAnim());
				// The tree is nudged 0.1 to the right for 0.1 s; for scores 11 to 30 its texture
				// also swaps for that time.
				tree.transform.position = new Vector3(tree.transform.position.x + 0.1f, tree.transform.position.y, tree.transform.position.z);
				if(score > 10 && score <= 30) tree.sprite = Sprite.Create(treeTexture[1], new Rect(0, 0, 512, 512), new Vector2(0.5f, 0.5f), 65);
				treeParticle.transform.position = new Vector3(treeParticle.transform.position.x, spiritBall.transform.position.y, treeParticle.transform.position.z);
				treeParticle.Play();
				yield return new WaitForSeconds(0.1f);
				tree.transform.position = new Vector3(tree.transform.position.x - 0.1f, tree.transform.position.y, tree.transform.position.z);
				if(score > 10 && score <= 30) tree.sprite = Sprite.Create(treeTexture[0], new Rect(0, 0, 512, 512), new Vector2(0.5f, 0.5f), 65);
			}
		} else if(layer == 10) {
			// Clamps the bounce's upward speed to 5..8, so every bounce reaches a similar height.
			if(spiritBall.velocity.y > 8) spiritBall.velocity = new Vector2(spiritBall.velocity.x, 8);
			else if(spiritBall.velocity.y < 5) spiritBall.velocity = new Vector2(spiritBall.velocity.x, 5);
			if(isSound == 1) {
				spiritBall.GetComponent<AudioSource>().clip = spiritAudio[Random.Range(0, spiritAudio.Length)];
				spiritBall.GetComponent<AudioSource>().Play();
			}
			groundParticle.transform.position = new Vector3(spiritBall.transform.position.x, groundParticle.transform.position.y, groundParticle.transform.position.z);
			groundParticle.Play();
		}
	}
	/// <summary>
	/// Each branch reacts only when ballSpeed has the right sign, so repeated trigger calls during
	/// one overlap do nothing.
	/// </summary>
	public void OnTrig(int layer) {
		if(layer == 9) {
			if(ballSpeed < 0) {
				SetBallSpeed();
				spiritBall.transform.localScale = new Vector3(Mathf.Abs(spiritBall.transform.localScale.x), spiritBall.transform.localScale.y, spiritBall.transform.localScale.z);
				if(isSound == 1) tiangScript.GetComponent<AudioSource>().Play();
				tiangScript.TiangJatuh();
			}
		} else if(layer >= 11 && layer <= 13) {
			// Layers 11 to 13 are the scoring return hits: a new speed, a facing flip, one point,
			// and the score text popped to 0.15.
			if(ballSpeed < 0) {
				SetBallSpeed();
				spiritBall.transform.localScale = new Vector3(Mathf.Abs(spiritBall.transform.localScale.x), spiritBall.transform.localScale.y, spiritBall.transform.localScale.z);
				if(isSound == 1) {
					spiritBall.GetComponent<AudioSource>().clip = spiritAudio[Random.Range(0, spiritAudio.Length)];
					spiritBall.GetComponent<AudioSource>().Play();
				}
				SetScore(score + 1);
				texts[0].characterSize = 0.15f;
				StartCoroutine(pocongScript.OnTrig(layer));
				// Uses scoreAcc before incrementing it. Example: scoreAcc 100 gives a fade of 0.2,
				// or 0.5 on Fridays.
				var f = (scoreAcc++) * (!isFriday ? 0.002f : 0.005f);
				kuntilanakScript[2].Showtime(f, f, f);
			}
		} else if(layer == 14) {
			// Layer 14 returns the ball like a scoring hit but adds no point.
			if(ballSpeed < 0) {
				SetBallSpeed();
				spiritBall.transform.localScale = new Vector3(Mathf.Abs(spiritBall.transform.localScale.x), spiritBall.transform.localScale.y, spiritBall.transform.localScale.z);
				if(isSound == 1) {
					spiritBall.GetComponent<AudioSource>().clip = spiritAudio[Random.Range(0, spiritAudio.Length)];
					spiritBall.GetComponent<AudioSource>().Play();
				}
				copinkScript.OnTrig(layer);
			}
		} else if(layer >= 15 && layer <= 17) {
			// Layers 15 to 17 send the ball back like the tree does, but without counting tree
			// hits.
			if(ballSpeed > 0) {
				ballSpeed = -ballSpeed;
				spiritBall.transform.localScale = new Vector3(-Mathf.Abs(spiritBall.transform.localScale.x), spiritBall.transform.localScale.y, spiritBall.transform.localScale.z);
				if(isSound == 1) {
					spiritBall.GetComponent<AudioSource>().clip = spiritAudio[Random.Range(0, spiritAudio.Length)];
					spiritBall.GetComponent<AudioSource>().Play();
				}
				if(isVibrate == 1) Handheld.Vibrate();
				StartCoroutine(pocinkScript.OnTrig(layer));
			}
		}
	}
	/// <summary>
	/// Appends to texts[7], wrapping every 30 characters, and stops accepting text once the
	/// existing text reaches 240 characters, newlines included.
	/// </summary>
	public void ErrorReturn(string error) {
		if(texts[7].text.Length < 240) {
			var str = texts[7].text.Replace("\n", "") + error;
			texts[7].text = "";
			// Old newlines are removed first, so the whole log is re-wrapped. Example: 45
			// characters become a 30-character line, a newline and 15 characters.
			while(true) {
				if(str.Length >= 30) texts[7].text += str.Substring(0, 30) + "\n";
				else texts[7].text += str.Substring(0, str.Length);
				str = str.Substring(str.Length < 30 ? str.Length : 30);
				if(str.Length <= 0) break;
			}
		}
	}
	/// <summary>
	/// Both callbacks ignore their argument and only show a toast.
	/// </summary>
	public void PostFBReturn(string error) {
		Notif.ShowToast("Shared to Facebook");
	}
	public void PostFBScoreReturn(string error) {
		Notif.ShowToast("Update Leaderboard Score");
	}
	/// <summary>
	/// Expects a JSON object with a "data" list. A missing key throws from the dictionary indexer,
	/// and a non-object payload leaves dict null.
	/// </summary>
	public void GetFBScoreReturn(string jsonString) {
		var isSentScore = true;
		var dict = MiniJSON.Json.Deserialize(jsonString) as Dictionary<string, object>;
		var data = dict["data"] as List<object>;
		for(var i = 0; i < data.Count; ++i) {
			var data2 = data[i] as Dictionary<string, object>;
			var dict2 = data2["application"] as Dictionary<string, object>;
			var dataId = dict2["id"] as string;
			// For the entry of this app the Facebook user id and name are stored and the scores
			// are reconciled: a higher local best is posted, and a higher remote score is adopted
			// through SetBestScore.
			if(dataId == "YOUR_FACEBOOK_APP_ID") {
				isSentScore = false;
				dict2 = data2["user"] as Dictionary<string, object>;
				fbScore = System.Convert.ToInt32(data2["score"]);
				EncryptedPlayerPrefs.SetString("userId", dict2["id"] as string);
				EncryptedPlayerPrefs.SetString("userName", dict2["name"] as string);
				if(fbScore < scoreBest) gameObject.SendMessage("PostFBScore", scoreBest.ToString());
				else if(fbScore > scoreBest) SetBestScore(fbScore);
			}
		}
		// When no entry matched the app, the local best is posted.
		if(isSentScore) gameObject.SendMessage("PostFBScore", scoreBest.ToString());
	}
	/// <summary>
	/// Opens the leaderboard and fills up to five friend rows in list order, downloading each
	/// avatar before moving to the next.
	/// </summary>
	public IEnumerator GetFBFriendScoreReturn(string jsonString) {
		leaderBoards.SetActive(true);
		var dict = MiniJSON.Json.Deserialize(jsonString) as Dictionary<string, object>;
		var data = dict["data"] as List<object>;
		WWW www = null;
		for(var i = 0; i < 5 && i < data.Count; i++) {
			var dict2 = data[i] as Dictionary<string, object>;
			dict2 = dict2["user"] as Dictionary<string, object>;
			var dataId = dict2["id"] as string;
			var dataName = dict2["name"] as string;
			// Names are cut to 18 characters.
			if(dataName.Length > 18) dataName = dataName.Substring(0, 18);
			var dataScore = (data[i] as Dictionary<string, object>)["score"];
			www = new WWW("http://graph.facebook.com/" + dataId + "/picture");
			yield return www;
			userAvatar[i].material.mainTexture = www.texture;
			userName[i].text = dataName;
			userScore[i].text = dataScore.ToString();
		}
		// Row 5 is the player; its avatar is downloaded only when a userId is stored, and its
		// score is always the local best.
		if(EncryptedPlayerPrefs.GetString("userId", "") != "") {
			www = new WWW("http://graph.facebook.com/" + EncryptedPlayerPrefs.GetString("userId", "") + "/picture");
			yield return www;
			userAvatar[5].material.mainTexture = www.texture;
		}
		userName[5].text = "You";
		userScore[5].text = scoreBest.ToString();
	}
	/// <summary>
	/// "0" only marks the switch as pending, so Update applies it with "1" at the next loss. "1"
	/// flashes the overlay and swaps panoramas after 0.1 s, "2" swaps at once, and "3" removes the
	/// low panorama and trail.
	/// </summary>
	public IEnumerator SetPanoramaLow(string start) {
		if(start == "0") isSetPanoramaLow = true;
		else if(start == "1") {
			isSetPanoramaLow = false;
			tirai.material.color = new Color(0.57f, 0.28f, 0.86f);
			tirai.gameObject.SetActive(true);
			spiritParticle.gameObject.SetActive(false);
			spiritTrail.gameObject.SetActive(true);
			yield return new WaitForSeconds(0.1f);
			panoramaScript.gameObject.SetActive(false);
			panoramaLow.SetActive(true);
			Destroy(spiritParticle.gameObject);
			Destroy(panoramaScript.gameObject);
		} else if(start == "2") {
			spiritParticle.gameObject.SetActive(false);
			spiritTrail.gameObject.SetActive(true);
			panoramaScript.gameObject.SetActive(false);
			panoramaLow.SetActive(true);
			Destroy(spiritParticle.gameObject);
			Destroy(panoramaScript.gameObject);
		} else if(start == "3") {
			Destroy(panoramaLow);
			Destroy(spiritTrail.gameObject);
		}
	}
	public void NotEnoughSpirit() {
		StartCoroutine(spiritCurrencyScript.KelapKelip());
		buyCurrencyScript.ShowShop(true);
	}
	/// <summary>
	/// Subtracts from the stored balance, with negative amounts adding and zero doing nothing; the
	/// result is floored at 0. Example: 5 with amount 3 gives 2, and with amount 7 gives 0. The
	/// display is then set to the stored value, replacing any count shown from toggles.
	/// </summary>
	public void EnoughSpirit(int amount) {
		if(amount != 0) {
			var spiritCount = EncryptedPlayerPrefs.GetInt("spiritCurrency", -1) - amount;
			if(spiritCount < 0) spiritCount = 0;
			EncryptedPlayerPrefs.SetInt("spiritCurrency", spiritCount);
			StartCoroutine(spiritCurrencyScript.SetContinue(spiritCount));
		}
	}
	/// <summary>
	/// Uses the first inactive marker; if all ten are busy, no marker is shown.
	/// </summary>
	public void UsePlusMinus(bool isPlus, Vector3 posFrom, Vector3 posTo, float delay) {
		for(var i = 0; i < 10; i++) {
			if(!plusMinusScript[i].gameObject.activeInHierarchy) {
				StartCoroutine(plusMinusScript[i].Init(isPlus, posFrom, posTo, delay));
				break;
			}
		}
	}
	/// <summary>
	/// Shows one marker more than the number of doublings from 2 up to continueCost, staggered 0.1
	/// s apart from index 9 down. Example: cost 8 shows three markers and cost 4 shows two.
	/// </summary>
	public void UseMinus(Vector3 posFrom, Vector3 posTo) {
		var continueTemp = 2;
		for(var i = 0; i < 10; i++) {
			StartCoroutine(plusMinusScript[9 - i].Init(false, posFrom, posTo, i * 0.1f));
			if(continueTemp < continueCost) continueTemp *= 2;
			else break;
		}
	}
	/// <summary>
	/// Same as UsePlusMinus with a plus marker and no delay.
	/// </summary>
	public void UsePlus(Vector3 posFrom, Vector3 posTo) {
		for(var i = 0; i < 10; i++) {
			if(!plusMinusScript[i].gameObject.activeInHierarchy) {
				StartCoroutine(plusMinusScript[i].Init(true, posFrom, posTo, 0));
				break;
			}
		}
	}
	/// <summary>
	/// A skipped video only shows a toast. A finished one hides the button and animates ten markers
	/// 0.1 s apart while the display counts up, then adds 10 to the stored balance.
	/// </summary>
	public IEnumerator PokktWatched(bool isSkipped) {
		if(isSkipped) Notif.ShowToast(EnglishText[9]);
		else {
			pokktButton.SetActive(false);
			Notif.ShowToast(EnglishText[10]);
			for(var i = 0; i < 10; i++) {
				UsePlus(new Vector3(1.25f, 0, 2), new Vector3(0, 7.8f, 2));
				StartCoroutine(spiritCurrencyScript.SetContinue(spiritCurrencyScript.GetCurrency() + 1));
				yield return new WaitForSeconds(0.1f);
			}
			EnoughSpirit(-10);
		}
	}
}
