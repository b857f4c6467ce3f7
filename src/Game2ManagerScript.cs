/*
 * Runs a single-scene ball-bouncing game. Update drives a state machine: an intro curtain fade
 * (-1), the ball fading in and hovering (0), waiting for a tap or a game-over choice (1), and live
 * play (2). Play ends in a momentary state 3 that SetStart turns straight back into 0. Physics
 * callbacks OnColl and OnTrig receive a layer number and reverse or re-roll the ball's horizontal
 * speed, add score or spirits, and cue the companion characters. CheckInput is restarted as a
 * coroutine every frame and routes taps to buttons, the shop, power-up toggles and jumps. Apart
 * from the starting grant, this class changes the stored spirit balance only through EnoughSpirit,
 * while SetContinue animates the displayed figure separately.
 */
using UnityEngine;
using System.IO;
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// Holds every scene reference as an inspector field, plus one shared gameState integer that
/// Update, CheckInput and the physics callbacks all branch on. Game over is detected in Update's
/// state 2 branch when the ball's x drops below -5.
/// </summary>
[System.Serializable]
public class Game2ManagerScript : MonoBehaviour
{
    public SpiritCurrencyScript spiritCurrencyScript;
    public BuyCurrencyScript buyCurrencyScript;
    public Panorama2Script panoramaScript;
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
    public GameObject fbButton;
    public GameObject lbButton;
    public GameObject ssButton;
    public GameObject vbButton;
    public GameObject sdButton;
    public GameObject rateButton;
    public GameObject laterButton;
    public ContinueScript gameoverButton;
    public ContinueScript continueButton;
    public GameObject pokktButton;
    public SpriteRenderer[] powerupSpriteRenderer;
    public Renderer tirai;
    public GameObject leaderBoards;
    public Renderer[] userAvatar;
    public TextMesh[] userName;
    public TextMesh[] userScore;
    public GameObject[] ray;
    public SpriteRenderer moon;
    public Sprite[] moonSprite;
    public GameObject panoramaLow;
    public Sprite[] powerupSprite;
    public GameObject plusMinusPrefab;
    public GameObject plusMinusParent;
    public Transform barFull;
    public SpriteRenderer sperm;
    public int gameState;
    public AudioClip bgmClip;
    /// <summary>
    /// isVibrate and isSound are 1 for on and 0 for off. They are read from PlayerPrefs in Start,
    /// flipped and saved by VBPressed and SDPressed, and checked before every vibration or clip
    /// play.
    /// </summary>
    public int isVibrate;
    public int isSound;
    int score;
    int scoreBest;
    int scoreToday;
    /// <summary>
    /// Counts scoring hits on layers 11 to 13 across games and is never reset. OnTrig turns it into
    /// the size of a ghost, and each game over lowers it by 3, or by 1 on the Friday theme, kept
    /// within 0 to 500.
    /// </summary>
    int scoreAcc;
    /// <summary>
    /// Number of games started this session. It stays 0 until the first StartTheGame, which lets
    /// SetStart start HalloweenTime only once. Its multiples of 10 bring up the rate prompt after a
    /// game over.
    /// </summary>
    int playAcc;
    /// <summary>
    /// Counts layer 8 hits while the ball moves with positive speed. Every tenth hit grants one
    /// spirit.
    /// </summary>
    int treeAcc;
    /// <summary>
    /// Price of the next continue. StartTheGame charges the old value first, then resets it to 2
    /// for a fresh game or doubles it after a continue.
    /// </summary>
    int continueCost;
    /// <summary>
    /// Either +1 or -1. It is the hover direction in states 0 and 1, in units per second, and also
    /// the sign of the pulsing alpha on texts[4] and texts[6].
    /// </summary>
    int spiritWay;
    /// <summary>
    /// Horizontal speed applied each frame in state 2. It turns negative on a layer 8 or layer 15
    /// to 17 hit. SetBallSpeed makes it positive again with a fresh random size when a layer 9, 11
    /// to 14 trigger is crossed while it is negative.
    /// </summary>
    float ballSpeed;
    /// <summary>
    /// Lower bound of the random ball speed. Each SetBallSpeed call raises it by 0.1, kept within 2
    /// to 6.
    /// </summary>
    float ballSpeedFloor;
    /// <summary>
    /// Name of a screenshot waiting to be moved. It is non-empty from SSPressed until Update has
    /// moved the file or failed to.
    /// </summary>
    string ssFilename;
    int fbScore;
    theme whatTheme;
    /// <summary>
    /// The scheduler fields work together. miscSoundTimer is the level time at which LateUpdate
    /// acts next. miscSoundType picks the branch. miscSoundTween is the remaining seconds budget of
    /// the current sound sequence.
    /// </summary>
    float miscSoundTimer;
    int miscSoundType;
    float miscSoundTween;
    /// <summary>
    /// Set by SetPanoramaLow("0") as a deferred request. It is handed to TiangBangun at each
    /// StartTheGame and carried out with SetPanoramaLow("1") at the next game over.
    /// </summary>
    bool isSetPanoramaLow;
    /// <summary>
    /// The three power-up toggles. They are switched on the game-over screen, each adds one spirit
    /// to the price StartTheGame charges, and all are cleared at every game over.
    /// </summary>
    bool isPowerUp1;
    bool isPowerUp2;
    bool isPowerUp3;
    bool isPokktCached;
    /// <summary>
    /// Level time of the last ad-button tap. The button is not shown again until 60 seconds have
    /// passed.
    /// </summary>
    float lastPokktClicked;
    /// <summary>
    /// Set to 0 when Update should swap bgmClip in the first time the camera music stops. It is -1
    /// once the swap is done, or when the Imlek theme has already loaded its own looping clip.
    /// </summary>
    int changeTape;
    /// <summary>
    /// A pool of 10 floating plus/minus icons built in Start. UsePlus and UsePlusMinus take the
    /// first inactive one; UseMinus fires from the end of the pool.
    /// </summary>
    GameObject[] plusMinus;
    PlusMinusScript[] plusMinusScript;
    Vector3 tempVector3;
    Vector2 tempVector2;
    GameObject objectSelected;
    /// <summary>
    /// The collider hit on mouse-down. A mouse-up only triggers an action when it lands on this
    /// same object.
    /// </summary>
    GameObject objectDown;
    /// <summary>
    /// Start replaces this array with IndonesianWording when the system language is Indonesian, so
    /// it holds the active language whatever its name. Index 0 is the game-over question.
    /// </summary>
    string[] EnglishWording = { "Use Power Up?", "Not Bad", "Noob", "Slow", "Stupid", "Idiot", "Retarded", "Moron", "Dumb", "Dull", "Dummy", "Loser", "Brainless", "Fool", "Nitwit", "Dunce", "Bonehead", "Dumbbell", "Pinhead", "Dork", "Simpleton" };
    string[] IndonesianWording = { "Gunakan Bantuan?", "Boleh Juga", "Cupu", "Lamban", "Bego", "Bloon", "Bodoh", "Tolol", "Sampah", "Pandir", "Terbelakang", "Otak Udang", "Pecundang", "Lemot", "Dungu", "Otak Keledai", "Bebal", "Pilon", "Goblok", "Lemah", "Cuma Segini?" };
    /// <summary>
    /// Start also swaps this array for IndonesianText. Start, CheckInput and PokktWatched index it
    /// by position, so both arrays must keep the same order and length.
    /// </summary>
    string[] EnglishText = { "Best Score\n", "Today's Best\n", "Keep the spirit\nball bouncing\nto the tree", "Tap to jump", "", "Play again?", "Play Again", "Continue", "Free 10", "Watch until finished, to earn free spirit", "You earn 10 free spirit" };
    string[] IndonesianText = { "Skor Terbaik\n", "Terbaik Hari Ini\n", "Terus pantulkan\nbola arwah\nke pohon", "Tekan untuk loncat", "", "Main lagi?", "Main Lagi", "Lanjutkan", "Gratis 10", "Dapatkan arwah dengan menonton iklan sampai selesai", "Kamu mendapatkan 10 arwah gratis" };
    int[] ghostSort = { 0, 1, 2, 3, 4, 5 };
    string[] ghostSortName = { "Krampus", "Coponk", "Frosty", "Copink", "Pocink", "Scrowy" };

    public void Start()
    {
        // Settings come from plain PlayerPrefs, while scores, the date and the currency use
        // EncryptedPlayerPrefs, whose Init is called before the first encrypted read.
        isVibrate = PlayerPrefs.GetInt("isVibrate", 1);
        isSound = PlayerPrefs.GetInt("isSound", 1);
        EncryptedPlayerPrefs.Init();
        scoreBest = EncryptedPlayerPrefs.GetInt("scoreBest", -1);
        // When the stored todayDate string differs from today's yyyyMMdd, today's best is reset to
        // -1 and the isSetLow flag is cleared, so both are daily values.
        if (EncryptedPlayerPrefs.GetString("todayDate", "19800929") != DateTime.Now.ToString("yyyyMMdd"))
        {
            EncryptedPlayerPrefs.SetString("todayDate", DateTime.Now.ToString("yyyyMMdd"));
            EncryptedPlayerPrefs.SetInt("scoreToday", -1);
            PlayerPrefs.SetInt("isSetLow", 0);
        }
        // A stored currency of -1 means no value yet, so the first launch grants 10 spirits.
        if (EncryptedPlayerPrefs.GetInt("spiritCurrency", -1) == -1)
            EncryptedPlayerPrefs.SetInt("spiritCurrency", 10);
        spiritCurrencyScript.SetCurrency(EncryptedPlayerPrefs.GetInt("spiritCurrency", -1));
        if (Application.systemLanguage == SystemLanguage.Indonesian)
        {
            EnglishWording = IndonesianWording;
            EnglishText = IndonesianText;
        }
        // Fills texts[3] to texts[6] from EnglishText[2] to EnglishText[5]. This runs after the
        // language swap, so the labels come out in the chosen language.
        for (int i = 3; i <= 6; i++)
            texts[i].text = EnglishText[i - 1];
        gameoverButton.buttonText.text = EnglishText[6];
        continueButton.buttonText.text = EnglishText[7];
        texts[9].text = EnglishText[8];
        // scoreToday must be loaded before SetBestScore(0) compares against it. On a first launch
        // or a new day, both -1 values become 0, and a rise in scoreBest also saves it and sends
        // GetFBScore.
        scoreToday = EncryptedPlayerPrefs.GetInt("scoreToday", -1);
        ssFilename = "";
        SetBestScore(0);
        SetScore(0);
        fbScore = 0;
        gameState = -1;
        scoreAcc = 0;
        playAcc = 0;
        treeAcc = 0;
        ballSpeedFloor = 5;
        isPokktCached = false;
        lastPokktClicked = 0;
        tirai.gameObject.SetActive(true);
        SetButtonColor();
        SetMiscSound(1, 0);

        // modeIndex 0 sets pocong and copink at fixed heights and removes pocink. Mode 1 removes
        // copink and pocink. Mode 2 removes only copink and starts pocink.
        if (PlayerPrefs.GetInt("modeIndex", 1) == 0)
        {
            pocongScript.Init(-2.2f);
            copinkScript.Init(-2.75f);
            pocinkScript.Bubar();
        }
        else
        {
            copinkScript.Bubar();
            if (PlayerPrefs.GetInt("modeIndex", 1) == 2)
                pocinkScript.Init();
            else
                pocinkScript.Bubar();
        }

        // The theme comes from a stored ddMMyy string parsed as two-digit day, month and year, not
        // from the clock. int.Parse throws if any pair is not digits.
        string dateIndex = PlayerPrefs.GetString("dateIndex", "290980");
        int day = int.Parse(dateIndex.Substring(0, 2));
        int month = int.Parse(dateIndex.Substring(2, 2));
        int year = int.Parse(dateIndex.Substring(4, 2));
		// The branches are tested in order and the first match wins. For example, day 19, month 2,
		// year 15 falls in the Valentine range before the Imlek test is reached, so Imlek only
		// covers days 22 to 24.
		whatTheme = theme.NORMAL;
        if ((day >= 24 && month == 10) || (day <= 7 && month == 11))	// October 24th until November 7th
        {
            print("Halloween");
		    whatTheme = theme.HALLOWEEN;
        }
        else if (day >= 7 && day <= 21 && month == 2)	// February 7th until 21st	|	Valentine
        {
            print("Valentine");
		    whatTheme = theme.VALENTINE;
			spiritParticle.startColor = new Color (1.000f, 0.415f, 1.000f, 1);
			spiritBall.GetComponent<SpiritScript>().SetSpiritAnim("SpiritValAnim");
        }
        else if (day >= 18 && day <= 24 && month == 2 && year == 15)	// February 18th until 24th, 2015	|	Lunar New Year
        {
            print("Imlek");
			whatTheme = theme.IMLEK;
			spiritParticle.startColor = new Color (0.992f, 0.968f, 0.137f, 1);
			spiritBall.GetComponent<SpiritScript>().SetSpiritAnim("SpiritImlekAnim");
        }
        else if ((day >= 17 && month == 12) || (day <= 14 && month == 1))	// December 17th until January 14th is Christmas Season
		{
			print("Christmas");
			whatTheme = theme.CHRISTMAS;
			// Both labels are recoloured with alpha 0. States 0 and 1 then fade them in from that
			// colour.
			texts[3].color = new Color (1.000f, 0.600f, 0.000f, 0);
			texts[4].color = new Color (0.000f, 1.000f, 0.000f, 0);
			spiritParticle.startColor = new Color (0.357f, 0.890f, 0.149f, 1);
			spiritBall.GetComponent<SpiritScript>().SetSpiritAnim("SpiritImlekAnim");
		}
		else if (day == 13)	// 13th of the month
        {
            if (DateTime.Now.DayOfWeek == DayOfWeek.Friday)
            {
                print("Friday the 13th");
			    whatTheme = theme.FRIDAYTHE13TH;
			    ray[UnityEngine.Random.Range(0, ray.Length)].SetActive(true);
            }
            else
            {
                print("The 13th");
			    whatTheme = theme.THE13TH;
            }
        }
        else if (DateTime.Now.DayOfWeek == DayOfWeek.Friday)
        {
            print("Friday");
			whatTheme = theme.FRIDAY;
        }

        // The Imlek theme loads its own looping track, and changeTape -1 stops Update from later
        // replacing it with bgmClip.
        if (whatTheme == theme.IMLEK)
        {
            Camera.main.GetComponent<AudioSource>().clip = (AudioClip)Resources.Load("BGMImlek", typeof(AudioClip));
            Camera.main.GetComponent<AudioSource>().loop = true;
            changeTape = -1;
        }
        else
            changeTape = 0;
        // Decorations for themes that are not active are destroyed before panoramaScript.Init
        // receives the hour, the weekday and the theme number.
        if (whatTheme != theme.HALLOWEEN)
            Destroy(panoramaScript.panoramaHalloween);
        if (whatTheme != theme.CHRISTMAS)
            Destroy(panoramaScript.panoramaChristmas);
        panoramaScript.Init(DateTime.Now.Hour, (int)DateTime.Now.DayOfWeek, (int)whatTheme);
        isSetPanoramaLow = false;
        plusMinus = new GameObject[10];
        plusMinusScript = new PlusMinusScript[10];
        // Pooled icons are created once under plusMinusParent. The later Use* methods reuse them
        // and never instantiate more.
        for (int i = 0; i < 10; i++)
        {
            plusMinus[i] = (GameObject)Instantiate(plusMinusPrefab, Vector3.zero, Quaternion.identity);
            plusMinus[i].transform.parent = plusMinusParent.transform;
            plusMinusScript[i] = plusMinus[i].GetComponent<PlusMinusScript>();
        }
    }

    public void SetScore(int newScore)
    {
        score = newScore;
        texts[0].text = score.ToString();
    }

    /// <summary>
    /// Returns 0 when nothing changed, 1 when only the all-time best rose, and 2 when today's best
    /// rose, which overrides 1. Example: best 20, today 5, new 10 gives 2, and new 25 also gives 2.
    /// Both labels are rewritten on every call.
    /// </summary>
    public int SetBestScore(int newScore)
    {
        int isChanged = 0;
        if (scoreBest < newScore)
        {
            scoreBest = newScore;
            EncryptedPlayerPrefs.SetInt("scoreBest", scoreBest);
            // A new best also asks for the remote score, so GetFBScoreReturn can push the new
            // value.
            gameObject.SendMessage("GetFBScore", "");
            isChanged = 1;
        }
        texts[1].text = EnglishText[0] + scoreBest.ToString();
        if (scoreToday < newScore)
        {
            scoreToday = newScore;
            EncryptedPlayerPrefs.SetInt("scoreToday", scoreToday);
            isChanged = 2;
        }
        texts[2].text = EnglishText[1] + scoreToday.ToString();
        return isChanged;
    }

    /// <summary>
    /// Resets the ball for the hover phase: invisible (alpha 0), physics off, placed at (-1.8, 1),
    /// facing positive x, and moving upward. gameState 0 then fades it in.
    /// </summary>
    public void SetStart()
    {
        gameState = 0;
        spiritRenderer.GetComponent<Renderer>().material.color = new Color(spiritRenderer.GetComponent<Renderer>().material.color.r, spiritRenderer.GetComponent<Renderer>().material.color.g, spiritRenderer.GetComponent<Renderer>().material.color.b, 0);
        spiritRenderer.rotation = Quaternion.identity;
        spiritBall.isKinematic = true;
        spiritBall.transform.position = new Vector3(-1.8f, 1f, 20);
        spiritBall.transform.localScale = new Vector3(1, spiritBall.transform.localScale.y, spiritBall.transform.localScale.z);
        // The trail only exists on the low panorama. Moving it in two steps keeps its own z while
        // copying the ball's x and y.
        if (panoramaLow && panoramaLow.activeInHierarchy)
        {
            Vector3 trailPosition = spiritTrail.transform.position;
            trailPosition.x = spiritBall.transform.position.x;
            spiritTrail.transform.position = trailPosition;
            trailPosition = spiritTrail.transform.position;
            trailPosition.y = spiritBall.transform.position.y;
            spiritTrail.transform.position = trailPosition;
        }
        spiritWay = 1;
        // playAcc is still 0 on the SetStart calls before the first game begins, so HalloweenTime
        // starts only in that window.
        if (playAcc == 0)
            StartCoroutine(pocongScript.HalloweenTime(whatTheme == theme.HALLOWEEN));
    }

    public void SetPokktCached(bool isSet)
    {
        isPokktCached = isSet;
    }

    /// <summary>
    /// Raises the floor, then draws a speed in [floor, floor + 2.1). Example: a floor of 5 becomes
    /// 5.1, so the speed lies between 5.1 and 7.2. When power-up 1 has set the floor to 0, the
    /// clamp lifts it to 2.
    /// </summary>
    public void SetBallSpeed()
    {
        ballSpeedFloor = Mathf.Clamp(ballSpeedFloor + 0.1f, 2, 6);
        ballSpeed = UnityEngine.Random.Range(ballSpeedFloor, ballSpeedFloor + 2.1f);
        // A falling ball gets a new downward speed of 4 to 8. A rising ball gets an upward speed
        // from 4 to twice its gap below y 4.5. Example: at y 1 the bound is 7.
        if (spiritBall.velocity.y < 0)
        {
            spiritBall.velocity = new Vector2(spiritBall.velocity.x, UnityEngine.Random.Range(-8f, -4f));
        }
        else
        {
            spiritBall.velocity = new Vector2(spiritBall.velocity.x, UnityEngine.Random.Range(4, (4.5f - spiritBall.transform.position.y) * 2));
        }
        // Pocink is told to jump only when it is ahead of the ball by less than 4.6 units.
        if (pocinkScript && pocinkScript.gameObject.activeInHierarchy && ballSpeed > 0)
        {
            float distance = pocinkScript.transform.position.x - spiritBall.transform.position.x;
            if (distance > 0 && distance < 4.6f)
            {
                float VAdj = 0;
                // The jump value is the distance over 9.2 minus a share of the vertical speed. The
                // share is larger when the ball is closer, because 92 is used here and 69 in the
                // farther case. For example, distance = 3 with vy = 6 gives 3/9.2 - 6/69 ≈ 0.239.
                if (distance > 2.3f)
                {
                    VAdj = spiritBall.velocity.y / 69;
                    StartCoroutine(pocinkScript.StartJump(distance / 9.2f - VAdj, isSound));
                }
                else
                {
                    VAdj = spiritBall.velocity.y / 92;
                    StartCoroutine(pocinkScript.StartJump(distance / 9.2f - VAdj, isSound));
                }
            }
        }
    }

    /// <summary>
    /// Turns a delay in seconds into an absolute level time that LateUpdate compares against.
    /// </summary>
    public void SetMiscSound(float timer, int type)
    {
        miscSoundTimer = Time.timeSinceLevelLoad + timer;
        miscSoundType = type;
    }

    public void LateUpdate()
    {
        // While the ball is at least half visible, the shadow tracks its x and grows as it drops.
        // Example: at y 1, the scale is 0.1 + clamp(3.4/13, 0, 0.3) ≈ 0.362 and the alpha is 0.25
        // + 0.362 × 0.375 ≈ 0.386. Otherwise the shadow's alpha copies the ball's.
        if (spiritRenderer.GetComponent<Renderer>().material.color.a >= 0.5f)
        {
            spiritShadow.position = new Vector3(spiritBall.transform.position.x, spiritShadow.position.y, spiritShadow.position.z);
            spiritShadow.localScale = new Vector3(0.1f + Mathf.Clamp((4.4f - spiritBall.transform.position.y) / 13, 0, 0.3f), spiritShadow.localScale.y, spiritShadow.localScale.z);
            spiritShadow.localScale = new Vector3(spiritShadow.localScale.x, spiritShadow.localScale.x, spiritShadow.localScale.z);
            float alpha = 0.25f + spiritShadow.localScale.x * 0.375f;
            spiritShadow.GetComponent<Renderer>().material.color = new Color(spiritShadow.GetComponent<Renderer>().material.color.r, spiritShadow.GetComponent<Renderer>().material.color.g, spiritShadow.GetComponent<Renderer>().material.color.b, alpha);
        }
        else
            spiritShadow.GetComponent<Renderer>().material.color = new Color(spiritShadow.GetComponent<Renderer>().material.color.r, spiritShadow.GetComponent<Renderer>().material.color.g, spiritShadow.GetComponent<Renderer>().material.color.b, spiritRenderer.GetComponent<Renderer>().material.color.a);
        // Ambient sound scheduler. Type 0 picks the next sequence: types 2 or 3 on the 13th and
        // Friday themes, and 0, 2 or 3 on the others, because a roll of 1 becomes 0. It also sets
        // a 60 to 119 second budget.
        if (miscSoundTimer >= 0 && Time.timeSinceLevelLoad - miscSoundTimer > 0)
        {
            int type = 0;
            float timer = 0;
            if (miscSoundType == 0)
            {
                if (whatTheme == theme.FRIDAYTHE13TH || whatTheme == theme.THE13TH || whatTheme == theme.FRIDAY)
                    type = UnityEngine.Random.Range(2, 4);
                else
                {
                    type = UnityEngine.Random.Range(0, 4);
                    if (type == 1)
                        type = 0;
                }
                miscSoundTween = UnityEngine.Random.Range(60, 120);
                // After the first pick, which follows Start's one-second delay, the chosen
                // sequence waits the whole budget. When a finished sequence has reset the timer to
                // 0, the next pick is scheduled at once.
                SetMiscSound(miscSoundTimer == 0 ? 0 : miscSoundTween, type);
            }
            else if (miscSoundType == 2)
            {
                if (isSound == 1)
                {
                    texts[0].GetComponent<AudioSource>().clip = miscAudio[2];
                    texts[0].GetComponent<AudioSource>().Play();
                }
                // Type 2 repeats one clip. The interval shortens as the score grows: score 1 gives
                // 7 s, so a 60 s budget allows 9 plays before it runs out. Score 100 gives 5.02 s.
                timer = 5 + 2 / Mathf.Clamp((float)score, 1, 100);
                miscSoundTween -= timer;
                if (miscSoundTween < 0)
                {
                    miscSoundTimer = 0;
                    miscSoundType = 0;
                }
                else
                    SetMiscSound(timer, 2);
            }
            else if (miscSoundType == 3)
            {
                if (isSound == 1)
                {
                    texts[0].GetComponent<AudioSource>().clip = miscAudio[3];
                    texts[0].GetComponent<AudioSource>().Play();
                }
                // Types 3 and 4 alternate two clips at 0.1 + 1/score and 0.1 + 2/score seconds.
                // The budget is checked only after type 4, so a sequence always ends on a type 4
                // play.
                timer = 0.1f + 1 / Mathf.Clamp((float)score, 1, 100);
                miscSoundTween -= timer;
                SetMiscSound(timer, 4);
            }
            else if (miscSoundType == 4)
            {
                if (isSound == 1)
                {
                    texts[0].GetComponent<AudioSource>().clip = miscAudio[4];
                    texts[0].GetComponent<AudioSource>().Play();
                }
                timer = 0.1f + 2 / Mathf.Clamp((float)score, 1, 100);
                miscSoundTween -= timer;
                if (miscSoundTween < 0)
                {
                    miscSoundTimer = 0;
                    miscSoundType = 0;
                }
                else
                    SetMiscSound(timer, 3);
            }
        }
    }

    public void Update()
    {
        // Intro: the curtain fades at 0.2 per second, so from alpha 1 it takes 5 seconds. Two
        // other visuals copy its alpha. When it reaches 0, the hover phase and the shop are set
        // up.
        if (gameState == -1)
        {
            tirai.material.color = new Color(tirai.material.color.r, tirai.material.color.g, tirai.material.color.b, (tirai.material.color.a - Time.deltaTime * 0.2f));
            sperm.color = new Color(sperm.color.r, sperm.color.g, sperm.color.b, tirai.material.color.a);
            texts[10].color = new Color(texts[10].color.r, texts[10].color.g, texts[10].color.b, tirai.material.color.a);
            if (tirai.material.color.a <= 0)
            {
                SetStart();
                buyCurrencyScript.SetBuyCurrency();
                tirai.gameObject.SetActive(false);
            }
        }
        else
        {
            // CheckInput is started anew every frame. It runs straight through unless a jump waits
            // 0.1 s for copink, so several copies can be suspended at once.
            StartCoroutine(CheckInput());
            // Music restarts whenever it has stopped and sound is on. The first stop swaps in
            // bgmClip as a looping track, then changeTape blocks further swaps.
            if (isSound == 1 && !Camera.main.GetComponent<AudioSource>().isPlaying)
            {
                print("Change Tape: " + changeTape);
                if (changeTape >= 0)
                {
                    Camera.main.GetComponent<AudioSource>().clip = bgmClip;
                    Camera.main.GetComponent<AudioSource>().loop = true;
                    changeTape = -1;
                }
                Camera.main.GetComponent<AudioSource>().Play();
            }
            if (Camera.main.GetComponent<AudioSource>().volume < 1)
                Camera.main.GetComponent<AudioSource>().volume += Time.deltaTime * 0.4f;
            // A flash or curtain raised during play fades in 1 s. A stopped time scale (the rate
            // prompt) keeps it up.
            if (tirai.gameObject.activeInHierarchy)
                if (tirai.material.color.a > 0)
                    tirai.material.color = new Color(tirai.material.color.r, tirai.material.color.g, tirai.material.color.b, tirai.material.color.a - Time.deltaTime);
                else
                    tirai.gameObject.SetActive(false);
            // Unity writes the screenshot file some time after the capture call, so its presence
            // is polled each frame. The file is then moved four directory levels up into a
            // Pictures/Copong folder. Success or failure both clear ssFilename, so only one
            // attempt is made.
            if (ssFilename.Length > 0 && File.Exists(Application.persistentDataPath + "/" + ssFilename))
            {
                try
                {
                    if (!Directory.Exists(Application.persistentDataPath + "/../../../../Pictures/"))
                        Directory.CreateDirectory(Application.persistentDataPath + "/../../../../Pictures/");
                    if (!Directory.Exists(Application.persistentDataPath + "/../../../../Pictures/Copong/"))
                        Directory.CreateDirectory(Application.persistentDataPath + "/../../../../Pictures/Copong/");
                    File.Move(Application.persistentDataPath + "/" + ssFilename, Application.persistentDataPath + "/../../../../Pictures/Copong/" + ssFilename);
                    Notif.ShowToast("Saved to Pictures folder");
                    Notif.ScanMedia(Application.persistentDataPath + "/../../../../Pictures/Copong/" + ssFilename);
                }
                catch (Exception)
                {
                    Notif.ShowToast("Error when saving");
                }
                ssFilename = "";
            }
        }
        if (gameState == 0)
        {
            if (texts[3] && texts[3].gameObject.activeInHierarchy)
                if (texts[3].color.a < 1)
                    texts[3].color = new Color(texts[3].color.r, texts[3].color.g, texts[3].color.b, texts[3].color.a + Time.deltaTime);
            // The ball fades in to full alpha at 0.5 per second. The round buttons grow from 0 to
            // 0.9 until alpha 0.2, then ease back to 0.8.
            if (spiritRenderer.GetComponent<Renderer>().material.color.a < 1)
            {
                spiritRenderer.GetComponent<Renderer>().material.color = new Color(spiritRenderer.GetComponent<Renderer>().material.color.r, spiritRenderer.GetComponent<Renderer>().material.color.g, spiritRenderer.GetComponent<Renderer>().material.color.b, spiritRenderer.GetComponent<Renderer>().material.color.a + Time.deltaTime * 0.5f);
                // Example of the button pop: at ball alpha 0.1 the scale is 0.45; at 0.2 it is
                // 0.9; from 0.4 up, the lerp parameter exceeds 1 and clamps to 0.8.
                if (spiritRenderer.GetComponent<Renderer>().material.color.a <= 0.2f)
                    fbButton.transform.localScale = Vector3.Lerp(new Vector3(0.0f, 0.0f, 1), new Vector3(0.9f, 0.9f, 1), spiritRenderer.GetComponent<Renderer>().material.color.a * 5);
                else
                    fbButton.transform.localScale = Vector3.Lerp(new Vector3(0.9f, 0.9f, 1), new Vector3(0.8f, 0.8f, 1), (spiritRenderer.GetComponent<Renderer>().material.color.a - 0.2f) * 5);
                lbButton.transform.localScale = fbButton.transform.localScale;
                ssButton.transform.localScale = fbButton.transform.localScale;
            }
            else
            {
                gameState = 1;
                // texts[3] is destroyed in state 2 once its fade finishes, and Unity then compares
                // it equal to null. So this branch shows the game-over screen after a played game,
                // while the else branch shows the first-launch prompt.
                if (texts[3] == null)
                {
                    texts[6].gameObject.SetActive(true);
                    gameoverButton.gameObject.SetActive(true);
                    if (isPokktCached)
                    {
                        if (lastPokktClicked + 60 < Time.timeSinceLevelLoad)
                            pokktButton.gameObject.SetActive(true);
                    }
                    else
                        pokktButton.gameObject.SetActive(false);
                    // The continue offer appears only when the last game scored points, and its
                    // countdown bar starts full at 1.6.
                    if (score > 0)
                    {
                        barFull.localScale = new Vector3(1.6f, barFull.localScale.y, barFull.localScale.z);
                        continueButton.gameObject.SetActive(true);
                    }
                    if (panoramaLow && panoramaLow.activeInHierarchy)
                        spiritTrail.gameObject.SetActive(true);
                }
                else
                {
                    if (texts[3].gameObject.activeInHierarchy)
                        if (texts[3].color.a < 1)
                            texts[3].color = new Color(texts[3].color.r, texts[3].color.g, texts[3].color.b, 1);
                    texts[4].gameObject.SetActive(true);
                }
            }
            // The ball hovers between y 1 and y 2 at one unit per second, reversing on each bound.
            spiritBall.transform.position = new Vector3(spiritBall.transform.position.x, spiritBall.transform.position.y + spiritWay * Time.deltaTime, spiritBall.transform.position.z);
            if (spiritBall.transform.position.y > 2)
                spiritWay = -Mathf.Abs(spiritWay);
            else if (spiritBall.transform.position.y < 1)
                spiritWay = Mathf.Abs(spiritWay);
            if (texts[5].gameObject.activeInHierarchy)
            {
                // The game-over title drops from y 9 at 10 units per second. On the first frame it
                // passes 3.5 it is snapped to exactly 3.5, after which neither branch runs. So the
                // rate check fires once per drop, for example on the 10th and 20th games while
                // unrated.
                if (texts[5].transform.position.y > 3.5f)
                {
                    texts[5].transform.position = new Vector3(texts[5].transform.position.x, texts[5].transform.position.y - Time.deltaTime * 10, texts[5].transform.position.z);
                }
                else if (texts[5].transform.position.y < 3.5f)
                {
                    texts[5].transform.position = new Vector3(texts[5].transform.position.x, 3.5f, texts[5].transform.position.z);
                    if (PlayerPrefs.GetInt("isRated", 0) == 0 && playAcc % 10 == 0)
                        RateDisplayed(true);
                    else if (PlayerPrefs.GetInt("isRated", 0) != 0)
                        if (texts[8])
                            Destroy(texts[8].gameObject);
                }
                // Grows the score text back to 0.25 after play shrank it.
                texts[0].characterSize = texts[0].characterSize >= 0.25f ? 0.25f : texts[0].characterSize + Time.deltaTime;
            }
        }
        else if (gameState == 1)
        {
            // Both labels fade in while the ball rises and fade out while it falls, because the
            // rate is multiplied by spiritWay.
            if (texts[4] && texts[4].gameObject.activeInHierarchy)
                texts[4].color = new Color(texts[4].color.r, texts[4].color.g, texts[4].color.b, texts[4].color.a + Time.deltaTime * 2 * spiritWay);
            spiritBall.transform.position = new Vector3(spiritBall.transform.position.x, spiritBall.transform.position.y + spiritWay * Time.deltaTime, spiritBall.transform.position.z);
            if (spiritBall.transform.position.y > 2)
                spiritWay = -Mathf.Abs(spiritWay);
            else if (spiritBall.transform.position.y < 1)
                spiritWay = Mathf.Abs(spiritWay);
            if (spiritRenderer.GetComponent<Renderer>().material.color.a < 1)
                spiritRenderer.GetComponent<Renderer>().material.color = new Color(spiritRenderer.GetComponent<Renderer>().material.color.r, spiritRenderer.GetComponent<Renderer>().material.color.g, spiritRenderer.GetComponent<Renderer>().material.color.b, spiritRenderer.GetComponent<Renderer>().material.color.a + Time.deltaTime * 0.5f);
            if (texts[6].gameObject.activeInHierarchy)
                texts[6].color = new Color(texts[6].color.r, texts[6].color.g, texts[6].color.b, texts[6].color.a + Time.deltaTime * 2 * spiritWay);
            if (objectSelected != gameoverButton.gameObject)
            {
                // Unless it is held down, the button grows at 2 per second from the 0 it was set
                // to at game over. Once past 1.05 it is set to exactly 1, which the inequality
                // checks then leave alone. The ad button copies its scale.
                if (gameoverButton.transform.localScale.x < 1.05f)
                {
                    if (gameoverButton.transform.localScale.x != 1)
                    {
                        gameoverButton.transform.localScale = new Vector3(gameoverButton.transform.localScale.x + Time.deltaTime * 2, gameoverButton.transform.localScale.y, gameoverButton.transform.localScale.z);
                        gameoverButton.transform.localScale = new Vector3(gameoverButton.transform.localScale.x, gameoverButton.transform.localScale.x, gameoverButton.transform.localScale.z);
                    }
                }
                else
                {
                    if (gameoverButton.transform.localScale.x != 1)
                    {
                        gameoverButton.transform.localScale = new Vector3(1, gameoverButton.transform.localScale.y, gameoverButton.transform.localScale.z);
                        gameoverButton.transform.localScale = new Vector3(1, 1, gameoverButton.transform.localScale.z);
                    }
                }
                if (pokktButton.activeInHierarchy)
                    pokktButton.transform.localScale = gameoverButton.transform.localScale;
            }
            if (objectSelected != continueButton.gameObject)
            {
                if (continueButton.transform.localScale.x < 1.05f)
                {
                    if (continueButton.transform.localScale.x != 1)
                    {
                        continueButton.transform.localScale = new Vector3(continueButton.transform.localScale.x + Time.deltaTime * 2, continueButton.transform.localScale.y, continueButton.transform.localScale.z);
                        continueButton.transform.localScale = new Vector3(continueButton.transform.localScale.x, continueButton.transform.localScale.x, continueButton.transform.localScale.z);
                    }
                }
                else
                {
                    if (continueButton.transform.localScale.x != 1)
                    {
                        continueButton.transform.localScale = new Vector3(1, continueButton.transform.localScale.y, continueButton.transform.localScale.z);
                        continueButton.transform.localScale = new Vector3(1, 1, continueButton.transform.localScale.z);
                    }
                }
            }
            if (continueButton.gameObject.activeInHierarchy && continueButton.transform.localScale == Vector3.one)
            {
                if (barFull.localScale.x > 0)
                {
                    // The bar drains only while the continue button is at rest and neither the
                    // leaderboard nor the shop is open. The rate falls with score: 0.8 per second
                    // below 10, 0.6 below 20, 0.4 below 30, else 0.35. So the full 1.6 lasts 2 s
                    // at score 5 and about 4.6 s at 30 or more.
                    if (!leaderBoards.activeInHierarchy && !buyCurrencyScript.gameObject.activeInHierarchy)
                        barFull.localScale = new Vector3(barFull.localScale.x - Time.deltaTime * (score < 10 ? 0.8f : (score < 20 ? 0.6f : (score < 30 ? 0.4f : 0.35f))), barFull.localScale.y, barFull.localScale.z);
                }
                else
                    continueButton.gameObject.SetActive(false);
            }
        }
        else if (gameState == 2)
        {
            // Shrinks the score text toward 0.1. A score gain sets it to 0.15, so it pops and then
            // settles.
            texts[0].characterSize = texts[0].characterSize <= 0.1f ? 0.1f : texts[0].characterSize - Time.deltaTime;
            // First game only: the tutorial labels fade out together. texts[3] is then destroyed,
            // which marks the first game as played for the state 0 check.
            if (texts[3] && texts[3].gameObject.activeInHierarchy)
                if (texts[3].color.a > 0)
                {
                    texts[3].color = new Color(texts[3].color.r, texts[3].color.g, texts[3].color.b, texts[3].color.a - Time.deltaTime);
                    texts[4].color = new Color(texts[4].color.r, texts[4].color.g, texts[4].color.b, texts[3].color.a);
                }
                else
                {
                    texts[3].gameObject.SetActive(false);
                    Destroy(texts[3].gameObject);
                }
            if (texts[5].gameObject.activeInHierarchy)
                if (texts[5].color.a > 0)
                {
                    texts[5].color = new Color(texts[5].color.r, texts[5].color.g, texts[5].color.b, texts[5].color.a - Time.deltaTime);
                    texts[6].color = new Color(texts[6].color.r, texts[6].color.g, texts[6].color.b, texts[5].color.a);
                    powerupSpriteRenderer[0].color = new Color(powerupSpriteRenderer[0].color.r, powerupSpriteRenderer[0].color.g, powerupSpriteRenderer[0].color.b, texts[5].color.a);
                    powerupSpriteRenderer[1].color = new Color(powerupSpriteRenderer[1].color.r, powerupSpriteRenderer[1].color.g, powerupSpriteRenderer[1].color.b, texts[5].color.a);
                    powerupSpriteRenderer[2].color = new Color(powerupSpriteRenderer[2].color.r, powerupSpriteRenderer[2].color.g, powerupSpriteRenderer[2].color.b, texts[5].color.a);
                }
                else
                {
                    texts[5].gameObject.SetActive(false);
                    texts[6].gameObject.SetActive(false);
                }
            // The frame time is capped at 0.1 s, so a long frame moves the ball at most one tenth
            // of its speed.
            spiritBall.transform.Translate(ballSpeed * Mathf.Clamp(Time.deltaTime, 0, 0.1f), 0, 0);
            if (spiritRenderer.GetComponent<Renderer>().material.color.a < 1)
            {
                spiritRenderer.GetComponent<Renderer>().material.color = new Color(spiritRenderer.GetComponent<Renderer>().material.color.r, spiritRenderer.GetComponent<Renderer>().material.color.g, spiritRenderer.GetComponent<Renderer>().material.color.b, spiritRenderer.GetComponent<Renderer>().material.color.a + Time.deltaTime * 0.5f);
            }
            if (panoramaLow && panoramaLow.activeInHierarchy)
            {
                Vector3 trailPosition = spiritTrail.transform.position;
                trailPosition.x = spiritBall.transform.position.x;
                spiritTrail.transform.position = trailPosition;
                trailPosition = spiritTrail.transform.position;
                trailPosition.y = spiritBall.transform.position.y;
                spiritTrail.transform.position = trailPosition;
            }
            Vector3 spiritAngles = spiritRenderer.eulerAngles;
            // Tilts the sprite with vertical speed: 90 degrees level, plus 10 degrees per unit of
            // upward speed.
            spiritAngles.z = 90 + (spiritBall.velocity.y * 10);
            spiritRenderer.eulerAngles = spiritAngles;
            // Game over. The end clip is drawn from 0 to 8 below score 30 and from 9 to 10 at 30
            // or more. The tree shake plays only in that higher case and only with sound on.
            if (spiritBall.transform.position.x < -5)
            {
                gameState = 3;
                StartCoroutine(pocongScript.PocongSad());
                if (isVibrate == 1)
                    Handheld.Vibrate();
                if (isSound == 1)
                {
                    GetComponent<AudioSource>().clip = endAudio[score < 30 ? UnityEngine.Random.Range(0, 9) : UnityEngine.Random.Range(9, 11)];
                    GetComponent<AudioSource>().Play();
                    if (score >= 30)
                        StartCoroutine(TreeAnim());
                }
                if (panoramaLow && panoramaLow.activeInHierarchy)
                    spiritTrail.gameObject.SetActive(false);
                SetBestScore(score);
                // The title is reset to the top with full alpha, so the drop in state 0 replays.
                // The power-ups are cleared and their icons switched to the off sprites.
                texts[5].text = EnglishWording[0];
                texts[5].color = new Color(texts[5].color.r, texts[5].color.g, texts[5].color.b, 1);
                powerupSpriteRenderer[0].color = new Color(powerupSpriteRenderer[0].color.r, powerupSpriteRenderer[0].color.g, powerupSpriteRenderer[0].color.b, texts[5].color.a);
                powerupSpriteRenderer[1].color = new Color(powerupSpriteRenderer[1].color.r, powerupSpriteRenderer[1].color.g, powerupSpriteRenderer[1].color.b, texts[5].color.a);
                powerupSpriteRenderer[2].color = new Color(powerupSpriteRenderer[2].color.r, powerupSpriteRenderer[2].color.g, powerupSpriteRenderer[2].color.b, texts[5].color.a);
                isPowerUp1 = false;
                isPowerUp2 = false;
                isPowerUp3 = false;
                powerupSpriteRenderer[0].sprite = isPowerUp1 ? powerupSprite[0] : powerupSprite[1];
                powerupSpriteRenderer[1].sprite = isPowerUp2 ? powerupSprite[2] : powerupSprite[3];
                powerupSpriteRenderer[2].sprite = isPowerUp3 ? powerupSprite[4] : powerupSprite[5];
                texts[5].transform.position = new Vector3(texts[5].transform.position.x, 9, texts[5].transform.position.z);
                texts[5].gameObject.SetActive(true);
                fbButton.transform.localScale = new Vector3(0, 0, 1);
                lbButton.transform.localScale = fbButton.transform.localScale;
                ssButton.transform.localScale = fbButton.transform.localScale;
                gameoverButton.transform.localScale = fbButton.transform.localScale;
                continueButton.transform.localScale = fbButton.transform.localScale;
                pokktButton.transform.localScale = gameoverButton.transform.localScale;
                fbButton.SetActive(true);
                lbButton.SetActive(true);
                ssButton.SetActive(true);
                // SetStart sets gameState back to 0, so state 3 lasts only within this block.
                SetStart();
                scoreAcc = Mathf.Clamp(scoreAcc - (whatTheme == theme.FRIDAY ? 1 : 3), 0, 500);
                // A low-panorama request made during play is carried out here, between games.
                if (isSetPanoramaLow)
                    StartCoroutine(SetPanoramaLow("1"));
            }
        }
    }

    public IEnumerator CheckInput()
    {
        int i = 0;
        // Escape closes the top layer first, in this order: the rate prompt (time scale 0), the
        // leaderboard, the shop, then the menu toggle. The menu pauses with a tiny nonzero time
        // scale so it is not mistaken for the rate prompt.
        if (Input.GetKeyDown(KeyCode.Escape))
            if (Time.timeScale == 0)
                RateDisplayed(false);
            else if (leaderBoards.activeInHierarchy)
                leaderBoards.SetActive(false);
            else if (buyCurrencyScript.gameObject.activeInHierarchy)
                buyCurrencyScript.gameObject.SetActive(false);
            else if (!menuScript.gameObject.activeInHierarchy)
            {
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
            // While the menu is open, only its two buttons react. A button shows its pressed
            // sprite (index 1 or 3) on press and acts only if the release hits the same button:
            // button 0 returns to SelectScene, button 1 resumes.
            if (Input.GetMouseButtonDown(0))
            {
                tempVector3 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                tempVector2 = new Vector2(tempVector3.x, tempVector3.y);
                objectSelected = Physics2D.OverlapPoint(tempVector2) ? Physics2D.OverlapPoint(tempVector2).gameObject : null;
                if (objectSelected)
                {
                    objectDown = objectSelected;
                    if (objectSelected == menuScript.buttons[0].gameObject || objectSelected == menuScript.buttons[1].gameObject)
                    {
                        int tempInt = objectSelected == menuScript.buttons[0].gameObject ? 0 : 1;
                        menuScript.buttons[tempInt].sprite = menuScript.sprites[tempInt * 2 + 1];
                    }
                }
            }
            if (Input.GetMouseButtonUp(0))
            {
                tempVector3 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                tempVector2 = new Vector2(tempVector3.x, tempVector3.y);
                objectSelected = Physics2D.OverlapPoint(tempVector2) ? Physics2D.OverlapPoint(tempVector2).gameObject : null;
                if (objectSelected && objectDown == objectSelected)
                    if (objectSelected == menuScript.buttons[0].gameObject)
                    {
                        Time.timeScale = 1;
                        PlayerPrefs.SetInt("isBackFromGame", 1);
                        Application.LoadLevel("SelectScene");
                    }
                    else if (objectSelected == menuScript.buttons[1].gameObject)
                    {
                        Time.timeScale = 1;
                        menuScript.gameObject.SetActive(false);
                    }
                menuScript.buttons[0].sprite = menuScript.sprites[0];
                menuScript.buttons[1].sprite = menuScript.sprites[2];
                objectSelected = null;
            }
        }
        else
        {
            if (Input.GetMouseButtonDown(0))
            {
                tempVector3 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                tempVector2 = new Vector2(tempVector3.x, tempVector3.y);
                objectSelected = Physics2D.OverlapPoint(tempVector2) ? Physics2D.OverlapPoint(tempVector2).gameObject : null;
                if (objectSelected)
                {
                    objectDown = objectSelected;
                    // Press feedback: the small round buttons and power-ups shrink to 0.9, the
                    // wide ones grow to 1.1. A shop item grows slightly and moves to z -2 so it
                    // draws in front.
                    if (objectSelected == fbButton || objectSelected == lbButton || objectSelected == ssButton || objectSelected == vbButton || objectSelected == sdButton || objectSelected == rateButton || objectSelected == laterButton)
                        objectSelected.transform.localScale = new Vector3(0.9f, 0.9f, 1);
                    else if (objectSelected == gameoverButton.gameObject || objectSelected == continueButton.gameObject || objectSelected == pokktButton.gameObject)
                        objectSelected.transform.localScale = new Vector3(1.1f, 1.1f, 1);
                    else if (objectSelected == powerupSpriteRenderer[0].gameObject || objectSelected == powerupSpriteRenderer[1].gameObject || objectSelected == powerupSpriteRenderer[2].gameObject)
                        objectSelected.transform.localScale = new Vector3(0.9f, 0.9f, 1);
                    else
                        for (i = 0; i < 8; i++)
                            if (objectSelected == buyCurrencyScript.spirits[i])
                            {
                                objectSelected.transform.localScale = new Vector3(0.21f, 0.1615385f, 1);
                                buyCurrencyScript.spirits[i].transform.localPosition = new Vector3(buyCurrencyScript.spirits[i].transform.localPosition.x, buyCurrencyScript.spirits[i].transform.localPosition.y, -2);
                            }
                }
                // Taps on a background close it, and the currency icon opens the shop. Any tap not
                // on a small button may start or jump, depending on the state.
                if (objectSelected == leaderBoards)
                    leaderBoards.SetActive(false);
                else if (objectSelected == buyCurrencyScript.gameObject)
                    buyCurrencyScript.ShowShop(false);
                else if (objectSelected == spiritCurrencyScript.spirit)
                {
                    if (!buyCurrencyScript.gameObject.activeInHierarchy)
                        buyCurrencyScript.ShowShop(true);
                }
                else if (objectSelected != fbButton && objectSelected != lbButton && objectSelected != ssButton && objectSelected != vbButton && objectSelected != sdButton && objectSelected != rateButton && objectSelected != laterButton)
                {
                    if (gameState == 1)
                    {
                        // A tap starts a game only when no game-over, continue or shop panel is
                        // showing, which happens on the first game of the session.
                        if (!gameoverButton.gameObject.activeInHierarchy && !continueButton.gameObject.activeInHierarchy && !buyCurrencyScript.gameObject.activeInHierarchy)
                            StartTheGame(0);
                    }
                    else if (gameState == 2)
                        if ((pocong.localScale.x == 1 && pocong.position.y <= 0.5001f) || (pocong.localScale.x == 1.2f && pocong.position.y <= 0.614f))
                        {
                            pocongScript.StartJump();
                            if (isSound == 1)
                            {
                                pocong.GetComponent<AudioSource>().clip = pocongAudio[UnityEngine.Random.Range(0, pocongAudio.Length)];
                                pocong.GetComponent<AudioSource>().Play();
                            }
                            if (copinkScript && copinkScript.gameObject.activeInHierarchy)
                            {
                                // The 0.1 s wait staggers copink's jump behind pocong's. It is
                                // also why this method is a coroutine.
                                yield return new WaitForSeconds(0.1f);
                                copinkScript.StartJump();
                                if (isSound == 1)
                                {
                                    copinkScript.GetComponent<AudioSource>().clip = pocongAudio[UnityEngine.Random.Range(0, pocongAudio.Length)];
                                    copinkScript.GetComponent<AudioSource>().Play();
                                }
                            }
                        }
                }
            }
            if (Input.GetMouseButtonUp(0))
            {
                tempVector3 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                tempVector2 = new Vector2(tempVector3.x, tempVector3.y);
                objectSelected = Physics2D.OverlapPoint(tempVector2) ? Physics2D.OverlapPoint(tempVector2).gameObject : null;
                // Actions fire on release, and only when the release lands on the same collider
                // that was pressed.
                if (objectSelected && objectDown == objectSelected)
                    if (objectSelected == fbButton)
                        FBPressed();
                    else if (objectSelected == lbButton)
                        LBPressed();
                    else if (objectSelected == ssButton)
                        StartCoroutine(SSPressed());
                    else if (objectSelected == vbButton)
                        VBPressed();
                    else if (objectSelected == sdButton)
                        SDPressed();
                    else if (objectSelected == rateButton)
                        RatePressed();
                    else if (objectSelected == laterButton)
                        RateDisplayed(false);
                    else if (objectSelected == gameoverButton.gameObject)
                        StartTheGame(0);
                    else if (objectSelected == continueButton.gameObject)
                        // Toggled power-ups are charged with the continue, so they count here too.
                        if (EncryptedPlayerPrefs.GetInt("spiritCurrency", -1) >= continueCost + (isPowerUp1 ? 1 : 0) + (isPowerUp2 ? 1 : 0) + (isPowerUp3 ? 1 : 0))
                        {
                            StartTheGame(score);
                            UseMinus(objectSelected.transform.position, objectSelected.transform.position + new Vector3(0, 3, 0));
                        }
                        else
                            NotEnoughSpirit();
                    else if (objectSelected == pokktButton.gameObject)
                    {
                        lastPokktClicked = Time.timeSinceLevelLoad;
                        gameObject.SendMessage("StartPlaying", 0);
                    }
                    else if (objectSelected == powerupSpriteRenderer[0].gameObject && spiritCurrencyScript.currency[0].characterSize == 0.1f)
                        if (spiritCurrencyScript.GetCurrency() >= 1 || isPowerUp1)
                        {
                            isPowerUp1 = !isPowerUp1;
                            powerupSpriteRenderer[0].sprite = isPowerUp1 ? powerupSprite[0] : powerupSprite[1];
                            // Only the displayed balance moves here, by -1 or +1, with a minus or
                            // plus icon to match. The stored balance is charged later in
                            // StartTheGame.
                            StartCoroutine(spiritCurrencyScript.SetContinue(spiritCurrencyScript.GetCurrency() - (isPowerUp1 ? 1 : -1)));
                            UsePlusMinus(!isPowerUp1, objectSelected.transform.position, objectSelected.transform.position + new Vector3(0, 3, 0), 0);
                        }
                        else
                            NotEnoughSpirit();
                    else if (objectSelected == powerupSpriteRenderer[1].gameObject && spiritCurrencyScript.currency[0].characterSize == 0.1f)
                        if (spiritCurrencyScript.GetCurrency() >= 1 || isPowerUp2)
                        {
                            isPowerUp2 = !isPowerUp2;
                            powerupSpriteRenderer[1].sprite = isPowerUp2 ? powerupSprite[2] : powerupSprite[3];
                            StartCoroutine(spiritCurrencyScript.SetContinue(spiritCurrencyScript.GetCurrency() - (isPowerUp2 ? 1 : -1)));
                            UsePlusMinus(!isPowerUp2, objectSelected.transform.position, objectSelected.transform.position + new Vector3(0, 3, 0), 0);
                        }
                        else
                            NotEnoughSpirit();
                    else if (objectSelected == powerupSpriteRenderer[2].gameObject && spiritCurrencyScript.currency[0].characterSize == 0.1f)
                        if (spiritCurrencyScript.GetCurrency() >= 1 || isPowerUp3)
                        {
                            isPowerUp3 = !isPowerUp3;
                            powerupSpriteRenderer[2].sprite = isPowerUp3 ? powerupSprite[4] : powerupSprite[5];
                            StartCoroutine(spiritCurrencyScript.SetContinue(spiritCurrencyScript.GetCurrency() - (isPowerUp3 ? 1 : -1)));
                            UsePlusMinus(!isPowerUp3, objectSelected.transform.position, objectSelected.transform.position + new Vector3(0, 3, 0), 0);
                        }
                        else
                            NotEnoughSpirit();
                    else
                    {
                        for (i = 0; i < 8; i++)
                            if (objectSelected == buyCurrencyScript.spirits[i])
                                gameObject.SendMessage("BuySpirit", buyCurrencyScript.spiritsItemId[i]);
                    }
                // Every release resets all button scales and shop item depths, whatever was hit.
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
                for (i = 0; i < 8; i++)
                {
                    buyCurrencyScript.spirits[i].transform.localScale = new Vector3(0.2f, 0.1538462f, 1);
                    buyCurrencyScript.spirits[i].transform.localPosition = new Vector3(buyCurrencyScript.spirits[i].transform.localPosition.x, buyCurrencyScript.spirits[i].transform.localPosition.y, -1);
                }
                objectSelected = null;
            }
        }
    }

    /// <summary>
    /// The argument is 0 for a fresh game or the score to carry into a continue. The charge uses
    /// the continueCost from before this call. Example: a first continue with power-up 2 on charges
    /// 2 + 1 and then raises the price to 4.
    /// </summary>
    public void StartTheGame(int gameover)
    {
        gameState = 2;
        playAcc++;
        EnoughSpirit((gameover == 0 ? 0 : continueCost) + (isPowerUp1 ? 1 : 0) + (isPowerUp2 ? 1 : 0) + (isPowerUp3 ? 1 : 0));
        if (gameover == 0)
            continueCost = 2;
        else
            continueCost *= 2;
        continueButton.buttonCost.text = "-" + continueCost.ToString();
        // Power-up 1 starts the speed floor at 0, which SetBallSpeed lifts to 2. Power-up 2 scales
        // pocong to 1.2, which CheckInput's ground test relies on. Power-up 3 is passed to
        // TiangBangun.
        ballSpeedFloor = isPowerUp1 ? 0 : 5;
        pocong.localScale = new Vector3(!isPowerUp2 ? 1f : 1.2f, pocong.localScale.y, pocong.localScale.z);
        pocong.localScale = new Vector3(pocong.localScale.x, pocong.localScale.x, pocong.localScale.z);
        tiangScript.TiangBangun(isPowerUp3, isSetPanoramaLow);
        // Physics must be on before SetBallSpeed, since it reads and sets the body's velocity.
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
        tree.sprite = Sprite.Create(treeTexture[0], new Rect(0, 0, 512, 512), new Vector2(0.5f, 0.5f), 65);
    }

    /// <summary>
    /// Shows off-settings in red and starts or stops the camera music to match isSound.
    /// </summary>
    public void SetButtonColor()
    {
        vbButton.GetComponent<Renderer>().material.color = isVibrate == 1 ? Color.white : Color.red;
        if (isSound == 1)
        {
            sdButton.GetComponent<Renderer>().material.color = Color.white;
            Camera.main.GetComponent<AudioSource>().Play();
        }
        else
        {
            sdButton.GetComponent<Renderer>().material.color = Color.red;
            Camera.main.GetComponent<AudioSource>().Stop();
        }
    }

    public void FBPressed()
    {
        string[] wording = 
        {
            "Look I got " + score + " in COPONG game, the PONG of graveyard! It's not best, but I've seen worse",
            "Getting better here! Got " + score + " in COPONG game, the PONG of graveyard!",
            "WOW! I'm awesome! Got " + score + " in COPONG game, the PONG of graveyard!",
            "Got " + score + " in COPONG game! Now I feel PONGOLICIOUS!",
            "I'm so close to beating this COPONG game, got " + score + ", wait, what? it has no end? OK play on.. I mean, PONG on...!"
        };
        
        if (isVibrate == 1)
            Handheld.Vibrate();
        // The share text is picked by score: below 6 uses 0, 6 to 10 uses 1, 11 to 20 uses 2, 21
        // to 40 uses 3, and 41 or more uses 4. With no stored userId, the text goes to GetFBScore
        // instead of PostFB.
        if (EncryptedPlayerPrefs.GetString("userId", "") == "")
            gameObject.SendMessage("GetFBScore", wording[(score < 6 ? 0 : (score < 11 ? 1 : (score < 21 ? 2 : (score < 41 ? 3 : 4))))]);
        else
            gameObject.SendMessage("PostFB", wording[(score < 6 ? 0 : (score < 11 ? 1 : (score < 21 ? 2 : (score < 41 ? 3 : 4))))]);
    }

    public void LBPressed()
    {
        if (isVibrate == 1)
            Handheld.Vibrate();
        // Without a stored userId, a fixed argument goes to GetFBScore. Otherwise the friend
        // scores and the own score are both requested, and the results arrive in
        // GetFBFriendScoreReturn and GetFBScoreReturn.
        if (EncryptedPlayerPrefs.GetString("userId", "") == "")
            gameObject.SendMessage("GetFBScore", "-5");
        else
        {
            gameObject.SendMessage("GetFBFriendScore", "");
            gameObject.SendMessage("GetFBScore", "");
        }
    }

    /// <summary>
    /// Hides the interface, captures the screen, then restores everything after 0.25 s behind a
    /// white flash that Update fades out at 1 per second.
    /// </summary>
    public IEnumerator SSPressed()
    {
        Vector3 moonScale = default(Vector3);
        // On the Friday theme each of the two extras has a 1-in-2 chance; otherwise each has a
        // 1-in-10 chance. On the 13th themes the moon swap happens whenever the ghost does not
        // appear.
        int photoBomb = UnityEngine.Random.Range(0, whatTheme == theme.FRIDAY ? 2 : 10);
        if (isVibrate == 1)
            Handheld.Vibrate();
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
        if (photoBomb == 0)
        {
            kuntilanakScript[0].Showtime(1, 1, 1);
            if (isSound == 1)
            {
                kuntilanakScript[0].GetComponent<AudioSource>().clip = kuntilanakAudio[0];
                kuntilanakScript[0].GetComponent<AudioSource>().Play();
            }
        }
        else if (photoBomb == 1 || whatTheme == theme.FRIDAYTHE13TH || whatTheme == theme.THE13TH)
        {
            moon.sprite = moonSprite[1];
            // The moon's scale is saved only in this branch, and the restore below uses the same
            // condition, so it never reads the default value.
            moonScale = moon.transform.localScale;
            moon.transform.localScale = new Vector3(2, 2, 1);
            moon.transform.rotation = Quaternion.identity;
        }
        // The file name is a timestamp to the second, which Update later uses to find and move the
        // file.
        ssFilename = DateTime.Now.ToString("yyMMddhhmmss") + ".png";
        Application.CaptureScreenshot(ssFilename);
        if (isSound == 1)
        {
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
        // Restores the ad button under the same 60-second rule as state 0.
        if (isPokktCached)
        {
            if (lastPokktClicked + 60 < Time.timeSinceLevelLoad)
                pokktButton.gameObject.SetActive(true);
        }
        else
            pokktButton.gameObject.SetActive(false);
        texts[5].gameObject.SetActive(true);
        texts[6].gameObject.SetActive(true);
        // Only a continue offer whose bar has not run out comes back.
        if (score > 0 && barFull.localScale.x > 0)
        {
            barFull.localScale = new Vector3(1.6f, barFull.localScale.y, barFull.localScale.z);
            continueButton.gameObject.SetActive(true);
        }
        if (photoBomb == 0)
            kuntilanakScript[0].Init();
        else if (photoBomb == 1 || whatTheme == theme.FRIDAYTHE13TH || whatTheme == theme.THE13TH)
        {
            moon.sprite = moonSprite[0];
            moon.transform.localScale = moonScale;
        }
    }

    public void VBPressed()
    {
        // Toggles and saves vibration. The buzz confirms only the on state.
        isVibrate = (isVibrate == 0 ? 1 : 0);
        PlayerPrefs.SetInt("isVibrate", isVibrate);
        if (isVibrate == 1)
            Handheld.Vibrate();
        SetButtonColor();
    }

    public void SDPressed()
    {
        // Toggles and saves sound. SetButtonColor then stops or restarts the music at once.
        isSound = (isSound == 0 ? 1 : 0);
        PlayerPrefs.SetInt("isSound", isSound);
        if (isVibrate == 1)
            Handheld.Vibrate();
        SetButtonColor();
    }

    public void RatePressed()
    {
        if (isVibrate == 1)
            Handheld.Vibrate();
        // Opens the store page and records the rating, so state 0 destroys the prompt text instead
        // of showing it again.
        Application.OpenURL("market://details?id=net.obnono.copong");
        PlayerPrefs.SetInt("isRated", 1);
        RateDisplayed(false);
    }

    public void RateDisplayed(bool isShow)
    {
        if (isShow)
        {
            string[] EnglishRateWording = { "You better RATE us now or\nyou'll dream playing PONG!", "Keep Copong happy,\nplease RATE us", "You seems to like\nCOPONG game,\nplease RATE us please :D", "Don't wake up in\ngraveyard playing PONG,\njust RATE us now!" };
            string[] IndonesianRateWording = { "Kamu sebaiknya memberikan\nCopong RATE atau\nkamu akan mimpikan Pocong!", "Buat si Copong senang,\nberikan RATE kamu", "Kamu sepertinya suka\ngame COPONG,\ntolong, berikan RATE :D", "Jangan sampai mimpi\ndi kuburan sama si Copong,\nberikan RATE sekarang!" };
            string[] rateWording = Application.systemLanguage != SystemLanguage.Indonesian ? EnglishRateWording : IndonesianRateWording;
            // A time scale of 0 freezes every deltaTime-based fade, keeping the dark curtain up
            // while the prompt shows. Hiding the prompt restores time scale 1, and Update then
            // fades the curtain out.
            Time.timeScale = 0;
            tirai.material.color = new Color(0.05f, 0.05f, 0.05f, 0.95f);
            tirai.gameObject.SetActive(true);
            texts[8].text = rateWording[UnityEngine.Random.Range(0, 4)];
            texts[8].gameObject.SetActive(true);
            rateButton.SetActive(true);
            laterButton.SetActive(true);
        }
        else
        {
            texts[8].gameObject.SetActive(false);
            rateButton.SetActive(false);
            laterButton.SetActive(false);
            Time.timeScale = 1;
        }
    }

    public IEnumerator KuntilanakAnim()
    {
        // Needs score 25 on the Friday theme, otherwise 50. The odds follow the last digit of
        // score - 1. Score 50 gives Range(0, 1), which always appears; score 51 gives Range(0,
        // 10), a 1-in-10 chance.
        if ((whatTheme == theme.FRIDAY && score >= 25) || (whatTheme != theme.FRIDAY && score >= 50))
            if (kuntilanakScript[1].isReady && UnityEngine.Random.Range(0, 10 - ((score - 1) % 10)) == 0)
            {
                // isReady is cleared at the start, so another hit cannot start a second showing of
                // this ghost while this one is running.
                kuntilanakScript[1].isReady = false;
                if (isSound == 1)
                {
                    kuntilanakScript[1].GetComponent<AudioSource>().clip = kuntilanakAudio[1];
                    kuntilanakScript[1].GetComponent<AudioSource>().Play();
                }
                // Fades in over 10 steps of 0.025 s, holds for 1 s, then fades out over 9 steps of
                // 0.02 s before Init.
                for (int i = 1; i <= 10; i++)
                {
                    kuntilanakScript[1].Showtime(i * 0.1f, i * 0.2f, i * 0.2f);
                    yield return new WaitForSeconds(0.025f);
                }
                kuntilanakScript[1].Showtime(0.9f, 1, 1);
                yield return new WaitForSeconds(1f);
                for (int i = 8; i >= 0; i--)
                {
                    kuntilanakScript[1].Showtime(i * 0.1f, i * 0.2f, i * 0.2f);
                    yield return new WaitForSeconds(0.02f);
                }
                kuntilanakScript[1].Init();
            }
    }

    /// <summary>
    /// Shakes the tree for 40 steps of 0.05 s. It moves up 2 steps, then alternates 4 down and 4
    /// up, which swings it between +0.1 and -0.1. The final 2 up-steps bring it back exactly to its
    /// starting height.
    /// </summary>
    public IEnumerator TreeAnim()
    {
        float sign = 0.05f;
        int times = 2;
        for (int i = 0; i < 40; i++)
        {
            tree.transform.position = new Vector3(tree.transform.position.x, tree.transform.position.y + sign, tree.transform.position.z);
            if (--times == 0)
            {
                sign = -sign;
                times = 4;
            }
            yield return new WaitForSeconds(0.05f);
        }
    }

    /// <summary>
    /// Layer 8 reverses a ball moving with positive speed and plays the hit effects. Layer 10 fixes
    /// the upward speed within 5 to 8, so every bounce off it rises at least 5 units per second.
    /// </summary>
    public IEnumerator OnColl(int layer)
    {
        if (layer == 8)
        {
            if (ballSpeed > 0)
            {
                // Every tenth hit grants a spirit. SetContinue updates the display, and
                // EnoughSpirit(-1) adds it to the stored balance.
                if (++treeAcc % 10 == 0)
                {
                    UsePlus(spiritBall.transform.position + new Vector3(-0.2f, 0, 0), spiritBall.transform.position + new Vector3(-0.2f, 3, 0));
                    StartCoroutine(spiritCurrencyScript.SetContinue(spiritCurrencyScript.GetCurrency() + 1));
                    EnoughSpirit(-1);
                }
                ballSpeed = -ballSpeed;
                spiritBall.transform.localScale = new Vector3(-Mathf.Abs(spiritBall.transform.localScale.x), spiritBall.transform.localScale.y, spiritBall.transform.localScale.z);
                if (isSound == 1)
                {
                    spiritBall.GetComponent<AudioSource>().clip = spiritAudio[UnityEngine.Random.Range(0, spiritAudio.Length)];
                    spiritBall.GetComponent<AudioSource>().Play();
                }
                if (isVibrate == 1)
                    Handheld.Vibrate();
                if (isSound == 1)
                {
                    tree.GetComponent<AudioSource>().clip = treeAudio[UnityEngine.Random.Range(0, treeAudio.Length)];
                    tree.GetComponent<AudioSource>().Play();
                }
                StartCoroutine(KuntilanakAnim());
                // Nudges the tree 0.1 right for 0.1 s. For scores 11 to 30 it also shows the
                // second tree texture during the nudge.
                tree.transform.position = new Vector3(tree.transform.position.x + 0.1f, tree.transform.position.y, tree.transform.position.z);
                if (score > 10 && score <= 30)
                    tree.sprite = Sprite.Create(treeTexture[1], new Rect(0, 0, 512, 512), new Vector2(0.5f, 0.5f), 65);
                treeParticle.transform.position = new Vector3(treeParticle.transform.position.x, spiritBall.transform.position.y, treeParticle.transform.position.z);
                treeParticle.Play();
                yield return new WaitForSeconds(0.1f);
                tree.transform.position = new Vector3(tree.transform.position.x - 0.1f, tree.transform.position.y, tree.transform.position.z);
                if (score > 10 && score <= 30)
                    tree.sprite = Sprite.Create(treeTexture[0], new Rect(0, 0, 512, 512), new Vector2(0.5f, 0.5f), 65);
            }
        }
        else if (layer == 10)
        {
            if (spiritBall.velocity.y > 8)
                spiritBall.velocity = new Vector2(spiritBall.velocity.x, 8);
            else if (spiritBall.velocity.y < 5)
                spiritBall.velocity = new Vector2(spiritBall.velocity.x, 5);
            if (isSound == 1)
            {
                spiritBall.GetComponent<AudioSource>().clip = spiritAudio[UnityEngine.Random.Range(0, spiritAudio.Length)];
                spiritBall.GetComponent<AudioSource>().Play();
            }
            groundParticle.transform.position = new Vector3(spiritBall.transform.position.x, groundParticle.transform.position.y, groundParticle.transform.position.z);
            groundParticle.Play();
        }
    }

    /// <summary>
    /// Triggers only act on a ball moving the matching way. Layers 9 and 11 to 14 need negative
    /// speed, which SetBallSpeed makes positive. Layers 15 to 17 need positive speed, which is
    /// flipped to negative. Only 11 to 13 add a point.
    /// </summary>
    public void OnTrig(int layer)
    {
        if (layer == 9)
        {
            if (ballSpeed < 0)
            {
                SetBallSpeed();
                spiritBall.transform.localScale = new Vector3(Mathf.Abs(spiritBall.transform.localScale.x), spiritBall.transform.localScale.y, spiritBall.transform.localScale.z);
                if (isSound == 1)
                    tiangScript.GetComponent<AudioSource>().Play();
                tiangScript.TiangJatuh();
            }
        }
        else if (layer >= 11 && layer <= 13)
        {
            if (ballSpeed < 0)
            {
                SetBallSpeed();
                spiritBall.transform.localScale = new Vector3(Mathf.Abs(spiritBall.transform.localScale.x), spiritBall.transform.localScale.y, spiritBall.transform.localScale.z);
                if (isSound == 1)
                {
                    spiritBall.GetComponent<AudioSource>().clip = spiritAudio[UnityEngine.Random.Range(0, spiritAudio.Length)];
                    spiritBall.GetComponent<AudioSource>().Play();
                }
                // The point pops the score text to 0.15. The ghost's scale grows with the count
                // before this hit: 0.002 per hit, or 0.005 on Friday. Example: scoreAcc 100 gives
                // 0.2.
                SetScore(score + 1);
                texts[0].characterSize = 0.15f;
                StartCoroutine(pocongScript.OnTrig(layer));
                float scaleKunti = scoreAcc++ * (whatTheme == theme.FRIDAY ? 0.005f : 0.002f);
                kuntilanakScript[2].Showtime(scaleKunti, scaleKunti, scaleKunti);
            }
        }
        else if (layer == 14)	// Copink Coll
        {
            if (ballSpeed < 0)
            {
                SetBallSpeed();
                spiritBall.transform.localScale = new Vector3(Mathf.Abs(spiritBall.transform.localScale.x), spiritBall.transform.localScale.y, spiritBall.transform.localScale.z);
                if (isSound == 1)
                {
                    spiritBall.GetComponent<AudioSource>().clip = spiritAudio[UnityEngine.Random.Range(0, spiritAudio.Length)];
                    spiritBall.GetComponent<AudioSource>().Play();
                }
                copinkScript.OnTrig(layer);
            }
        }
        else if (layer >= 15 && layer <= 17)    // Pocink Flip
        {
            if (ballSpeed > 0)
            {
                ballSpeed = -ballSpeed;
                spiritBall.transform.localScale = new Vector3(-Mathf.Abs(spiritBall.transform.localScale.x), spiritBall.transform.localScale.y, spiritBall.transform.localScale.z);
                if (isSound == 1)
                {
                    spiritBall.GetComponent<AudioSource>().clip = spiritAudio[UnityEngine.Random.Range(0, spiritAudio.Length)];
                    spiritBall.GetComponent<AudioSource>().Play();
                }
                if (isVibrate == 1)
                    Handheld.Vibrate();
                StartCoroutine(pocinkScript.OnTrig(layer));
            }
        }
    }

    /// <summary>
    /// Appends an error to texts[7], rewrapped at 30 characters per line, but only while the
    /// current text, newlines included, is under 240 characters. Example: empty text plus a
    /// 45-character error gives a 30-character line and a 15-character line.
    /// </summary>
    public void ErrorReturn(string error)
    {
        if (texts[7].text.Length < 240)
        {
            string sBuild = texts[7].text.Replace("\n", "") + error;
            texts[7].text = "";
            while (true)
            {
                if (sBuild.Length >= 30)
                    texts[7].text += sBuild.Substring(0, 30) + "\n";
                else
                    texts[7].text += sBuild.Substring(0, sBuild.Length);
                sBuild = sBuild.Substring(sBuild.Length < 30 ? sBuild.Length : 30);
                if (sBuild.Length <= 0)
                    return;
            }
        }
    }

    public void PostFBReturn(string error)
    {
        Notif.ShowToast("Shared to Facebook");
    }

    public void PostFBScoreReturn(string error)
    {
        Notif.ShowToast("Update Leaderboard Score");
    }

    /// <summary>
    /// Parses the score list with MiniJSON and looks for the entry whose application id matches a
    /// fixed value. That entry supplies userId, userName and the remote score. With no match, the
    /// local best is posted.
    /// </summary>
    public void GetFBScoreReturn(string jsonString)
    {
        bool isSentScore = true;
        Dictionary<string, object> dict = Json.Deserialize(jsonString) as Dictionary<string, object>;
        List<object> data = dict["data"] as List<object>;
        for (int i = 0; i < data.Count; i++)
        {
            Dictionary<string, object> dict2 = data[i] as Dictionary<string, object>;
            Dictionary<string, object> dict3 = dict2["application"] as Dictionary<string, object>;
            string appId = dict3["id"] as string;
            if (appId == "YOUR_FACEBOOK_APP_ID")
            {
                isSentScore = false;
                dict3 = dict2["user"] as Dictionary<string, object>;
                fbScore = Convert.ToInt32(dict2["score"]);
                EncryptedPlayerPrefs.SetString("userId", (dict3["id"] as string));
                EncryptedPlayerPrefs.SetString("userName", (dict3["name"] as string));
                // Syncs in one direction or the other: a lower remote score gets the local best
                // posted. A higher one is adopted through SetBestScore, which then requests the
                // remote score again.
                if (fbScore < scoreBest)
                    gameObject.SendMessage("PostFBScore", scoreBest.ToString());
                else if (fbScore > scoreBest)
                    SetBestScore(fbScore);
            }
        }
        if (isSentScore)
            gameObject.SendMessage("PostFBScore", scoreBest.ToString());
    }

    public IEnumerator GetFBFriendScoreReturn(string jsonString)
    {
        leaderBoards.SetActive(true);
        Dictionary<string, object> dict = Json.Deserialize(jsonString) as Dictionary<string, object>;
        List<object> data = dict["data"] as List<object>;
        WWW www = null;
        // Shows at most five friends, with names cut to 18 characters. Each avatar is downloaded
        // in turn, so the rows fill in one by one.
        for (int i = 0; i < 5 && i < data.Count; i++)
        {
            Dictionary<string, object> dict2 = data[i] as Dictionary<string, object>;
            Dictionary<string, object> dict3 = dict2["user"] as Dictionary<string, object>;
            string dataId = dict3["id"] as string;
            string dataName = dict3["name"] as string;
            if (dataName.Length > 18)
                dataName = dataName.Substring(0, 18);
            object dataScore = dict2["score"];
            www = new WWW("http://graph.facebook.com/" + dataId + "/picture");
            yield return www;
            userAvatar[i].material.mainTexture = www.texture;
            userName[i].text = dataName;
            userScore[i].text = dataScore.ToString();
        }
        // Slot 5 is the player. The avatar is fetched only when a userId is stored, but the label
        // and local best are always written.
        if (EncryptedPlayerPrefs.GetString("userId", "") != "")
        {
            www = new WWW("http://graph.facebook.com/" + EncryptedPlayerPrefs.GetString("userId", "") + "/picture");
            yield return www;
            userAvatar[5].material.mainTexture = www.texture;
        }
        userName[5].text = "You";
        userScore[5].text = scoreBest.ToString();
    }

    /// <summary>
    /// "0" defers the switch to the next game over. "1" flashes purple and swaps to the low
    /// panorama after 0.1 s. "2" swaps at once. "3" keeps the full panorama and destroys the low
    /// one and its trail. Any other value does nothing.
    /// </summary>
    public IEnumerator SetPanoramaLow(string start)
    {
        print("SetPanoramaLow: " + start);
        if (start == "0")
            isSetPanoramaLow = true;
        else if (start == "1")
        {
            isSetPanoramaLow = false;
            tirai.material.color = new Color(0.57f, 0.28f, 0.86f, 1);
            tirai.gameObject.SetActive(true);
            spiritParticle.gameObject.SetActive(false);
            spiritTrail.gameObject.SetActive(true);
            yield return new WaitForSeconds(0.1f);
            panoramaScript.gameObject.SetActive(false);
            panoramaLow.SetActive(true);
            Destroy(spiritParticle.gameObject);
            Destroy(panoramaScript.gameObject);
        }
        else if (start == "2")
        {
            spiritParticle.gameObject.SetActive(false);
            spiritTrail.gameObject.SetActive(true);
            panoramaScript.gameObject.SetActive(false);
            panoramaLow.SetActive(true);
            Destroy(spiritParticle.gameObject);
            Destroy(panoramaScript.gameObject);
        }
        else if (start == "3")
        {
            Destroy(panoramaLow);
            Destroy(spiritTrail.gameObject);
        }
    }

    /// <summary>
    /// Makes the currency blink and opens the shop so the player can buy more.
    /// </summary>
    public void NotEnoughSpirit()
    {
        StartCoroutine(spiritCurrencyScript.KelapKelip());
        buyCurrencyScript.ShowShop(true);
    }

    /// <summary>
    /// Subtracts from the stored balance, where a negative amount adds. The result is floored at 0:
    /// balance 3 with amount 5 leaves 0. Zero does nothing.
    /// </summary>
    public void EnoughSpirit(int amount)
    {
        if (amount != 0)
        {
            int spiritCount = EncryptedPlayerPrefs.GetInt("spiritCurrency", -1) - amount;
            if (spiritCount < 0)
                spiritCount = 0;
            EncryptedPlayerPrefs.SetInt("spiritCurrency", spiritCount);
            StartCoroutine(spiritCurrencyScript.SetContinue(spiritCount));
        }
    }

    /// <summary>
    /// Uses the first idle icon in the pool. When all ten are busy, nothing is shown.
    /// </summary>
    public void UsePlusMinus(bool isPlus, Vector3 posFrom, Vector3 posTo, float delay)
    {
        for (int i = 0; i < 10; i++)
            if (!plusMinusScript[i].gameObject.activeInHierarchy)
            {
                StartCoroutine(plusMinusScript[i].Init(isPlus, posFrom, posTo, delay));
                break;
            }
    }

    /// <summary>
    /// Fires one minus icon per doubling from 2 up to continueCost, taking them from the end of the
    /// pool 0.1 s apart. Called after StartTheGame has doubled the price, a 2-spirit continue (new
    /// price 4) shows 2 icons and a 4-spirit one shows 3.
    /// </summary>
    public void UseMinus(Vector3 posFrom, Vector3 posTo)
    {
        int continueTemp = 2;
        for (int i = 0; i < 10; i++)
        {
            StartCoroutine(plusMinusScript[9 - i].Init(false, posFrom, posTo, i * 0.1f));
            if (continueTemp < continueCost)
                continueTemp *= 2;
            else
                break;
        }
    }

    public void UsePlus(Vector3 posFrom, Vector3 posTo)
    {
        for (int i = 0; i < 10; i++)
            if (!plusMinusScript[i].gameObject.activeInHierarchy)
            {
                StartCoroutine(plusMinusScript[i].Init(true, posFrom, posTo, 0));
                break;
            }
    }

    /// <summary>
    /// A skipped ad only shows the hint text. A finished one hides the button and shows ten +1
    /// steps 0.1 s apart. The stored balance gets all 10 in one EnoughSpirit call after the loop.
    /// </summary>
    public IEnumerator PokktWatched(bool isSkipped)
    {
        if (isSkipped)
            Notif.ShowToast(EnglishText[9]);
        else
        {
            pokktButton.SetActive(false);
            Notif.ShowToast(EnglishText[10]);
            for (int i = 0; i < 10; i++)
            {
                UsePlus(new Vector3(1.25f, 0, 2), new Vector3(0, 7.8f, 2));
                StartCoroutine(spiritCurrencyScript.SetContinue(spiritCurrencyScript.GetCurrency() + 1));
                yield return new WaitForSeconds(0.1f);
            }
            EnoughSpirit(-10);
        }
    }
}
