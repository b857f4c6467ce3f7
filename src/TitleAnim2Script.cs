/*
 * Plays a timed title intro in which telrono fades in and rises, the presents text types out, pong
 * fades in, co and pong swing into place, head and sperm bounce, and then everything fades out
 * with tirai while the music crossfades to selectScript's audio. Init resets every element and
 * starts the sequence, and an outside caller must then call UpdateAnim once per frame, because
 * Update only handles the tap that skips ahead. One float, timer, drives everything: each
 * whole-number range of it selects one step, and each step advances timer by scaled
 * Time.deltaTime. A timer of -1 means idle, and the fade step (timer 10 to 11) returns it to -1
 * when done.
 */
using UnityEngine;

[System.Serializable]
public class TitleAnim2Script : MonoBehaviour {

	/// <summary>
	/// Only its audioSource volume and tiraiState are touched, both in the final fade step.
	/// </summary>
	public SelectManagerScript selectScript;
	public TextMesh textPresent;
	public Renderer tirai, telrono, co;
	public SpriteRenderer head;
	public Renderer pong, sperm;
	public Sprite wink;
	
	/// <summary>
	/// timer selects the current step in UpdateAnim. Negative means idle, so no branch matches.
	/// tempFloat and tempInt are per-frame scratch values shared by all branches.
	/// </summary>
	float timer = -1, tempFloat;
	int tempInt;
	/// <summary>
	/// Revealed one character at a time during timer 2.5 to 3. Init swaps in the Indonesian text
	/// when the system language is Indonesian.
	/// </summary>
	string presents = "P r e s e n t s";
	/// <summary>
	/// Read from PlayerPrefs in Init, where 1 means enabled and a missing key counts as 1. Every
	/// sound and vibration call checks these.
	/// </summary>
	int isVibrate, isSound;
	bool isMobomarket;
	
	/// <summary>
	/// Keeps UpdateAnim idle until Init runs.
	/// </summary>
	public void Awake() {
		timer = -1;
	}
	
	public void Start() {}
	
	public void Init () {
		if (Application.systemLanguage == SystemLanguage.Indonesian)
			presents = "Mempersembahkan";
		
		isVibrate = PlayerPrefs.GetInt("isVibrate", 1);
		isSound = PlayerPrefs.GetInt("isSound", 1);
		
		// Plays this object's AudioSource, the intro track that the final step fades out.
		if (isSound == 1)
			GetComponent<AudioSource>().Play();
		
		timer = 0;
		// These resets place each element at the start value its step expects: telrono at y 0 and
		// transparent, co at (-5, 0), head at y -8 offscreen, pong at x 0 and transparent, and
		// sperm at (-5.5, -3).
		Vector3 telronoLocalPosition = telrono.transform.localPosition;
		telronoLocalPosition.y = 0;
		telrono.transform.localPosition = telronoLocalPosition;
		Color telronoColor = telrono.material.color;
		telronoColor.a = 0;
		telrono.material.color = telronoColor;
		textPresent.text = "";
		
		Vector3 coLocalPosition = co.transform.localPosition;
		coLocalPosition.x = -5;
		co.transform.localPosition = coLocalPosition;
		coLocalPosition = co.transform.localPosition;
		coLocalPosition.y = 0;
		co.transform.localPosition = coLocalPosition;
		
		Vector3 headLocalPosition = head.transform.localPosition;
		headLocalPosition.y = -8;
		head.transform.localPosition = headLocalPosition;
		
		Vector3 pongLocalPosition = pong.transform.localPosition;
		pongLocalPosition.x = 0;
		pong.transform.localPosition = pongLocalPosition;
		Color pongColor = pong.material.color;
		pongColor.a = 0;
		pong.material.color = pongColor;
		
		Vector3 spermLocalPosition = sperm.transform.localPosition;
		spermLocalPosition.x = -5.5f;
		sperm.transform.localPosition = spermLocalPosition;
		spermLocalPosition = sperm.transform.localPosition;
		spermLocalPosition.y = -3;
		sperm.transform.localPosition = spermLocalPosition;
		
		// Returning from a game jumps straight to the fade step, timer 10. The flag is cleared so
		// the next Init plays the full intro.
		if (PlayerPrefs.GetInt("isBackFromGame", 0)==0) {
			timer=0;
		} else {
			timer=10;
			PlayerPrefs.SetInt("isBackFromGame", 0);
		}
	}
	
	public void UpdateAnim () {
		if (timer >= 0 && timer < 1) {
			// Mathf.Lerp clamps its t, so alpha stays within 0 to 1. At half speed this fade takes
			// about two seconds.
			float a = Mathf.Lerp(0, 1, timer);
			Color telronoColor = telrono.material.color;
			telronoColor.a = a;
			telrono.material.color = telronoColor;
			timer += Time.deltaTime * 0.5f;
			// The last frame's alpha came from the timer value before it was incremented, so the
			// alpha is pinned to exactly 1 here.
			if (timer >= 1) {
				telronoColor = telrono.material.color;
				telronoColor.a = 1;
				telrono.material.color = telronoColor;
			}
		}
		else if (timer >= 1 && timer < 2) {
			// A one-second hold at full speed.
			timer += Time.deltaTime;
		}
		else if (timer >= 2 && timer < 3) {
			tempFloat = timer - 2;
			// telrono rises from y 0 to 2 over this step. In its second half the text is typed out
			// as well.
			float y = Mathf.Lerp(0, 2, tempFloat);
			Vector3 telronoLocalPosition = telrono.transform.localPosition;
			telronoLocalPosition.y = y;
			telrono.transform.localPosition = telronoLocalPosition;
			if (timer >= 2.5f && timer < 3) {
				tempFloat = (timer - 2.5f) * 2;
				// Maps the half-step to a prefix length. For example, at timer 2.75, tempFloat is
				// 0.5; a 15-character string gives Lerp 7.5, which is truncated to 7 characters.
				// Clamping keeps tempInt within 0 to Length, so Substring stays in range.
				tempInt = (int) Mathf.Lerp(0, presents.Length, tempFloat);
				textPresent.text = presents.Substring(0, tempInt);
			}
			timer += Time.deltaTime * 0.5f;
			if (timer >= 3) {
				telronoLocalPosition = telrono.transform.localPosition;
				telronoLocalPosition.y = 2;
				telrono.transform.localPosition = telronoLocalPosition;
				// Writes the final values so the text is complete even if the last frame skipped
				// past 3.
				textPresent.text = presents;
			}
		}
		else if (timer >= 3 && timer < 4) {
			tempFloat = timer - 3;
			// The text drifts up from -0.9 to -0.7 while pong fades in, each taking about two
			// seconds.
			float y = Mathf.Lerp(-0.9f, -0.7f, tempFloat);
			Vector3 textPresentLocalPosition = textPresent.transform.localPosition;
			textPresentLocalPosition.y = y;
			textPresent.transform.localPosition = textPresentLocalPosition;
			float a = Mathf.Lerp(0, 1, tempFloat);
			Color pongColor = pong.material.color;
			pongColor.a = a;
			pong.material.color = pongColor;
			timer += Time.deltaTime * 0.5f;
			if (timer >= 4) {
				pongColor = pong.material.color;
				pongColor.a = 1;
				pong.material.color = pongColor;
			}
		}
		else if (timer >= 4 && timer < 5) {
			// For most of this step, co swings along an arc from (-5, 0) to (-1, -3) while its
			// rotation unwinds from -45 to 0 degrees.
			if (timer < 4.9f) {
				tempFloat = timer - 4;
				co.transform.localPosition = Vector3.Slerp(new Vector3(-5, 0, -1), new Vector3(-1, -3, -1), tempFloat);
				co.transform.rotation = Quaternion.Lerp(Quaternion.Euler(0, 0, -45), Quaternion.Euler(0, 0, 0), tempFloat);
			}
			else {
				// For any timer above 4.9, this product equals 1, so these moves snap to their end
				// values: co at (-2, -3) tilted 10 degrees, and pong at x 1 tilted -8 degrees.
				tempFloat = (timer - 4.9f) * (1 / (timer - 4.9f));
				co.transform.localPosition = Vector3.Slerp(co.transform.localPosition, new Vector3(-2, -3, -1), tempFloat);
				co.transform.rotation = Quaternion.Lerp(Quaternion.Euler(0, 0, 0), Quaternion.Euler(0, 0, 10), tempFloat);
				
				float x = Mathf.Lerp(0, 1, tempFloat);
				Vector3 pongLocalPosition = pong.transform.localPosition;
				pongLocalPosition.x = x;
				pong.transform.localPosition = pongLocalPosition;
				pong.transform.rotation = Quaternion.Lerp(Quaternion.Euler(0, 0, 0), Quaternion.Euler(0, 0, -8), tempFloat);
			}
			// From here on, timer advances twice as fast, so each whole-number step lasts about
			// half a second.
			timer += Time.deltaTime * 2;
			// The second condition is true only on the frame where timer crosses 4.9, so the sound
			// and vibration fire once.
			if (timer >= 4.9f && timer - Time.deltaTime * 2 < 4.9f) {
				if (isSound == 1)
					sperm.GetComponent<AudioSource>().Play();
				if (isVibrate == 1)
					Handheld.Vibrate();
			}
			// On the next frame timer is 5 or more, so this branch is left and head's sound plays
			// only once. The checks at 6 and 7 work the same way.
			if (timer >= 5) {
				if (isSound == 1)
					head.GetComponent<AudioSource>().Play();
			}
		}
		else if (timer >= 5 && timer < 6) {
			tempFloat = timer - 5;
			// sperm moves along one arc over the whole step. The two half-steps below rescale t by
			// 2, so head rises then falls within the same span.
			sperm.transform.localPosition = Vector3.Slerp(new Vector3(-5.5f, -3, -3.5f), new Vector3(-4, -2.5f, -3.5f), tempFloat);
			if (timer < 5.5f) {
				tempFloat = (timer - 5) * 2;
				co.transform.rotation = Quaternion.Lerp(Quaternion.Euler(0, 0, 10), Quaternion.Euler(0, 0, 0), tempFloat);
				pong.transform.rotation = Quaternion.Lerp(Quaternion.Euler(0, 0, -8), Quaternion.Euler(0, 0, 0), tempFloat);
				
				float y = Mathf.Lerp(-8, -1.5f, tempFloat);
				Vector3 headLocalPosition = head.transform.localPosition;
				headLocalPosition.y = y;
				head.transform.localPosition = headLocalPosition;
			}
			else {
				tempFloat = (timer - 5.5f) * 2;
				float y = Mathf.Lerp(-1.5f, -2.7f, tempFloat);
				Vector3 headLocalPosition = head.transform.localPosition;
				headLocalPosition.y = y;
				head.transform.localPosition = headLocalPosition;
			}
			timer += Time.deltaTime * 2;
			if (timer >= 6) {
				if (isSound == 1)
					head.GetComponent<AudioSource>().Play();
			}
		}
		else if (timer >= 6 && timer < 7) {
			tempFloat = timer - 6;
			sperm.transform.localPosition = Vector3.Slerp(new Vector3(-4, -2.5f, -3.5f), new Vector3(-2.5f, -3, -3.5f), tempFloat);
			if (timer < 6.5f) {
				tempFloat = (timer - 6) * 2;
				
				float y = Mathf.Lerp(-3, -2.9f, tempFloat);
				Vector3 coLocalPosition = co.transform.localPosition;
				coLocalPosition.y = y;
				co.transform.localPosition = coLocalPosition;
				Vector3 pongLocalPosition = pong.transform.localPosition;
				// pong's y is copied from co's y on every frame, so the two bob together.
				pongLocalPosition.y = co.transform.localPosition.y;
				pong.transform.localPosition = pongLocalPosition;
				
				float y2 = Mathf.Lerp(-2.7f, -1.5f, tempFloat);
				Vector3 headLocalPosition = head.transform.localPosition;
				headLocalPosition.y = y2;
				head.transform.localPosition = headLocalPosition;
			}
			else {
				tempFloat = (timer - 6.5f) * 2;
				float y = Mathf.Lerp(-2.9f, -2.8f, tempFloat);
				Vector3 coLocalPosition = co.transform.localPosition;
				coLocalPosition.y = y;
				co.transform.localPosition = coLocalPosition;
				Vector3 pongLocalPosition = pong.transform.localPosition;
				pongLocalPosition.y = co.transform.localPosition.y;
				pong.transform.localPosition = pongLocalPosition;
				
				// Each bounce lands head a little higher: at -2.7, then -2.55, then -2.4.
				float y2 = Mathf.Lerp(-1.5f, -2.55f, tempFloat);
				Vector3 headLocalPosition = head.transform.localPosition;
				headLocalPosition.y = y2;
				head.transform.localPosition = headLocalPosition;
			}
			timer += Time.deltaTime * 2;
			if (timer >= 7) {
				if (isSound == 1)
					head.GetComponent<AudioSource>().Play();
			}
		}
		else if (timer >= 7 && timer < 8) {
			tempFloat = timer - 7;
			sperm.transform.localPosition = Vector3.Slerp(new Vector3(-2.5f, -3, -3.5f), new Vector3(-1, -3.5f, -3.5f), tempFloat);
			if (timer < 7.5f) {
				tempFloat = (timer - 7) * 2;
				
				float y = Mathf.Lerp(-2.8f, -2.7f, tempFloat);
				Vector3 coLocalPosition = co.transform.localPosition;
				coLocalPosition.y = y;
				co.transform.localPosition = coLocalPosition;
				Vector3 pongLocalPosition = pong.transform.localPosition;
				pongLocalPosition.y = co.transform.localPosition.y;
				pong.transform.localPosition = pongLocalPosition;
				
				float y2 = Mathf.Lerp(-2.7f, -1.5f, tempFloat);
				Vector3 headLocalPosition = head.transform.localPosition;
				headLocalPosition.y = y2;
				head.transform.localPosition = headLocalPosition;
			}
			else {
				tempFloat = (timer - 7.5f) * 2;
				float y = Mathf.Lerp(-2.7f, -2.6f, tempFloat);
				Vector3 coLocalPosition = co.transform.localPosition;
				coLocalPosition.y = y;
				co.transform.localPosition = coLocalPosition;
				Vector3 pongLocalPosition = pong.transform.localPosition;
				pongLocalPosition.y = co.transform.localPosition.y;
				pong.transform.localPosition = pongLocalPosition;
				
				float y2 = Mathf.Lerp(-1.5f, -2.4f, tempFloat);
				Vector3 headLocalPosition = head.transform.localPosition;
				headLocalPosition.y = y2;
				head.transform.localPosition = headLocalPosition;
			}
			timer += Time.deltaTime * 2;
		}
		else if (timer >= 8 && timer < 9) {
			tempFloat = timer - 8;
			head.transform.rotation = Quaternion.Lerp(Quaternion.Euler(0, 0, 0), 
				Quaternion.Euler(0, 0, -10), tempFloat);
			sperm.transform.localPosition = Vector3.Slerp(new Vector3(-1, -3.5f, -3.5f), new Vector3(0.5f, -3, -3.5f), tempFloat);
			timer += Time.deltaTime * 2;
			// head switches to the wink sprite as this step ends.
			if (timer >= 9)
				head.sprite = wink;
		}
		else if (timer >= 9 && timer < 10) {
			if (timer < 9.5f) {
				tempFloat = (timer - 9) * 2;
				sperm.transform.localPosition = Vector3.Slerp(new Vector3(0.5f, -3, -3.5f), 
				new Vector3(1.25f, -2.5f, -3.5f), tempFloat);
			}
			else {
				tempFloat = (timer - 9.5f) * 2;
				sperm.transform.localPosition = Vector3.Slerp(new Vector3(1.25f, -2.5f, -3.5f), 
				new Vector3(2, -3, -3.5f), tempFloat);
			}
			timer += Time.deltaTime * 2;
		}
		else if (timer >= 10 && timer < 11) {
			// timer does not advance in this branch. The step ends only through the else branch,
			// once tirai's alpha reaches 0. The volume drops 0.4 per second; for example, starting
			// at 1, after one second it is 0.6 and selectScript's volume is 0.4.
			GetComponent<AudioSource>().volume -= Time.deltaTime * 0.4f;
			selectScript.audioSource.volume = 1 - GetComponent<AudioSource>().volume;
			if (tirai.material.color.a > 0) {
				float a = tirai.material.color.a - Time.deltaTime * 0.4f;
				Color tiraiColor = tirai.material.color;
				tiraiColor.a = a;
				tirai.material.color = tiraiColor;
				// Every other element's alpha is capped at tirai's alpha, so elements that are
				// already fainter keep their alpha until tirai falls below it.
				if (tirai.material.color.a < telrono.material.color.a) {
					Color telronoColor = telrono.material.color;
					telronoColor.a = tirai.material.color.a;
					telrono.material.color = telronoColor;
				}
				if (tirai.material.color.a < textPresent.color.a) {
					Color textPresentColor = textPresent.color;
					textPresentColor.a = tirai.material.color.a;
					textPresent.color = textPresentColor;
				}
				if (tirai.material.color.a < co.material.color.a) {
					Color coColor = co.material.color;
					coColor.a = tirai.material.color.a;
					co.material.color = coColor;
				}
				if (tirai.material.color.a < head.material.color.a) {
					Color headColor = head.material.color;
					headColor.a = tirai.material.color.a;
					head.material.color = headColor;
				}
				if (tirai.material.color.a < pong.material.color.a) {
					Color pongColor = pong.material.color;
					pongColor.a = tirai.material.color.a;
					pong.material.color = pongColor;
				}
				if (tirai.material.color.a < sperm.material.color.a) {
					Color spermColor = sperm.material.color;
					spermColor.a = tirai.material.color.a;
					sperm.material.color = spermColor;
				}
			}
			else {
				// Once tirai is fully transparent, all elements are hidden and the final volumes
				// are set exactly, instead of relying on the last decrement.
				tirai.gameObject.SetActive(false);
				telrono.gameObject.SetActive(false);
				textPresent.gameObject.SetActive(false);
				co.gameObject.SetActive(false);
				head.gameObject.SetActive(false);
				pong.gameObject.SetActive(false);
				sperm.gameObject.SetActive(false);
				
				GetComponent<AudioSource>().volume = 0;
				selectScript.audioSource.volume = 1;
				
				// Returns to idle so UpdateAnim stops, and resets selectScript.tiraiState to 0.
				timer = -1;
				selectScript.tiraiState = 0;
			}
		}
	}
	
	

	// Update is called once per frame
	public void Update () {
		
		// A click or tap after telrono has faded in jumps to the fade step. While idle, timer is
		// -1, so the check does nothing.
		if (timer >= 1 && Input.GetMouseButtonDown(0)) {
			timer = 10;
		}
	}
	
	public void Main() {}
}
