/*
 * Sends a silhouette diagonally across the view at random intervals while the object is active,
 * playing its sound when the sound setting is on. The first block waits out timerSkip and then
 * places the sprite at its start. The second block moves it while pos is between 0 and 1.
 */
using UnityEngine;

[System.Serializable]
public class WitchScript : MonoBehaviour
{
	/* ************************************************** */
	// WitchScript
	// + silloutte : silloutteType
	// > WitchScript [MonoBehaviour]
	// - WitchScript()
	// - Start() : void
	// - Update() : void
	/* ************************************************** */

	public silloutteType silloutte;
	public AudioSource audioSource;

	float timer, timerSkip;
	float pos;

	#region WitchScript [MonoBehaviour]
	public WitchScript() { }

	public void Start()
	{
		timer = 0;
		// Int Random.Range excludes 6, so each wait is 60 to 300 seconds; pos -1 keeps the
		// movement idle until the first pass.
		timerSkip = Random.Range(1, 6) * 60;
		pos = -1;
	}

	public void Update()
	{
		if (gameObject.activeInHierarchy == true)
		{
			if ((timer >= 0) && ((Time.timeSinceLevelLoad - timer) > timerSkip))
			{
				timer = Time.timeSinceLevelLoad;
				pos = 0;
				timerSkip = Random.Range(1, 6) * 60;

				if (silloutte == silloutteType.WITCH)
				{
					transform.localPosition = new Vector3(-6.75f, -3.5f, -12.1f);
					if (PlayerPrefs.GetInt("isSound", 1) == 1)
						GetComponent<AudioSource>().Play();
				}
				else
				{
					transform.localPosition = new Vector3(-13.5f, -7, -12.1f);

					if (PlayerPrefs.GetInt("isSound", 1) == 1)
					{
						GetComponent<AudioSource>().Play();
						audioSource.Play();
					}
				}
			}
		}

		if ((pos >= 0) && (pos <= 1))
		{
			if (silloutte == silloutteType.WITCH)
			{
				transform.localPosition = Vector3.Lerp(new Vector3(-6.75f, -3.5f, -12.1f), new Vector3(6.75f, 3.5f, -12.1f), pos);
				// Together with the shared increment below, a WITCH pass advances pos by 1 per
				// second and crosses in about one second; a SANTA pass takes about two.
				pos += Time.deltaTime * 0.5f;
			}
			else
				transform.localPosition = Vector3.Lerp(new Vector3(-13.5f, -7, -12.1f), new Vector3(13.5f, 7, -12.1f), pos);

			pos += Time.deltaTime * 0.5f;
		}
	}
	#endregion
}
