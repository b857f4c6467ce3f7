/*
 * Dresses a figure with a random head and body sprite, then places it at the start of one of six
 * preset poses. Start calls Init, which runs RandomSet and then RandomPos, and only then sets
 * isReady. RandomPos stores a start and end position, z rotation and tint in private fields.
 * Showtime blends between those two ends by the progress values it is given, so RandomPos must run
 * before any Showtime call.
 */
using System;
using UnityEngine;
[Serializable]
public class KuntilanakScript : MonoBehaviour
{
    public SpriteRenderer head;

    public SpriteRenderer body;

    public SpriteRenderer shadow;

    public Sprite[] headSprite;

    public Sprite[] bodySprite;

    public int pos;

    public bool isReady;

    /// <summary>
    /// The six fields below are written by RandomPos and read by Showtime as the two ends of each
    /// blend.
    /// </summary>
    private Vector3 startPos;

    private Vector3 endPos;

    private float startRot;

    private float endRot;

    private Color startColor;

    private Color endColor;

    public virtual void Start()
    {
        Init();
    }

    public virtual void Init()
    {
        RandomSet();
        RandomPos();
        isReady = true;
    }

    public virtual void Update()
    {
    }

    public virtual void RandomSet()
    {
        // Random.Range with int bounds excludes the upper bound, so every entry can be picked; an
        // empty array gives index 0 and throws.
        head.sprite = headSprite[UnityEngine.Random.Range(0, headSprite.Length)];
        body.sprite = bodySprite[UnityEngine.Random.Range(0, bodySprite.Length)];
    }

    public virtual void RandomPos()
    {
        // Integer division keeps the pose pair and the random 0 or 1 picks its member: pos 3 gives
        // 3 / 2 * 2 = 2, then 2 or 3. Outside 0 to 5 no branch matches and the previous start and
        // end values stay.
        pos = (pos / 2 * 2) + UnityEngine.Random.Range(0, 2);
        if (pos == 0)
        {
            startPos = new Vector3(0, -10, 9);
            endPos = new Vector3(0, -3, 9);
            startRot = 0;
            endRot = 0;
            startColor = new Color(1, 1, 1, 1);
            endColor = new Color(1, 1, 1, 1);
            transform.localScale = new Vector3(2.5f, 2.5f, 1);
        }
        else if (pos == 1)
        {
            startPos = new Vector3(0, -10, 9);
            endPos = new Vector3(-2.8f, 0.45f, 9);
            startRot = 0;
            endRot = 0;
            startColor = new Color(1, 1, 1, 1);
            endColor = new Color(1, 1, 1, 1);
            transform.localScale = new Vector3(0.4f, 0.4f, 1);
        }
        else if (pos == 2)
        {
            startPos = new Vector3(3, 0.75f, 22);
            endPos = new Vector3(2.33f, 0.75f, 22);
            startRot = 0;
            endRot = 8f;
            startColor = new Color(1, 1, 1, 0);
            endColor = new Color(1, 1, 1, 1);
            transform.localScale = new Vector3(0.5f, 0.5f, 1);
        }
        else if (pos == 3)
        {
            startPos = new Vector3(3, 3, 22);
            endPos = new Vector3(3, 4, 22);
            startRot = 0;
            endRot = 0;
            startColor = new Color(1, 1, 1, 0);
            endColor = new Color(1, 1, 1, 1);
            transform.localScale = new Vector3(0.5f, 0.5f, 1);
        }
        else if (pos == 4)
        {
            startPos = new Vector3(-2.5f, 3.46f, 29);
            endPos = new Vector3(-3.13f, 3.46f, 29);
            startRot = 0;
            endRot = 0;
            // Poses 4 and 5 start with a black tint, so Showtime brightens the sprites from black
            // to white.
            startColor = new Color(0, 0, 0, 1);
            endColor = new Color(1, 1, 1, 1);
            transform.localScale = new Vector3(0.3f, 0.3f, 1);
        }
        else if (pos == 5)
        {
            startPos = new Vector3(-1.47f, 2.88f, 29);
            // Start and end positions match, so pose 5 only changes colour.
            endPos = new Vector3(-1.47f, 2.88f, 29);
            startRot = 0;
            endRot = 0;
            startColor = new Color(0, 0, 0, 1);
            endColor = new Color(1, 1, 1, 1);
            transform.localScale = new Vector3(0.3f, 0.3f, 1);
        }
        transform.position = startPos;
        transform.rotation = Quaternion.Euler(0, 0, startRot);
        head.GetComponent<Renderer>().material.color = startColor;
        body.GetComponent<Renderer>().material.color = startColor;
    }

    /// <summary>
    /// time drives position and rotation, while headTime and bodyTime drive each sprite's tint, so
    /// head and body can fade at different rates; Lerp clamps each value to 0 to 1, so 0 gives the
    /// start pose and 1 or more the end pose.
    /// </summary>
    public virtual void Showtime(float time, float headTime, float bodyTime)
    {
        transform.position = Vector3.Lerp(startPos, endPos, time);
        transform.rotation = Quaternion.Euler(0, 0, Mathf.Lerp(startRot, endRot, time));
        head.GetComponent<Renderer>().material.color = Color.Lerp(startColor, endColor, headTime);
        body.GetComponent<Renderer>().material.color = Color.Lerp(startColor, endColor, bodyTime);
    }

    public virtual void Main()
    {
    }
    public KuntilanakScript() {
    }
}
