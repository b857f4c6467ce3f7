/*
 * Animates this object dropping into place, growing, wobbling in height, flashing its glow sprite
 * and tipping over. Each phase is driven from Update by its own step float and runs only while
 * that value is inside the phase's range, so a step set to -1 is switched off. TiangBangun resets
 * the object and starts the drop and growth together. Landing starts the wobble and a ground
 * particle burst, and the wobble's end may start the TiangNyala flashes. TiangJatuh starts the
 * tip-over, which deactivates the object when finished.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class TiangScript : MonoBehaviour
{
    public SpriteRenderer glow;
    public ParticleSystem groundParticle;
    private float stepPos;
    private float stepScale;
    private float stepRotate;
    private float stepGlow;
    /// <summary>
    /// When true, the glow flashes are not started after the wobble ends.
    /// </summary>
    private bool isSetPanoramaLow;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        if (gameObject.activeInHierarchy)
        {
            if (0 <= stepPos && stepPos <= 1)
            {
                // Moves y from 4 to -0.15 over about one second; t is read before the increment
                // and Mathf.Lerp clamps it, so the last frame stays in range.
                float y = Mathf.Lerp(4, -0.15f, stepPos);
                Vector3 p = transform.position;
                p.y = y;
                transform.position = p;
                stepPos += Time.deltaTime;
                // On landing the position is snapped, the drop is disabled and stepScale jumps to
                // 10 to begin the wobble. Growth has usually finished by then: at double speed it
                // passes 1 after about half a second and then idles, since no branch covers values
                // between 1 and 10.
                if (stepPos > 1)
                {
                    p = transform.position;
                    p.y = -0.15f;
                    transform.position = p;
                    stepPos = -1;
                    stepScale = 10;
                    p = groundParticle.transform.position;
                    p.x = -3.15f;
                    groundParticle.transform.position = p;
                    groundParticle.Play();
                }
            }

            if (0 <= stepScale && stepScale <= 1)
            {
                // Grows the y scale from zero height to 1.
                float y = Mathf.Lerp(0, 1, stepScale);
                Vector3 p = transform.localScale;
                p.y = y;
                transform.localScale = p;
                stepScale += Time.deltaTime * 2;
            }
            else if (10 <= stepScale && stepScale <= 11)
            {
                // Wobble: nine segments at quadruple speed, about 0.25 s each and 2.25 s in all,
                // easing y scale through 1, 0.8, 1.2, 0.9, 1.1, 0.95, 1.05, 1, 1.025 and back to
                // 1. Segment ranges share endpoints, and the else-if order sends an exact boundary
                // such as 11 to the earlier segment.
                float y = Mathf.Lerp(1, 0.8f, stepScale - 10);
                Vector3 p = transform.localScale;
                p.y = y;
                transform.localScale = p;
                stepScale += Time.deltaTime * 4;
            }
            else if (11 <= stepScale && stepScale <= 12)
            {
                float y = Mathf.Lerp(0.8f, 1.2f, stepScale - 11);
                Vector3 p = transform.localScale;
                p.y = y;
                transform.localScale = p;
                stepScale += Time.deltaTime * 4;
            }
            else if (12 <= stepScale && stepScale <= 13)
            {
                float y = Mathf.Lerp(1.2f, 0.9f, stepScale - 12);
                Vector3 p = transform.localScale;
                p.y = y;
                transform.localScale = p;
                stepScale += Time.deltaTime * 4;
            }
            else if (13 <= stepScale && stepScale <= 14)
            {
                float y = Mathf.Lerp(0.9f, 1.1f, stepScale - 13);
                Vector3 p = transform.localScale;
                p.y = y;
                transform.localScale = p;
                stepScale += Time.deltaTime * 4;
            }
            else if (14 <= stepScale && stepScale <= 15)
            {
                float y = Mathf.Lerp(1.1f, 0.95f, stepScale - 14);
                Vector3 p = transform.localScale;
                p.y = y;
                transform.localScale = p;
                stepScale += Time.deltaTime * 4;
            }
            else if (15 <= stepScale && stepScale <= 16)
            {
                float y = Mathf.Lerp(0.95f, 1.05f, stepScale - 15);
                Vector3 p = transform.localScale;
                p.y = y;
                transform.localScale = p;
                stepScale += Time.deltaTime * 4;
            }
            else if (16 <= stepScale && stepScale <= 17)
            {
                float y = Mathf.Lerp(1.05f, 1, stepScale - 16);
                Vector3 p = transform.localScale;
                p.y = y;
                transform.localScale = p;
                stepScale += Time.deltaTime * 4;
            }
            else if (17 <= stepScale && stepScale <= 18)
            {
                float y = Mathf.Lerp(1, 1.025f, stepScale - 17);
                Vector3 p = transform.localScale;
                p.y = y;
                transform.localScale = p;
                stepScale += Time.deltaTime * 4;
            }
            else if (18 <= stepScale && stepScale <= 19)
            {
                float y = Mathf.Lerp(1.025f, 1, stepScale - 18);
                Vector3 p = transform.localScale;
                p.y = y;
                transform.localScale = p;
                stepScale += Time.deltaTime * 4;
                // After the last segment the scale is snapped to exactly 1 and the scale phase is
                // switched off.
                if (stepScale > 19)
                {
                    p = transform.localScale;
                    p.y = 1;
                    transform.localScale = p;
                    stepScale = -1;
                    
                    if (!isSetPanoramaLow)
                        StartCoroutine(TiangNyala());
                }
            }

            if (0 <= stepRotate && stepRotate <= 1)
            {
                // Turns from 0 to 90 degrees about z in about half a second, then hides the
                // object, which also halts Update and any glow coroutine still running.
                transform.rotation = Quaternion.Lerp(Quaternion.Euler(0, 0, 0), Quaternion.Euler(0, 0, 90), stepRotate);
                stepRotate += Time.deltaTime * 2;
                if (stepRotate > 1)
                {
                    gameObject.SetActive(false);
                }
            }
        }
    }

    public virtual void TiangJatuh()
    {
        // Only starts the tip-over; the rotation itself happens in Update.
        stepRotate = 0;
    }

    public virtual void TiangBangun(bool isUp, bool isLow)
    {
        // When isUp is false the object is only deactivated and no step values are reset.
        if (isUp)
        {
            // Resets rotation, position, scale and glow alpha so the drop starts from y 4 with
            // zero height; stepRotate -1 cancels any tip-over in progress.
            transform.rotation = Quaternion.identity;
            Vector3 p = transform.position;
            p.y = 4;
            transform.position = p;
            stepPos = 0;
            p = transform.localScale;
            p.y = 0;
            transform.localScale = p;
            stepScale = 0;
            stepRotate = -1;
            Color c = glow.color;
            c.a = 0;
            glow.color = c;
            stepGlow = -1;
            isSetPanoramaLow = isLow;
        }

        gameObject.SetActive(isUp);
    }

    public virtual IEnumerator TiangNyala()
    {
        // After a one second pause, flashes the glow four times, 0.1 s on and then off for 0.6,
        // 0.5, 0.4 and 0.3 s, before leaving it at 0.8 alpha: about 3.2 s in total.
        yield return new WaitForSeconds(1);
        int i = 0;
        while (i < 4)
        {
            Color c = glow.color;
            c.a = 0.8f;
            glow.color = c;
            yield return new WaitForSeconds(0.1f);
            c = glow.color;
            c.a = 0;
            glow.color = c;
            yield return new WaitForSeconds(0.6f - i * 0.1f);
            i++;
        }

        Color finalColor = glow.color;
        finalColor.a = 0.8f;
        glow.color = finalColor;
    }

    public virtual void Main()
    {
    }
}
