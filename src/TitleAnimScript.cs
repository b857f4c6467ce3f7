/*
 * Plays the intro title sequence as a state machine driven by one float, timer, whose whole-number
 * band picks which step runs on each UpdateAnim call. Init must run first: it reads the sound and
 * vibration settings, starts this object's audio, puts each renderer in its starting pose and sets
 * timer to 0. Awake leaves timer at -1, so UpdateAnim does nothing before Init. Bands advance at
 * different speeds, and each step moves pieces, fades them, types text or plays gmScript's sounds.
 * When the tirai renderer has faded out, the pieces are hidden, timer returns to -1, and
 * gmScript.SetStart then bcScript.SetBuyCurrency are called.
 */
using UnityEngine;

[System.Serializable]
public class TitleAnimScript : MonoBehaviour
{
	/* ************************************************** */
	// TitleAnimScript
	// > TitleAnimScript [MonoBehaviour]
	// - Awake() : void
	// - Start() : void
	// - Init() : void
	// - UpdateAnim() : void
	// - Update() : void
	/* ************************************************** */

	#region TitleAnimScript [MonoBehaviour]
	public GameManagerScript gmScript;
	/// <summary>
	/// Its SetBuyCurrency is called once, right after gmScript.SetStart, when the closing fade
	/// finishes.
	/// </summary>
	public BuyCurrencyScript bcScript;

	public TextMesh textPresent;

	/// <summary>
	/// tirai's alpha drives the closing fade: the other pieces are clamped down to it, and once it
	/// reaches zero they are hidden and tirai is reparented under gmScript.
	/// </summary>
	public Renderer tirai;
	public Renderer telrono;
	public Renderer co;
	public SpriteRenderer head;
	public Renderer pong;
	public Renderer sperm;

	/// <summary>
	/// Sprite given to head on the frame timer reaches 9.
	/// </summary>
	public Sprite wink;

	public Renderer mobomarket;
	public Renderer baidu;

	/// <summary>
	/// Phase clock: -1 is idle, and 0 to 10 are the animation steps. The 10 to 11 band holds the
	/// fade without advancing timer. Up to 4 it grows at half or full speed and from 4 on at double
	/// speed, so reaching 10 takes about 2+1+2+2+3 = 10 seconds.
	/// </summary>
	float timer;
	/// <summary>
	/// tempFloat and tempInt are per-frame scratch values; nothing reads them across frames.
	/// </summary>
	float tempFloat;
	int tempInt;
	string presents;
	int isVibrate, isSound;
	/// <summary>
	/// When true, the two extra renderers are shown in Init and follow telrono's alpha during the
	/// fade-in and the closing fade.
	/// </summary>
	bool isMobomarket;

	public TitleAnimScript()
	{
		// Default text typed out in the 2.5 to 3 band; the spaces count as characters, 15 in all.
		presents = "P r e s e n t s";
	}

	public void Awake()
	{
		// No band matches a negative timer, so UpdateAnim stays idle until Init sets 0.
		timer = -1;
	}
	public void Start()
	{

	}
	public void Init()
	{
		// Replaces the default text when the device language is Indonesian; the typing step reads
		// presents.Length, so either string types out fully.
		if (Application.systemLanguage == SystemLanguage.Indonesian)
			presents = "Mempersembahkan";

		// Both settings default to 1 (on) when the key was never saved; they are read once here
		// and used for the whole sequence.
		isVibrate = PlayerPrefs.GetInt("isVibrate", 1);
		isSound = PlayerPrefs.GetInt("isSound", 1);

		// The intro clip plays from this object's AudioSource, whose volume is lowered again in
		// the closing fade.
		if (isSound == 1)
			GetComponent<AudioSource>().Play();

		// Starting timer at 0 arms UpdateAnim. The lines below put each piece in the pose its
		// first band expects, for example co off to the left at x -5 and head below at y -8.
		timer = 0;
		telrono.transform.localPosition = new Vector3(telrono.transform.localPosition.x, 0, telrono.transform.localPosition.z);
		telrono.material.color = new Color(telrono.material.color.r, telrono.material.color.g, telrono.material.color.b, 0);
		textPresent.text = string.Empty;

		co.transform.localPosition = new Vector3(-5, 0, co.transform.localPosition.z);

		head.transform.localPosition = new Vector3(head.transform.localPosition.x, -8, head.transform.localPosition.z);

		pong.transform.localPosition = new Vector3(0, pong.transform.localPosition.y, pong.transform.localPosition.z);
		pong.material.color = new Color(pong.material.color.r, pong.material.color.g, pong.material.color.b, 0);

		sperm.transform.localPosition = new Vector3(-5.5f, -3, sperm.transform.localPosition.z);

		if (isMobomarket)
		{
			mobomarket.material.color = new Color(mobomarket.material.color.r, mobomarket.material.color.g, mobomarket.material.color.b, 0);
			mobomarket.gameObject.SetActive(true);
			baidu.material.color = new Color(baidu.material.color.r, baidu.material.color.g, baidu.material.color.b, 0);
			baidu.gameObject.SetActive(true);
		}
	}

	public void UpdateAnim()
	{
		// Band 0 to 1 fades telrono in. Lerp(0,1,t) equals t here, and at a rate of 0.5 per second
		// the fade takes two seconds.
		if ((timer >= 0) && (timer < 1))
		{
			float _tempFloat = Mathf.Lerp(0, 1, timer);
			telrono.material.color = new Color(telrono.material.color.r, telrono.material.color.g, telrono.material.color.b, _tempFloat);
			timer += Time.deltaTime * 0.5f;

			// Forces alpha to exactly 1 on the frame the band ends, because the last Lerp used the
			// timer from before the increment.
			if (timer >= 1)
				telrono.material.color = new Color(telrono.material.color.r, telrono.material.color.g, telrono.material.color.b, 1);

			if (isMobomarket)
			{
				mobomarket.material.color = new Color(mobomarket.material.color.r, mobomarket.material.color.g, mobomarket.material.color.b, telrono.material.color.a);
				baidu.material.color = new Color(baidu.material.color.r, baidu.material.color.g, baidu.material.color.b, telrono.material.color.a);
			}
		}
		else
		{
			// Band 1 to 2 holds still for one second.
			if ((timer >= 1) && (timer < 2))
			{
				timer += Time.deltaTime;
			}
			else
			{
				// Band 2 to 3 (two seconds) raises telrono from y 0 to 2; its second half types
				// out presents.
				if ((timer >= 2) && (timer < 3))
				{
					tempFloat = timer - 2;
					float _tempFloat = Mathf.Lerp(0, 2, tempFloat);
					telrono.transform.localPosition = new Vector3(telrono.transform.localPosition.x, _tempFloat, telrono.transform.localPosition.z);

					if ((timer >= 2.5f) && (timer < 3))
					{
						tempFloat = ((timer - 2.5f) * 2);
						// Example: at timer 2.75, tempFloat is 0.5, and the 15-character default
						// gives Lerp 7.5, truncated to 7, which shows "P r e s". Lerp clamps to
						// the length, so Substring never overruns.
						tempInt = (int)Mathf.Lerp(0, presents.Length, tempFloat);

						textPresent.text = presents.Substring(0, tempInt);
					}

					timer += Time.deltaTime * 0.5f;

					// Pins the end values so that a large last frame step cannot leave the logo
					// short of y 2 or the text only partly typed.
					if (timer >= 3)
					{
						telrono.transform.localPosition = new Vector3(telrono.transform.localPosition.x, 2, telrono.transform.localPosition.z);

						textPresent.text = presents;
					}
				}
				else
				{
					// Band 3 to 4 (two seconds) lifts the text from y -0.9 to -0.7 and fades pong
					// in, ending at full alpha.
					if ((timer >= 3) && (timer < 4))
					{
						tempFloat = timer - 3;
						float _tempFloat = Mathf.Lerp(-0.9f, -0.7f, tempFloat);
						textPresent.transform.localPosition = new Vector3(textPresent.transform.localPosition.x, _tempFloat, textPresent.transform.localPosition.z);

						_tempFloat = Mathf.Lerp(0, 1, tempFloat);
						pong.material.color = new Color(pong.material.color.r, pong.material.color.g, pong.material.color.b, _tempFloat);

						timer += Time.deltaTime * 0.5f;

						if (timer >= 4)
							pong.material.color = new Color(pong.material.color.r, pong.material.color.g, pong.material.color.b, 1);
					}
					else
					{
						// Band 4 to 5 runs at double speed (half a second) and is split at 4.9.
						// Before 4.9, co swings from (-5,0,-1) toward (-1,-3,-1) while turning
						// upright from -45 degrees.
						if ((timer >= 4) && (timer < 5))
						{
							if (timer < 4.9f)
							{
								tempFloat = timer - 4;
								co.transform.localPosition = Vector3.Slerp(new Vector3(-5, 0, -1), new Vector3(-1, -3, -1), tempFloat);
								co.transform.rotation = Quaternion.Lerp(Quaternion.Euler(0, 0, -45), Quaternion.Euler(0, 0, 0), tempFloat);
							}
							else
							{
								// The product is 1 for any timer above 4.9, so co and pong jump
								// straight to their end poses for the rest of this band.
								tempFloat = ((timer - 4.9f) * (1 / (timer - 4.9f)));
								co.transform.localPosition = Vector3.Slerp(co.transform.localPosition, new Vector3(-2, -3, -1), tempFloat);
								co.transform.rotation = Quaternion.Lerp(Quaternion.Euler(0, 0, 0), Quaternion.Euler(0, 0, 10), tempFloat);
							}

							float _tempFloat = Mathf.Lerp(0, 1, tempFloat);
							pong.transform.localPosition = new Vector3(_tempFloat, pong.transform.localPosition.y, pong.transform.localPosition.z);
							pong.transform.rotation = Quaternion.Lerp(Quaternion.Euler(0, 0, 0), Quaternion.Euler(0, 0, -8), tempFloat);

							// The crossing checks below compare the new timer with its value
							// before this double-speed increment.
							timer += Time.deltaTime * 2;

							// Only the frame that crosses 4.9 plays the spirit sound and vibrates;
							// the frame that crosses 5 plays the pocong sound.
							if ((timer >= 4.9f) && (timer - Time.deltaTime * 2 < 4.9f))
							{
								if (isSound == 1)
								{
									gmScript.spiritBall.GetComponent<AudioSource>().clip = gmScript.spiritAudio[1];
									gmScript.spiritBall.GetComponent<AudioSource>().Play();
								}
								if (isVibrate == 1)
									Handheld.Vibrate();
							}
							// The next frame falls into the 5 to 6 band, so this sound plays only
							// on the frame timer first reaches 5; the same pattern repeats at 6
							// and 7.
							if ((timer >= 5) && (isSound == 1))
							{
								gmScript.pocong.GetComponent<AudioSource>().clip = gmScript.pocongAudio[1];
								gmScript.pocong.GetComponent<AudioSource>().Play();
							}
						}
						else
						{
							// Bands 5 to 9 move sperm along a chain of Slerp segments, each ending
							// where the next band's segment starts, so its path stays continuous.
							if ((timer >= 5) && (timer < 6))
							{
								tempFloat = timer - 5;
								sperm.transform.localPosition = Vector3.Slerp(new Vector3(-5.5f, -3, -3.5f), new Vector3(-4, -2.5f, -3.5f), tempFloat);

								if (timer < 5.5f)
								{
									tempFloat = ((timer - 5) * 2);
									co.transform.rotation = Quaternion.Lerp(Quaternion.Euler(0, 0, 10), Quaternion.Euler(0, 0, 0), tempFloat);
									pong.transform.rotation = Quaternion.Lerp(Quaternion.Euler(0, 0, -8), Quaternion.Euler(0, 0, 0), tempFloat);

									// In the first half, co and pong turn back upright while head
									// rises from -8 to -1.5; the second half drops head to -2.7.
									// The next two bands repeat this bob with smaller offsets.
									float _tempFloat = Mathf.Lerp(-8, -1.5f, tempFloat);
									head.transform.localPosition = new Vector3(head.transform.localPosition.x, _tempFloat, head.transform.localPosition.z);
								}
								else
								{
									tempFloat = ((timer - 5.5f) * 2);

									float _tempFloat = Mathf.Lerp(-1.5f, -2.7f, tempFloat);
									head.transform.localPosition = new Vector3(head.transform.localPosition.x, _tempFloat, head.transform.localPosition.z);
								}

								timer += Time.deltaTime * 2;

								if ((timer >= 6) && (isSound == 1))
								{
									gmScript.pocong.GetComponent<AudioSource>().clip = gmScript.pocongAudio[1];
									gmScript.pocong.GetComponent<AudioSource>().Play();
								}
							}
							else
							{
								if ((timer >= 6) && (timer < 7))
								{
									tempFloat = timer - 6;
									sperm.transform.localPosition = Vector3.Slerp(new Vector3(-4, -2.5f, -3.5f), new Vector3(-2.5f, -3, -3.5f), tempFloat);

									if (timer < 6.5f)
									{
										tempFloat = ((timer - 6) * 2);
										float _tempFloat = Mathf.Lerp(-3, -2.9f, tempFloat);
										co.transform.localPosition = new Vector3(co.transform.localPosition.x, _tempFloat, co.transform.localPosition.z);

										// pong's y is copied from co's after co moves, so the two
										// rise and settle together; the 7 to 8 band pairs them the
										// same way.
										pong.transform.localPosition = new Vector3(pong.transform.localPosition.x, co.transform.localPosition.y, pong.transform.localPosition.z);

										_tempFloat = Mathf.Lerp(-2.7f, -1.5f, tempFloat);
										head.transform.localPosition = new Vector3(head.transform.localPosition.x, _tempFloat, head.transform.localPosition.z);
									}
									else
									{
										tempFloat = ((timer - 6.5f) * 2);

										float _tempFloat = Mathf.Lerp(-2.9f, -2.8f, tempFloat);
										co.transform.localPosition = new Vector3(co.transform.localPosition.x, _tempFloat, co.transform.localPosition.z);

										pong.transform.localPosition = new Vector3(pong.transform.localPosition.x, co.transform.localPosition.y, pong.transform.localPosition.z);

										_tempFloat = Mathf.Lerp(-1.5f, -2.55f, tempFloat);
										head.transform.localPosition = new Vector3(head.transform.localPosition.x, _tempFloat, head.transform.localPosition.z);
									}

									timer += Time.deltaTime * 2;

									if ((timer >= 7) && (isSound == 1))
									{
										gmScript.pocong.GetComponent<AudioSource>().clip = gmScript.pocongAudio[1];
										gmScript.pocong.GetComponent<AudioSource>().Play();
									}
								}
								else
								{
									if ((timer >= 7) && (timer < 8))
									{
										tempFloat = timer - 7;
										sperm.transform.localPosition = Vector3.Slerp(new Vector3(-2.5f, -3, -3.5f), new Vector3(-1, -3.5f, -3.5f), tempFloat);

										if (timer < 7.5f)
										{
											tempFloat = ((timer - 7) * 2);
											float _tempFloat = Mathf.Lerp(-2.8f, -2.7f, tempFloat);
											co.transform.localPosition = new Vector3(co.transform.localPosition.x, _tempFloat, co.transform.localPosition.z);

											pong.transform.localPosition = new Vector3(pong.transform.localPosition.x, co.transform.localPosition.y, pong.transform.localPosition.z);

											_tempFloat = Mathf.Lerp(-2.7f, -1.5f, tempFloat);
											head.transform.localPosition = new Vector3(head.transform.localPosition.x, _tempFloat, head.transform.localPosition.z);
										}
										else
										{
											tempFloat = ((timer - 7.5f) * 2);

											float _tempFloat = Mathf.Lerp(-2.7f, -2.6f, tempFloat);
											co.transform.localPosition = new Vector3(co.transform.localPosition.x, _tempFloat, co.transform.localPosition.z);

											pong.transform.localPosition = new Vector3(pong.transform.localPosition.x, co.transform.localPosition.y, pong.transform.localPosition.z);

											_tempFloat = Mathf.Lerp(-1.5f, -2.4f, tempFloat);
											head.transform.localPosition = new Vector3(head.transform.localPosition.x, _tempFloat, head.transform.localPosition.z);
										}

										timer += Time.deltaTime * 2;
									}
									else
									{
										if ((timer >= 8) && (timer < 9))
										{
											tempFloat = timer - 8;
											head.transform.rotation = Quaternion.Lerp(Quaternion.Euler(0, 0, 0), Quaternion.Euler(0, 0, -10), tempFloat);
											sperm.transform.localPosition = Vector3.Slerp(new Vector3(-1, -3.5f, -3.5f), new Vector3(0.5f, -3, -3.5f), tempFloat);

											timer += Time.deltaTime * 2;

											// The wink swap happens once, on the frame timer
											// reaches 9; a tap that skips past this band leaves
											// head's original sprite.
											if (timer >= 9)
												head.sprite = wink;
										}
										else
										{
											if ((timer >= 9) && (timer < 10))
											{
												if (timer < 9.5f)
												{
													tempFloat = ((timer - 9) * 2);
													sperm.transform.localPosition = Vector3.Slerp(new Vector3(0.5f, -3, -3.5f), new Vector3(1.25f, -2.5f, -3.5f), tempFloat);
												}
												else
												{
													tempFloat = ((timer - 9.5f) * 2);
													sperm.transform.localPosition = Vector3.Slerp(new Vector3(1.25f, -2.5f, -3.5f), new Vector3(2, -3, -3.5f), tempFloat);
												}

												timer += Time.deltaTime * 2;
											}
											else
											{
												if ((timer >= 10) && (timer < 11))
												{
													// Lowers this object's audio volume by 0.4 per
													// second, alongside the visual fade.
													GetComponent<AudioSource>().volume = GetComponent<AudioSource>().volume - Time.deltaTime * 0.4f;

													// Timer does not advance in this band, so the fade
													// lasts until tirai's alpha is spent: at 0.5 per
													// second from an alpha of 1, that takes about two
													// seconds.
													if (tirai.material.color.a > 0)
													{
														float _tempFloat = tirai.material.color.a - Time.deltaTime * 0.5f;
														tirai.material.color = new Color(tirai.material.color.r, tirai.material.color.g, tirai.material.color.b, _tempFloat);

														// Each alpha is only lowered to tirai's, never
														// raised, so pieces that are already more
														// transparent keep their value, and all of them
														// reach zero together.
														if (tirai.material.color.a < telrono.material.color.a)
														{
															telrono.material.color = new Color(telrono.material.color.r, telrono.material.color.g, telrono.material.color.b, tirai.material.color.a);
														}

														if (tirai.material.color.a < textPresent.color.a)
														{
															textPresent.color = new Color(textPresent.color.r, textPresent.color.g, textPresent.color.b, tirai.material.color.a);
														}

														if (tirai.material.color.a < co.material.color.a)
														{
															co.material.color = new Color(co.material.color.r, co.material.color.g, co.material.color.b, tirai.material.color.a);
														}

														if (tirai.material.color.a < head.material.color.a)
														{
															head.material.color = new Color(head.material.color.r, head.material.color.g, head.material.color.b, tirai.material.color.a);
														}

														if (tirai.material.color.a < pong.material.color.a)
														{
															pong.material.color = new Color(pong.material.color.r, pong.material.color.g, pong.material.color.b, tirai.material.color.a);
														}

														if (tirai.material.color.a < sperm.material.color.a)
														{
															sperm.material.color = new Color(sperm.material.color.r, sperm.material.color.g, sperm.material.color.b, tirai.material.color.a);
														}

														// The two extra renderers copy telrono's alpha,
														// which by this point has been clamped to tirai's.
														if (isMobomarket)
														{
															mobomarket.material.color = new Color(mobomarket.material.color.r, mobomarket.material.color.g, mobomarket.material.color.b, telrono.material.color.a);

															baidu.material.color = new Color(baidu.material.color.r, baidu.material.color.g, baidu.material.color.b, telrono.material.color.a);
														}
													}
													else
													{
														// Runs on the first frame on which tirai's alpha is
														// at or below zero.
														tirai.gameObject.SetActive(false);
														tirai.transform.parent = gmScript.transform;

														telrono.gameObject.SetActive(false);
														textPresent.gameObject.SetActive(false);
														co.gameObject.SetActive(false);
														head.gameObject.SetActive(false);
														pong.gameObject.SetActive(false);
														sperm.gameObject.SetActive(false);
														// Setting -1 stops UpdateAnim and makes Update
														// ignore taps, so the handover calls below run only
														// once.
														timer = -1;

														gmScript.SetStart();
														bcScript.SetBuyCurrency();
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}

	public void Update()
	{
		// A tap once timer is at 1 or more jumps to the fade band and skips the remaining steps.
		// Taps during the fade just reset timer to 10, which that band does not read.
		if ((timer >= 1) && Input.GetMouseButtonDown(0))
			timer = 10;
	}
	#endregion
}
