/*
 * Spawns a heart at a random spot with zero scale, grows it in steps while its glow flickers, then
 * waits a random 2 to 5.1 seconds in LoveDie and respawns it. The timer field carries the state: 0
 * or positive means growing and holds the last step time, while negative means waiting inside
 * LoveDie.
 */
using System;
using System.Collections;
using UnityEngine;
[Serializable]
public class LoveScript : MonoBehaviour
{
    public SpriteRenderer loveRenderer;

    public SpriteRenderer glowRenderer;

    private float timer;

    private float loveSpeed;

    public virtual void Start()
    {
    }

    public virtual void Init()
    {
        // x falls in -3.2 to 3.3 and y in 5.0 to 8.0, since 2.1 is added to a 2.9 to 5.9 roll.
        transform.position = new Vector3(UnityEngine.Random.Range(-3.2f, 3.3f), 2.1f + UnityEngine.Random.Range(2.9f, 5.9f), 30.5f);
        transform.localScale = new Vector3(0, 0, 1);
        timer = 0;
        loveSpeed = UnityEngine.Random.Range(0.2f, 0.9f);
        gameObject.SetActive(true);
    }

    public virtual void Update()
    {
        if (gameObject.activeInHierarchy && !(timer < 0))
        {
            if (!(UnityEngine.Time.timeSinceLevelLoad - timer <= loveSpeed))
            {
                timer = UnityEngine.Time.timeSinceLevelLoad;
                // Toggles glow alpha between 0.33 and 0.66 on each step.
                float alpha = glowRenderer.color.a >= 0.5f ? 0.33f : 0.66f;
                Color glowColor = glowRenderer.color;
                glowColor.a = alpha;
                glowRenderer.color = glowColor;
                // Scale rises by 0.1 per step with y copied from x, so from 0 it takes about ten
                // steps of loveSpeed seconds to reach 1.
                if (!(transform.localScale.x >= 1f))
                {
                    float scaleX = transform.localScale.x + 0.1f;
                    Vector3 scale = transform.localScale;
                    scale.x = scaleX;
                    transform.localScale = scale;
                    Vector3 scaleAfter = transform.localScale;
                    scaleAfter.y = transform.localScale.x;
                    transform.localScale = scaleAfter;
                }
                else
                    StartCoroutine_Auto(LoveDie());
            }
        }
        else
            if (!(timer >= 0) && !(timer + UnityEngine.Time.timeSinceLevelLoad <= loveSpeed))
        {
            // While waiting, the negated step time is stored, so timer + now is the time since the
            // last flicker.
            timer = -UnityEngine.Time.timeSinceLevelLoad;
            float alpha = glowRenderer.color.a >= 0.5f ? 0.33f : 0.66f;
            Color glowColor = glowRenderer.color;
            glowColor.a = alpha;
            glowRenderer.color = glowColor;
        }
    }

    public virtual IEnumerator LoveDie()
    {
        // Setting -1 before yielding sends Update to the waiting branch, so the coroutine is not
        // started again on later frames.
        timer = -1;
        yield return new WaitForSeconds(UnityEngine.Random.Range(2f, 5.1f));
        Init();
    }

    public virtual void Main()
    {
    }
}
