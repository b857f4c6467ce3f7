/*
 * Animates the tree lights each frame while the object is active. The LED overlay's alpha jumps to
 * a random step every 1 to 3.1 seconds, the bulb sprite toggles on and off, and ledRenderer blends
 * between random ledColor entries over one second each.
 */
using UnityEngine;

[System.Serializable]
public class XmasTreeScript : MonoBehaviour
{
	/* ************************************************** */
	// XmasTreeScript
	// + xmasTreeRenderer : SpriteRenderer
	// + xmasBulbRenderer : SpriteRenderer
	// + xmasLedRenderer : SpriteRenderer
	// + ledRenderer : SpriteRenderer
	// + ledColor : Color[]
	// > XmasTreeScript [MonoBehaviour]
	// - XmasTreeScript()
	// - Start() : void
	// - Update() : void
	/* ************************************************** */

	public SpriteRenderer xmasTreeRenderer;
	public SpriteRenderer xmasBulbRenderer;
	public SpriteRenderer xmasLedRenderer;
	public SpriteRenderer ledRenderer;
	public Color[] ledColor;

	float glowPos;
	float xmasLedTimer, xmasBulbTimer;

	float ledPos;
	int ledStartColor, ledEndColor;

	#region XmasTreeScript [MonoBehaviour]
	public XmasTreeScript() { }

	public void Start()
	{
		glowPos = (Random.Range(0, 2) * 2) - 1;

		xmasLedTimer = 1;
		xmasBulbTimer = 2;

		ledPos = 0;
		ledStartColor = 0;
		// ledColor needs at least one entry. A new end index may repeat the start, which gives a
		// blend that holds a single color.
		ledEndColor = Random.Range(0, ledColor.Length);
	}

	public void Update()
	{
		if (gameObject.activeInHierarchy == true)
		{
			if (!(xmasLedTimer < 0))
				xmasLedTimer -= Time.deltaTime;
			else
			{
				// Random.Range(0, 5) gives 0 to 4, so the alpha is one of 0, 0.25, 0.5, 0.75 or 1.
				float _tempFloat = Random.Range(0, 5) * .25f;
				xmasLedRenderer.color = new Color(xmasLedRenderer.color.r, xmasLedRenderer.color.g, xmasLedRenderer.color.b, _tempFloat);
				xmasLedTimer = Random.Range(1f, 3.1f);
			}

			if (!(xmasBulbTimer < 0))
				xmasBulbTimer -= Time.deltaTime;
			else
			{
				xmasBulbRenderer.gameObject.SetActive(!xmasBulbRenderer.gameObject.activeInHierarchy);
				// The bulb stays shown for 2 to 6.2 seconds and hidden for 1 second.
				xmasBulbTimer = (xmasBulbRenderer.gameObject.activeInHierarchy == true) ? Random.Range(1f, 3.1f) * 2 : 1;
			}

			if ((ledPos >= 0) && (ledPos <= 1))
			{
				ledRenderer.color = Color.Lerp(ledColor[ledStartColor], ledColor[ledEndColor], ledPos);
				ledPos += Time.deltaTime;
			}
			else
			{
				// The frame that resets ledPos does not repaint, so each new blend starts on the
				// following frame.
				ledPos = 0;
				ledStartColor = ledEndColor;
				ledEndColor = Random.Range(0, ledColor.Length);
			}
		}
	}
	#endregion
}
