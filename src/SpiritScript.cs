/*
 * Forwards this object's 2D collisions and trigger entries to whichever game manager is assigned,
 * only while that manager's gameState is 2; if both are assigned and in that state, both receive
 * the event.
 */
using System;
using UnityEngine;

[Serializable]
public class SpiritScript : MonoBehaviour
{
    public GameManagerScript gmScript;
    public Game2ManagerScript gm2Script;
    public Animator animSpirit;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void OnCollisionEnter2D(Collision2D coll)
    {
        if (gmScript && gmScript.gameState == 2)
        {
            // OnColl runs as a coroutine on this component, so it stops if this object is
            // deactivated.
            StartCoroutine(gmScript.OnColl(coll.gameObject.layer));
        }

        if (gm2Script && gm2Script.gameState == 2)
        {
            StartCoroutine(gm2Script.OnColl(coll.gameObject.layer));
        }
    }

    public virtual void OnTriggerEnter2D(Collider2D other)
    {
        if (gmScript && gmScript.gameState == 2)
        {
            gmScript.OnTrig(other.gameObject.layer);
        }

        if (gm2Script && gm2Script.gameState == 2)
        {
            gm2Script.OnTrig(other.gameObject.layer);
        }
    }

    public virtual void SetSpiritAnim(string animName)
    {
        animSpirit.Play(animName);
    }

    public virtual void Main()
    {
    }
}
