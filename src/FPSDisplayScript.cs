/*
 * Measures frame rate in one-second windows under a 31 fps cap. After a net 15 windows above or
 * below 30 fps it sends SetPanoramaLow, saves the choice as isSetLow, and removes itself and its
 * text. Later runs read the saved choice and skip measuring.
 */
using UnityEngine;

public class FPSDisplayScript : MonoBehaviour {

	private float windowStart;
	public int fps = 0;
	public int lastFPS = 0;
	public TextMesh textStyle;

	private int tally = 0;
	private int tallyLimit = 15;

	// Use this for initialization
	void Start () {
		int isSetLow = PlayerPrefs.GetInt("isSetLow", 0);
		if (isSetLow == 0){
			Application.targetFrameRate = 31;
			windowStart = Time.timeSinceLevelLoad;
			tally = 0;
		}
		else{
			// A saved 1 sends "3" and a saved -1 sends "2".
			this.gameObject.SendMessage("SetPanoramaLow", isSetLow == -1 ? "2" : "3");
			Destroy(textStyle.gameObject);
			Destroy(this);
		}
	}

	// Update is called once per frame
	void Update () {
		if (Time.timeSinceLevelLoad - windowStart <= 1){
	        fps++;
	    }
		else{
	        lastFPS = fps + 1;
			tally += (lastFPS < 30 ? -1 : 1);
			if (tally >= tallyLimit || tally <= -tallyLimit){
				// A tally of 15 sends "3" and saves 1, and a tally of -15 sends "0" and saves -1.
				this.gameObject.SendMessage("SetPanoramaLow", tally > -tallyLimit ? "3" : "0");
				PlayerPrefs.SetInt("isSetLow", (tally > 0 ? 1 : -1));
				Destroy(textStyle.gameObject);
				Destroy(this);
			}
	        windowStart = Time.timeSinceLevelLoad;
	        fps = 0;
	    }
		
		textStyle.text = "fps: " + lastFPS + " (" + fps + ") " + tally;
	}
}
