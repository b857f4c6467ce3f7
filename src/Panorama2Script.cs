/*
 * Drives an animated night or day backdrop for a score screen. Start randomises the moon angle and
 * an optional vase, and Init then sets the moon phase, moon tilt, theme decorations, house size
 * and cat from an hour, a weekday and a stored date. Update ticks once per elapsed second and, on
 * fixed second-of-cycle schedules or random rolls, starts coroutines. These coroutines flicker the
 * house light, open or close the door, shake the house or cross, and animate the cat. The
 * countdown fields catBlink and catTail and the flag crossAnim are shared between Update and those
 * coroutines so that no animation is restarted while it is still running.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Panorama2Script : MonoBehaviour {
	public Game2ManagerScript gmScript;
	
	public ParticleSystem topParticle;
	public Renderer sky;
	public SpriteRenderer moon, moonLight;
	public Transform moonGravity;
	public Color[] moonColor, moonlightColor;
	
	public Transform houseBased;
	public SpriteRenderer houseLight, doorLight, door;
	public Sprite[] doorSprite;
	public AudioClip[] houseAudio;
	public SpriteRenderer cat, catEyes;
	public Sprite[] catSprite, catEyesSprite;
	
	public GameObject vase, crossBased;

	public TextMesh bestScoreText;
	public TextMesh todayScoreText;
	
	public GameObject loveParent, lovePrefab, gantunganImlek, lampionParent, lampionPrefab, panoramaHalloween, panoramaChristmas;
	public SpriteRenderer[] hill, christmasSpriteRenderer;
	public Sprite hillSprite;
	public Sprite[] christmasSprite;
	
	private GameObject[] love, lampion;
	
	/// <summary>
	/// Whole-second counter that Update compares against Time.timeSinceLevelLoad; the modulo
	/// schedules in Update read it as seconds since the level loaded.
	/// </summary>
	private float timer;
	
	/// <summary>
	/// Hour and weekday passed to Init; ww is compared with System.DayOfWeek values.
	/// </summary>
	private int hh, ww;
	private theme whatTheme;
	private bool isMalam;
	
	//cat
	private int catBlink, catTail, catFrame;
	
	//arrow
	private bool crossAnim;
	
	public void Start () {
		timer = 0;
		
		moon.transform.rotation = Quaternion.Euler(0, 0, Random.Range(0, 360));
		houseLight.gameObject.SetActive(false);
		doorLight.gameObject.SetActive(false);				
		
		crossAnim = false;
		
		// The vase is shown on half of the loads; when shown, it is randomly mirrored (x scale
		// becomes -1 or 1) and placed at a local x between 1.8 and 3.1.
		vase.SetActive(Random.Range(0, 2) == 0);
		if(vase.activeInHierarchy){
			Vector3 vaseScale = vase.transform.localScale;
			vaseScale.x = Random.Range(0, 2) * 2 - 1;
			vase.transform.localScale = vaseScale;
			
			Vector3 vasePosition = vase.transform.localPosition;
			vasePosition.x = Random.Range(1.8f, 3.1f);
			vase.transform.localPosition = vasePosition;
		}		
	}
	
	public void Init(int h, int w, int paramTheme){
		int i;
		// The first two characters of the stored string are parsed as dd and the next two as mm,
		// so the string needs at least four characters.
		string date = PlayerPrefs.GetString("dateIndex", "010115");
		
		int dd = UnityScript.Lang.UnityBuiltins.parseInt(date.Substring(0, 2));
		int mm = UnityScript.Lang.UnityBuiltins.parseInt(date.Substring(2, 2));
		
		hh = h;
		ww = w;
		whatTheme = (theme) paramTheme;
		
		//moon size
		Vector3 moonScale = moon.transform.localScale;
		// Moon width grows from 1 toward 2 as dd rises to 15 and then shrinks back: dd 10 gives
		// 1.67, dd 15 gives 2, dd 20 gives 1.67 and dd 30 gives 1. The height is then copied from
		// the width to keep the moon round.
		if(dd <= 15)
			moonScale.x = 1 + dd / 15f;
		else
			moonScale.x = 2 - (dd - 15) / 15f;
		moon.transform.localScale = moonScale;
		
		moonScale = moon.transform.localScale;
		moonScale.y = moonScale.x;
		moon.transform.localScale = moonScale;
		
		//moon Rotation
		if(hh < 12)
			moonGravity.rotation = Quaternion.Euler(0, 0, hh * 5.45f - 15);
		else
			moonGravity.rotation = Quaternion.Euler(0, 0, 45 - (hh - 12) * 5.45f);
			
		// Night runs from hour 18 through hour 5; by day the two score colours swap.
		isMalam = hh >= 18 || hh < 6;
		if(!isMalam)
		{
			Color color = bestScoreText.color;
			bestScoreText.color = todayScoreText.color;
			todayScoreText.color = color;
		}
		
		// Each theme branch reads fixed indices, so the inspector arrays must be long enough:
		// Halloween reads index 0 of both colour arrays and hill[0..2], and Christmas fills
		// renderers 0 to 5 and hides renderer 6, so it needs at least 7 renderers and 6 sprites.
		if(whatTheme == theme.HALLOWEEN){ //halloween
			moon.GetComponent<Renderer>().material.color = moonColor[0];
			moonLight.GetComponent<Renderer>().material.color = moonlightColor[0];
			
			panoramaHalloween.SetActive(true);
			
			hill[0].sprite = hillSprite;
			hill[1].gameObject.SetActive(false);
			hill[2].gameObject.SetActive(false);
		}
		else if(whatTheme == theme.VALENTINE){ //valentine
			moon.GetComponent<Renderer>().material.color = new Color(0.941f, 0.596f, 0.941f, 1);
			moonLight.GetComponent<Renderer>().material.color = new Color(0.941f, 0.298f, 0.941f, 1);
			
			love = new GameObject[10];
			
			for(i = 0; i < 10; i++){
				love[i] = (GameObject) Instantiate(lovePrefab, Vector3.zero, Quaternion.identity);
				love[i].transform.parent = loveParent.transform;
				love[i].GetComponent<LoveScript>().Init();
			}
			
			loveParent.SetActive(true);
		}
		else if(whatTheme == theme.IMLEK){ //imlek
			moon.GetComponent<Renderer>().material.color = new Color(0.992f, 0.968f, 0.137f, 1);
			moonLight.GetComponent<Renderer>().material.color = new Color(1, 0, 0, 1);
			
			lampion = new GameObject[9];
			
			for(i = 0; i < 9; i++){
				lampion[i] = (GameObject) Instantiate(lampionPrefab, Vector3.zero, Quaternion.identity);
				lampion[i].transform.parent = lampionParent.transform;
				// Nine lanterns are spaced 0.75 apart along x from -3 to 3. Each sits at a height
				// between 2.9 and 3.2.
				lampion[i].GetComponent<LampionScript>().Init(new Vector3(0.75f * i - 3, 3 + Random.Range(-0.1f, 0.2f), -6.1f));
			}
			
			lampionParent.SetActive(true);
			
			gantunganImlek.SetActive(true);
		}
		else if(whatTheme == theme.CHRISTMAS){ //christmas
			topParticle.Play();
			
			panoramaChristmas.SetActive(true);
			
			for(i = 0; i < 6; i++)
				christmasSpriteRenderer[i].sprite = christmasSprite[i];
			christmasSpriteRenderer[6].gameObject.SetActive(false);
		}
		else if(whatTheme == theme.FRIDAYTHE13TH){ //friday and 13th
			moon.GetComponent<Renderer>().material.color = moonColor[2];
			moonLight.GetComponent<Renderer>().material.color = moonlightColor[2];
		}
		else{
			// Only on a Sunday does a non-holiday night get a random moon tint, from indices 3 to
			// 7, so both colour arrays need at least 8 entries.
			if(ww == (int)System.DayOfWeek.Sunday){
				i = Random.Range(3, 8);
				moon.GetComponent<Renderer>().material.color = moonColor[i];
				moonLight.GetComponent<Renderer>().material.color = moonlightColor[i];
			}
		}
		
		//house theme
		if(!isMalam){
			if(hh == 6 || hh == 17){ //pagi-sore
				houseBased.localScale = new Vector3(0.9f, 0.9f, 1);
			}
			else if(hh == 7 || hh == 16){ //siang-siang
				houseBased.localScale = new Vector3(0.8f, 0.8f, 1);
			}
			else if(hh == 8 || hh == 15){ //siang-siang
				houseBased.localScale = new Vector3(0.7f, 0.7f, 1);
			}
			else if(hh == 9 ||  hh == 14){ //siang-siang
				houseBased.localScale = new Vector3(0.6f, 0.6f, 1);
			}
			else if(hh == 10 || hh == 13){ //siang-siang
				houseBased.localScale = new Vector3(0.5f, 0.5f, 1);
			}
			else if(hh == 11){ //siang-siang
				houseBased.localScale = new Vector3(0.4f, 0.4f, 1);
			}
			else if(hh == 12){
				houseBased.gameObject.SetActive(false);
			}
		}
		
		// The cat appears on the listed themes or at any night hour.
		cat.gameObject.SetActive(whatTheme == theme.HALLOWEEN || whatTheme == theme.FRIDAYTHE13TH || whatTheme == theme.THE13TH || whatTheme == theme.FRIDAY || isMalam);
		if(cat.gameObject.activeInHierarchy){
			// Initial countdowns in seconds: the blink countdown runs from 5 to 15, and the tail
			// countdown is the square of 1 to 5, so it is one of 1, 4, 9, 16 or 25.
			catBlink = Random.Range(5, 16);
			catTail = Random.Range(1, 6);
			catTail *= catTail;
			
			catFrame = Random.Range(0, catSprite.Length);
			cat.sprite = catSprite[catFrame];
		}
	}
	
	// Update is called once per frame
	public void Update () {
		// The body runs once for each second passed; timer is a whole number of seconds for the
		// modulo schedules below, and moves on by one, so no second is skipped.
		if(Time.timeSinceLevelLoad - timer > 1){
			timer = Mathf.FloorToInt(timer);
			
			moon.transform.Rotate(0, 0, 0.5f);
			if(isMalam){
				// At night the light toggles at seconds 15 and 255 of every 300-second cycle, and
				// the door toggles at 45 and 105 of every 180, so it opens and then closes 60
				// seconds later. The house shakes at second 30 of every 120.
				if(timer % 300 == 15 || timer % 300 == 255) //lampu rumah
					StartCoroutine(SwitchHouseLight());
				if(timer % 180 == 45 || timer % 180 == 105) //pintu rumah
					StartCoroutine(SwitchHouseDoor(0.25f));
				if(timer % 120 == 30){
					if(UnityEngine.Random.Range(0, 2) == 0) //quake
						StartCoroutine(HouseQuake(2, 0.025f));
					else
						StartCoroutine(HouseQuake(4, 0.01f));
				}
					
			}
			
			if(cat.gameObject.activeInHierarchy){
				// A countdown of 0 starts the animation, which sets the countdown to -1. A
				// negative value is neither decremented nor restarted until the coroutine finishes
				// and re-rolls it.
				if(catBlink == 0)
					StartCoroutine(CatBlinking(UnityEngine.Random.Range(0, 6)));
				else if(catBlink > 0)
					catBlink--;
					
				if(catTail == 0)
					StartCoroutine(CatTailing(UnityEngine.Random.Range(1, 8)));
				else if(catTail > 0)
					catTail--;
			}
			
			// On each tick there is a 1-in-30 chance to shake the cross with 2, 4, 6 or 8 as its
			// strength. crossAnim blocks overlapping shakes. At night, one shake in five also
			// makes the cross fall.
			if(crossBased.activeInHierarchy && !crossAnim && UnityEngine.Random.Range(0, 30) == 0)
				StartCoroutine(CrossQuake(UnityEngine.Random.Range(1, 5) * 2, isMalam && UnityEngine.Random.Range(0, 5) == 0));
			
			timer += 1;
		}
			
	}
	
	/// <summary>
	/// Rocks by 0.5 degrees per step: 2 steps one way, then turns after every 4 steps. The step
	/// count 8 * ricther always splits as 2 + 4k + 2, so the house ends at its starting angle. For
	/// example, ricther 2 takes 16 steps, which is 0.4 seconds at 0.025.
	/// </summary>
	public IEnumerator HouseQuake(int ricther, float duration){
		float sign = 0.5f;
		int times = 2;
		for(int i = 0; i < 8 * ricther; i++){
			houseBased.Rotate(0, 0, sign);
			if(--times == 0){
				sign*=-1;
				times = 4;
			}
			yield return new WaitForSeconds(duration);
		}		
	}
	
	public IEnumerator SwitchHouseLight(){
		// The target state is the opposite of the current one. The light flickers and settles on
		// it after about 0.5 seconds.
		bool isOn = !houseLight.gameObject.activeInHierarchy;
		
		if(gmScript.isSound == 1){
			if(gmScript.isSound == 1){
				// The house source always plays clip 0 when sound is on; clip 1 is added on the
				// script's own source only when switching on.
				houseBased.GetComponent<AudioSource>().clip = houseAudio[0];
				houseBased.GetComponent<AudioSource>().Play();
			}
			if(isOn && gmScript.isSound == 1){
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
	
	public IEnumerator SwitchHouseDoor(float speed){
		// The door counts as open while doorLight is active. Opening plays clip 2 and closing
		// plays clip 3.
		bool isOpen = doorLight.gameObject.activeInHierarchy;
		
		// The else belongs to the inner if: the clip plays on this object's source if it is idle,
		// otherwise on the house's source if that one is idle, and not at all if both are busy.
		if(gmScript.isSound == 1)
			if(!GetComponent<AudioSource>().isPlaying){
				GetComponent<AudioSource>().clip = houseAudio[isOpen ? 3 : 2];
				GetComponent<AudioSource>().Play();
			}
			else if(!houseBased.GetComponent<AudioSource>().isPlaying){
				houseBased.GetComponent<AudioSource>().clip = houseAudio[isOpen ? 3 : 2];
				houseBased.GetComponent<AudioSource>().Play();
			}
		
		// Opening lights the doorway, steps the door through sprites 1 to 3 and then hides it.
		// Closing reverses this with sprites 2, 1 and 0. Each takes four waits of speed, so 1
		// second at 0.25.
		if(!isOpen){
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
		else{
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
	
	public IEnumerator CatTailing(int type){
		catTail = -1;
		
		// Steps through catSprite one frame at a time in a random direction and bounces at the
		// ends. With 3 sprites, frame 2 and way +1, frame 2 is shown first, the index becomes 3
		// and is clamped to 1 with way -1, so frame 1 is shown next.
		int way = UnityEngine.Random.Range(0, 2) * 2 - 1;
		for(int i = 0; i < type; i++){
			cat.sprite = catSprite[catFrame];
			catFrame += way;
			if(catFrame < 0){
				way = 1;
				catFrame = 0 + way;
			}
			else if(catFrame >= catSprite.Length){
				way = -1;
				catFrame = catSprite.Length - 1 + way;
			}
			yield return new WaitForSeconds(0.1f);
		}
			
		//catTail
		catTail = UnityEngine.Random.Range(1, 6);
		catTail *= catTail;
	}
	
	
	public IEnumerator CatBlinking(int type){
		catBlink = -1;
		
		// Type is drawn from 0 to 5, but only 0 (a slow eye change with a sound) and 1 (eyes
		// hidden for 0.2 seconds) animate. Every other value just re-rolls the countdown.
		if(type == 0){
			if(gmScript.isSound == 1)
				cat.GetComponent<AudioSource>().Play();
			catEyes.sprite = catEyesSprite[1];
			yield return new WaitForSeconds(0.1f);
			catEyes.sprite = catEyesSprite[2];
			
			yield return new WaitForSeconds(1);
			
			catEyes.sprite = catEyesSprite[1];
			yield return new WaitForSeconds(0.1f);
			catEyes.sprite = catEyesSprite[0];
		}
		else if(type == 1){
			catEyes.gameObject.SetActive(false);
			yield return new WaitForSeconds(0.2f);
			catEyes.gameObject.SetActive(true);
		}
			
		catBlink = UnityEngine.Random.Range(5, 16);
	}
	
	public IEnumerator CrossQuake(int ricther, bool isFall){
		float sign = 0.5f;
		int times = 2;
		crossAnim = true;
		for(int i = 0; i < 8 * ricther; i++){
			crossBased.transform.Rotate(0, 0, sign);
			if(--times == 0){
				sign*=-1;
				times = 4;
			}
			yield return new WaitForSeconds(0.025f);
		}
		
		// A fall turns the cross 40 degrees and lowers it by 2 units over 0.4 seconds, then
		// deactivates it, which also stops Update from starting any further shakes.
		if(isFall){
			for(int i = 0; i < 20; i++){
				crossBased.transform.Rotate(0, 0, -2);
				Vector3 crossPosition = crossBased.transform.localPosition;
				crossPosition.y = crossBased.transform.localPosition.y - 0.1f;
				crossBased.transform.localPosition = crossPosition;
				yield return new WaitForSeconds(0.02f);
			}
				
			crossBased.SetActive(false);
		}
			
		crossAnim = false;
		
	}
	
}
