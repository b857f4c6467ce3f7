/*
 * Flickers a pumpkin on random intervals timed from level load: while the glow is active its alpha
 * is redrawn every 1 to 3.1 seconds; otherwise the pumpkin sprite toggles, hidden for 1 to 4
 * seconds and shown for 5 to 10.
 */
using UnityEngine;

[System.Serializable]
public class PumpkinScript : MonoBehaviour
{
	public SpriteRenderer pumpkinRenderer;
	public SpriteRenderer glowRenderer;
	
	private float timer;
	private float glowPos;
	private float timerSkip;
	
	public virtual void Start () 
	{
		timer = 0;
		glowPos = Random.Range(0, 2)*2-1;
		timerSkip = 1;
	}
	
	public virtual void Update () 
	{
		if (gameObject.activeInHierarchy && timer >= 0 && !(Time.timeSinceLevelLoad - timer <= timerSkip))
		{
			timer = Time.timeSinceLevelLoad;
			
			if (glowRenderer.gameObject.activeInHierarchy)
			{
				// Gives alpha 0.258, 0.344 or 0.43.
				float alpha = Random.Range(3, 6)*0.086f;
				Color tempColor = glowRenderer.color;
				tempColor.a = alpha;
				glowRenderer.color = tempColor;
				
				timerSkip = Random.Range(1f, 3.1f);
			}
			
			else
			{
				pumpkinRenderer.enabled = !pumpkinRenderer.enabled;
				timerSkip = (!pumpkinRenderer.enabled) ? Random.Range(1,5) : Random.Range(5, 11);
			}
		}
	}
}
