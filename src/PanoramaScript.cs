/*
 * Builds a scene backdrop whose moon, house, cat, cross and seasonal decorations follow a day,
 * month, hour and weekday handed to Init. Start randomises the moon angle and an optional vase and
 * switches the house and door lights off. Init sizes and places the moon, decides night or day,
 * applies at most one themed look and chooses whether the cat shows. Update ticks about once per
 * second of level time and, from that whole-second counter, starts coroutines that flicker the
 * house light, swing the door, shake the house, animate the cat and shake or topple the cross. The
 * catBlink, catTail and crossAnim fields are shared between Update and the coroutines so that no
 * cat or cross animation is started again while it is still running.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class PanoramaScript : MonoBehaviour
{
	public GameManagerScript gmScript;

	public ParticleSystem topParticle;

	public Renderer sky;

	public SpriteRenderer moon;

	public SpriteRenderer moonLight;

	public Transform moonGravity;

	public Color[] moonColor;

	public Color[] moonlightColor;

	public Transform houseBased;

	public SpriteRenderer houseLight;

	public SpriteRenderer doorLight;

	public SpriteRenderer door;

	public Sprite[] doorSprite;

	public AudioClip[] houseAudio;

	public SpriteRenderer cat;

	public Sprite[] catSprite;

	public SpriteRenderer catEyes;

	public Sprite[] catEyesSprite;

	public GameObject vase;

	public GameObject crossBased;

	public TextMesh bestScoreText;

	public TextMesh todayScoreText;

	public GameObject loveParent;

	public GameObject lovePrefab;

	public GameObject lampionParent;

	public GameObject lampionPrefab;

	public GameObject panoramaHalloween;

	public GameObject panoramaChristmas;

	public SpriteRenderer[] hill;

	public Sprite hillSprite;

	public SpriteRenderer[] christmasSpriteRenderer;

	public Sprite[] christmasSprite;

	private GameObject[] love;

	private GameObject[] lampion;

	private float timer;

	private int dd;

	private int mm;

	private int hh;

	private int ww;

	private bool isHalloween;

	private bool isFridaythe13th;

	private bool isThe13th;

	private bool isFriday;

	private bool isValentine;

	private bool isImlek;

	private bool isChristmas;

	private bool isMalam;

	private int catBlink;

	private int catTail;

	private int catFrame;

	private bool crossAnim;

	public PanoramaScript()
	{
	}

	public virtual void Start()
	{
		timer = 0;
		// The integer overload of Random.Range excludes its upper bound, so the start angle is a
		// whole degree from 0 to 359.
		moon.transform.rotation = Quaternion.Euler(0, 0, UnityEngine.Random.Range(0, 360));
		houseLight.gameObject.SetActive(false);
		doorLight.gameObject.SetActive(false);
		crossAnim = false;
		// Range(0, 2) yields 0 or 1, so the vase appears half the time.
		vase.SetActive(UnityEngine.Random.Range(0, 2) == 0);
		if (vase.activeInHierarchy)
		{
			Vector3 localScale = vase.transform.localScale;
			// Maps 0 or 1 to -1 or 1, mirroring the vase horizontally at random.
			localScale.x = UnityEngine.Random.Range(0, 2) * 2 - 1;
			vase.transform.localScale = localScale;
			Vector3 localPosition = vase.transform.localPosition;
			localPosition.x = UnityEngine.Random.Range(1.8f, 3.1f);
			vase.transform.localPosition = localPosition;
		}
	}

	public virtual void Init(string d, string m, int h, int w, bool halloween, bool fridaythe13th, bool the13th, bool friday, bool valentine, bool imlek, bool christmas)
	{
		int i;
		// Day and month arrive as strings and are parsed into integers here; the other flags are
		// stored, but the cat check further down reads the raw parameters.
		dd = UnityBuiltins.parseInt(d);
		mm = UnityBuiltins.parseInt(m);
		hh = h;
		ww = w;
		isHalloween = halloween;
		isFridaythe13th = fridaythe13th;
		isThe13th = the13th;
		isFriday = friday;
		isValentine = valentine;
		isImlek = imlek;
		isChristmas = christmas;
		// Plays topParticle from 16 December through 14 January.
		if (((mm == 12 && dd > 15) || (mm == 1 && dd < 15)))
		{
			topParticle.Play();
		}
		// Moon width rises with the day up to 15, then falls again: day 10 gives 1 + 10/15 ≈ 1.67,
		// day 25 gives 2 - 10/15 ≈ 1.33, and day 30 gives 1.
		if (dd <= 15)
		{
			Vector3 localScale = moon.transform.localScale;
			localScale.x = 1f + dd / 15f;
			moon.transform.localScale = localScale;
		}
		else
		{
			Vector3 localScale = moon.transform.localScale;
			localScale.x = 2f - (dd - 15) / 15f;
			moon.transform.localScale = localScale;
		}
		// Copies the width into the height so the moon keeps equal x and y scale.
		Vector3 moonScale = moon.transform.localScale;
		moonScale.y = moon.transform.localScale.x;
		moon.transform.localScale = moonScale;
		// The moon pivot climbs through the morning and descends after noon: hour 0 gives -15°,
		// hour 11 gives about 45°, hour 12 gives 45°, and hour 23 gives about -15°.
		if (hh < 12)
		{
			moonGravity.rotation = Quaternion.Euler(0, 0, hh * 5.45f - 15f);
		}
		else
		{
			moonGravity.rotation = Quaternion.Euler(0, 0, 45f - (hh - 12) * 5.45f);
		}
		// Night runs from hour 18 through hour 5; by day the two score colours swap.
		isMalam = hh >= 18 || hh < 6;
		if (!isMalam)
		{
			Color color = bestScoreText.color;
			bestScoreText.color = todayScoreText.color;
			todayScoreText.color = color;
		}
		// Only one theme applies, in this order: Halloween, Valentine, Imlek, Christmas, Friday
		// the 13th, then Sunday. Christmas leaves the moon colours unchanged.
		if (isHalloween)
		{
			// Halloween uses colour slot 0, replaces the first hill sprite and hides the other two
			// hills, so hill needs at least three entries.
			moon.GetComponent<Renderer>().material.color = moonColor[0];
			moonLight.GetComponent<Renderer>().material.color = moonlightColor[0];
			panoramaHalloween.SetActive(true);
			hill[0].sprite = hillSprite;
			hill[1].gameObject.SetActive(false);
			hill[2].gameObject.SetActive(false);
		}
		else if (isValentine)
		{
			moon.GetComponent<Renderer>().material.color = new Color(0.941f, 0.596f, 0.941f, 1);
			moonLight.GetComponent<Renderer>().material.color = new Color(0.941f, 0.298f, 0.941f, 1);
			// Ten hearts are instantiated under loveParent and each is initialised before the
			// parent is switched on.
			love = new GameObject[10];
			for (i = 0; i < 10; i++)
			{
				love[i] = (GameObject)UnityEngine.Object.Instantiate(lovePrefab, Vector3.zero, Quaternion.identity);
				love[i].transform.parent = loveParent.transform;
				love[i].GetComponent<LoveScript>().Init();
			}
			loveParent.SetActive(true);
		}
		else if (isImlek)
		{
			moon.GetComponent<Renderer>().material.color = new Color(0.992f, 0.968f, 0.137f, 1);
			moonLight.GetComponent<Renderer>().material.color = new Color(1, 0, 0, 1);
			lampion = new GameObject[9];
			for (i = 0; i < 9; i++)
			{
				lampion[i] = (GameObject)UnityEngine.Object.Instantiate(lampionPrefab, Vector3.zero, Quaternion.identity);
				lampion[i].transform.parent = lampionParent.transform;
				// Nine lanterns are spaced 0.75 apart from x = -3 (i = 0) to x = 3 (i = 8), with y
				// jittered between 2.9 and 3.2 and a fixed z of -6.1.
				lampion[i].GetComponent<LampionScript>().Init(new Vector3(0.75f * i - 3, 3 + UnityEngine.Random.Range(-0.1f, 0.2f), -6.1f));
			}
			lampionParent.SetActive(true);
		}
		else if (!isChristmas)
		{
			if (isFridaythe13th)
			{
				moon.GetComponent<Renderer>().material.color = moonColor[2];
				moonLight.GetComponent<Renderer>().material.color = moonlightColor[2];
			}
			else if (ww == (int)DayOfWeek.Sunday)
			{
				// Picks slot 3 to 7, so moonColor and moonlightColor each need at least eight
				// entries; Friday the 13th uses slot 2.
				i = UnityEngine.Random.Range(3, 8);
				moon.GetComponent<Renderer>().material.color = moonColor[i];
				moonLight.GetComponent<Renderer>().material.color = moonlightColor[i];
			}
		}
		// By day the house shrinks by 0.1 for each hour closer to noon, from 0.9 at hours 6 and 17
		// down to 0.4 at hour 11, and is hidden at hour 12.
		if (!isMalam)
		{
			if (hh == 6 || hh == 17)
			{
				houseBased.localScale = new Vector3(0.9f, 0.9f, 1);
			}
			else if (hh == 7 || hh == 16)
			{
				houseBased.localScale = new Vector3(0.8f, 0.8f, 1);
			}
			else if (hh == 8 || hh == 15)
			{
				houseBased.localScale = new Vector3(0.7f, 0.7f, 1);
			}
			else if (hh == 9 || hh == 14)
			{
				houseBased.localScale = new Vector3(0.6f, 0.6f, 1);
			}
			else if (hh == 10 || hh == 13)
			{
				houseBased.localScale = new Vector3(0.5f, 0.5f, 1);
			}
			else if (hh == 11)
			{
				houseBased.localScale = new Vector3(0.4f, 0.4f, 1);
			}
			else if (hh == 12)
			{
				houseBased.gameObject.SetActive(false);
			}
		}
		// The cat shows on Halloween, on any Friday, on any 13th, or at night.
		cat.gameObject.SetActive(halloween || fridaythe13th || the13th || friday || isMalam);
		if (cat.gameObject.activeInHierarchy)
		{
			// The blink countdown lasts 5 to 15 ticks, and the tail countdown is a squared value
			// from 1 to 5, giving 1, 4, 9, 16 or 25 ticks.
			catBlink = UnityEngine.Random.Range(5, 16);
			catTail = UnityEngine.Random.Range(1, 6);
			catTail *= catTail;
			// Starts the tail animation at a random frame so that CatTailing steps from there.
			catFrame = UnityEngine.Random.Range(0, catSprite.Length);
			cat.sprite = catSprite[catFrame];
		}
	}

	public virtual void Update()
	{
		if (Time.timeSinceLevelLoad - timer > 1f)
		{
			// Flooring makes the modulo checks below compare whole seconds. Each tick moves timer on
			// by one second, so a tick that comes late skips no scheduled second.
			timer = Mathf.FloorToInt(timer);
			moon.transform.Rotate(0f, 0f, 0.5f);
			if (isMalam)
			{
				// At night the timer drives fixed schedules: the light toggles at seconds 15 and
				// 255 of every 300, the door moves at 45 and 105 of every 180, and the house
				// shakes at 30 of every 120.
				if (timer % 300 == 15 || timer % 300 == 255)
				{
					StartCoroutine(SwitchHouseLight());
				}
				if (timer % 180 == 45 || timer % 180 == 105)
				{
					StartCoroutine(SwitchHouseDoor(0.25f));
				}
				if (timer % 120 == 30)
				{
					// A coin flip picks a quake of 16 steps at 0.025 s (about 0.4 s) or one of 32
					// steps at 0.01 s (about 0.32 s).
					if (UnityEngine.Random.Range(0, 2) == 0)
					{
						StartCoroutine(HouseQuake(2, 0.025f));
					}
					else
					{
						StartCoroutine(HouseQuake(4, 0.01f));
					}
				}
			}
			if (cat.gameObject.activeInHierarchy)
			{
				// A counter of 0 starts the coroutine, which sets it to -1 while it runs; -1 is
				// neither 0 nor positive, so a running animation is left alone until the coroutine
				// sets a fresh countdown.
				if (catBlink == 0)
				{
					// Types run from 0 to 5, but only 0 and 1 animate; types 2 to 5 just restart
					// the countdown.
					StartCoroutine(CatBlinking(UnityEngine.Random.Range(0, 6)));
				}
				else if (catBlink > 0)
				{
					catBlink--;
				}
				if (catTail == 0)
				{
					StartCoroutine(CatTailing(UnityEngine.Random.Range(1, 8)));
				}
				else if (catTail > 0)
				{
					catTail--;
				}
			}
			// A visible, idle cross has a 1-in-30 chance per tick to shake with strength 2, 4, 6
			// or 8, and at night a 1-in-5 chance that the shake ends in a fall.
			if (crossBased.activeInHierarchy && !crossAnim && UnityEngine.Random.Range(0, 30) == 0)
			{
				int ricther = UnityEngine.Random.Range(1, 5) * 2;
				bool isFall = isMalam && UnityEngine.Random.Range(0, 5) == 0;
				StartCoroutine(CrossQuake(ricther, isFall));
			}
			timer += 1f;
		}
	}

	/// <summary>
	/// Rocks the house in 0.5° steps: two steps one way, then groups of four alternating. For
	/// strength 1 (8 steps) the angle runs +0.5, +1, +0.5, 0, -0.5, -1, -0.5, 0, and any multiple
	/// of 8 steps likewise ends back at the starting angle.
	/// </summary>
	public virtual IEnumerator HouseQuake(int ricther, float duration)
	{
		float sign = 0.5f;
		int times = 2;
		for (int i = 0; i < 8 * ricther; i++)
		{
			houseBased.Rotate(0f, 0f, sign);
			times--;
			if (times == 0)
			{
				sign = -sign;
				times = 4;
			}
			yield return new WaitForSeconds(duration);
		}
	}

	public virtual IEnumerator SwitchHouseLight()
	{
		// The new state is the opposite of the current one; the flicker alternates target and
		// opposite and finishes on the target after about 0.5 s.
		bool isOn = !houseLight.gameObject.activeInHierarchy;
		// Sound plays only when isSound is 1: the house source plays clip 0, and this object's
		// source adds clip 1 when the light turns on.
		if (gmScript.isSound == 1)
		{
			houseBased.GetComponent<AudioSource>().clip = houseAudio[0];
			houseBased.GetComponent<AudioSource>().Play();
			if (isOn)
			{
				GetComponent<AudioSource>().clip = houseAudio[1];
				GetComponent<AudioSource>().Play();
			}
		}
		houseLight.gameObject.SetActive(isOn);
		yield return new WaitForSeconds(0.05f);
		houseLight.gameObject.SetActive(!isOn);
		yield return new WaitForSeconds(0.2f);
		houseLight.gameObject.SetActive(isOn);
		yield return new WaitForSeconds(0.05f);
		houseLight.gameObject.SetActive(!isOn);
		yield return new WaitForSeconds(0.1f);
		houseLight.gameObject.SetActive(isOn);
		yield return new WaitForSeconds(0.05f);
		houseLight.gameObject.SetActive(!isOn);
		yield return new WaitForSeconds(0.05f);
		houseLight.gameObject.SetActive(isOn);
	}

	public virtual IEnumerator SwitchHouseDoor(float speed)
	{
		// An active door light marks the door as open, so this call closes it; otherwise it opens.
		bool isOpen = doorLight.gameObject.activeInHierarchy;
		if (gmScript.isSound == 1)
		{
			// Clip 3 is used for closing and clip 2 for opening, played on this object's source if
			// it is idle, else on the house source if that is idle, else not at all.
			AudioClip clip = houseAudio[isOpen ? 3 : 2];
			if (!GetComponent<AudioSource>().isPlaying)
			{
				GetComponent<AudioSource>().clip = clip;
				GetComponent<AudioSource>().Play();
			}
			else if (!houseBased.GetComponent<AudioSource>().isPlaying)
			{
				houseBased.GetComponent<AudioSource>().clip = clip;
				houseBased.GetComponent<AudioSource>().Play();
			}
		}
		// Opening lights the doorway, steps through door sprites 1 to 3 and then hides the door;
		// closing shows the door and steps back through sprites 2 to 0 before turning the light
		// off. Each step waits speed seconds, so 0.25 takes one second.
		if (!isOpen)
		{
			doorLight.gameObject.SetActive(true);
			yield return new WaitForSeconds(speed);
			door.sprite = doorSprite[1];
			yield return new WaitForSeconds(speed);
			door.sprite = doorSprite[2];
			yield return new WaitForSeconds(speed);
			door.sprite = doorSprite[3];
			yield return new WaitForSeconds(speed);
			door.gameObject.SetActive(false);
		}
		else
		{
			door.gameObject.SetActive(true);
			yield return new WaitForSeconds(speed);
			door.sprite = doorSprite[2];
			yield return new WaitForSeconds(speed);
			door.sprite = doorSprite[1];
			yield return new WaitForSeconds(speed);
			door.sprite = doorSprite[0];
			yield return new WaitForSeconds(speed);
			doorLight.gameObject.SetActive(false);
		}
	}

	public virtual IEnumerator CatTailing(int type)
	{
		// Marking the counter -1 keeps Update from starting another tail animation until this one
		// resets it.
		catTail = -1;
		int way = UnityEngine.Random.Range(0, 2) * 2 - 1;
		for (int i = 0; i < type; i++)
		{
			cat.sprite = catSprite[catFrame];
			catFrame += way;
			// The frame bounces at both ends: stepping below 0 turns to frame 1, and stepping past
			// the last frame turns to length - 2. For example, with four sprites, frame 3 moving
			// up becomes 4 and then turns to 2.
			if (catFrame < 0)
			{
				way = 1;
				catFrame = 0 + way;
			}
			else if (catFrame >= catSprite.Length)
			{
				way = -1;
				catFrame = catSprite.Length - 1 + way;
			}
			yield return new WaitForSeconds(0.1f);
		}
		catTail = UnityEngine.Random.Range(1, 6);
		catTail *= catTail;
	}

	public virtual IEnumerator CatBlinking(int type)
	{
		catBlink = -1;
		// Type 0 plays the cat sound if enabled and shows eye sprites 1, 2 (held 1 s), 1 and then
		// 0; type 1 hides the eyes for 0.2 s.
		if (type == 0)
		{
			if (gmScript.isSound == 1)
			{
				cat.GetComponent<AudioSource>().Play();
			}
			catEyes.sprite = catEyesSprite[1];
			yield return new WaitForSeconds(0.1f);
			catEyes.sprite = catEyesSprite[2];
			yield return new WaitForSeconds(1f);
			catEyes.sprite = catEyesSprite[1];
			yield return new WaitForSeconds(0.1f);
			catEyes.sprite = catEyesSprite[0];
		}
		else if (type == 1)
		{
			catEyes.gameObject.SetActive(false);
			yield return new WaitForSeconds(0.2f);
			catEyes.gameObject.SetActive(true);
		}
		catBlink = UnityEngine.Random.Range(5, 16);
	}

	public virtual IEnumerator CrossQuake(int ricther, bool isFall)
	{
		float sign = 0.5f;
		int times = 2;
		// The flag stops Update from starting another shake or fall while this one runs.
		crossAnim = true;
		// Uses the same back-and-forth pattern as HouseQuake, at 0.025 s per step.
		for (int i = 0; i < 8 * ricther; i++)
		{
			crossBased.transform.Rotate(0f, 0f, sign);
			times--;
			if (times == 0)
			{
				sign = -sign;
				times = 4;
			}
			yield return new WaitForSeconds(0.025f);
		}
		// A fall turns the cross a further 40° and lowers it by 2 units over about 0.4 s, then
		// hides it; Update checks activeInHierarchy, so a fallen cross never shakes again.
		if (isFall)
		{
			for (int i = 0; i < 20; i++)
			{
				crossBased.transform.Rotate(0f, 0f, -2f);
				Vector3 localPosition = crossBased.transform.localPosition;
				localPosition.y -= 0.1f;
				crossBased.transform.localPosition = localPosition;
				yield return new WaitForSeconds(0.02f);
			}
			crossBased.SetActive(false);
		}
		crossAnim = false;
	}

	public virtual void Main()
	{
	}
}
