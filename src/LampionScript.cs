/*
 * Animates a lantern that sways, bobs and pulses its glow in discrete steps. Init picks a sprite,
 * sets the rest position, randomizes each motion's starting direction and activates the object.
 * Update then applies one step to all three motions, at most about once per second, and reverses
 * each direction at fixed limits.
 */
using System;
using UnityEngine;
[Serializable]
public class LampionScript : MonoBehaviour
{
    public SpriteRenderer lampionRenderer;

    public SpriteRenderer glowRenderer;

    public Sprite[] lampionSprite;

    private float timer;

    private Vector3 startPos;

    private float lampionRot;

    private float lampionPos;

    private float glowPos;

    public virtual void Start()
    {
    }

    public virtual void Init(Vector3 start)
    {
        // Only the first two sprites can be chosen, since the int upper bound 2 is excluded.
        lampionRenderer.sprite = lampionSprite[UnityEngine.Random.Range(0, 2)];
        startPos = start;
        transform.localPosition = startPos;
        timer = 0;
        // Range(0, 2) * 2 - 1 yields -1 or 1, the starting direction for rotation, bob and glow.
        lampionRot = (UnityEngine.Random.Range(0, 2) * 2) - 1;
        lampionPos = (UnityEngine.Random.Range(0, 2) * 2) - 1;
        glowPos = (UnityEngine.Random.Range(0, 2) * 2) - 1;
        gameObject.SetActive(true);
    }

    public virtual void Update()
    {
        // A step runs only once more than a second has passed since the last one.
        if (gameObject.activeInHierarchy && !(timer < 0) && !(UnityEngine.Time.timeSinceLevelLoad - timer <= 1f))
        {
            timer = UnityEngine.Time.timeSinceLevelLoad;
            int angle = UnityEngine.Mathf.RoundToInt(transform.rotation.eulerAngles.z + lampionRot);
            Quaternion rotation = transform.rotation;
            Vector3 euler = rotation.eulerAngles;
            euler.z = angle;
            rotation.eulerAngles = euler;
            transform.rotation = rotation;
            // Euler z is reported in 0 to 360, so 5 to 180 is a tilt one way and 180 to 355 the
            // other; one-degree steps keep the swing near plus or minus 5 degrees, for example 4 +
            // 1 = 5 turns the direction negative.
            if (transform.rotation.eulerAngles.z >= 5 && transform.rotation.eulerAngles.z < 180)
                lampionRot = -Mathf.Abs(lampionRot);
            else
                if (transform.rotation.eulerAngles.z <= 355 && transform.rotation.eulerAngles.z > 180)
                    lampionRot = Mathf.Abs(lampionRot);
            float posY = transform.localPosition.y + (lampionPos * 0.025f);
            Vector3 localPosition = transform.localPosition;
            localPosition.y = posY;
            transform.localPosition = localPosition;
            // The bob reverses once it reaches 0.025 above or below the rest height.
            if (!(transform.localPosition.y < startPos.y + 0.025f))
                lampionPos = -Mathf.Abs(lampionPos);
            else
                if (!(transform.localPosition.y > startPos.y - 0.025f))
                    lampionPos = Mathf.Abs(lampionPos);
            float alpha = glowRenderer.color.a + (glowPos * 0.1f);
            Color glowColor = glowRenderer.color;
            glowColor.a = alpha;
            glowRenderer.color = glowColor;
            // Glow alpha moves by 0.1 per step and reverses above 0.8 or below 0.6.
            if (!(glowRenderer.color.a <= 0.8f))
                glowPos = -Mathf.Abs(glowPos);
            else
                if (!(glowRenderer.color.a >= 0.6f))
                    glowPos = Mathf.Abs(glowPos);
        }
    }

    public virtual void Main()
    {
    }
    public LampionScript() {
    }
}
