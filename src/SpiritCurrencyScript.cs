/*
 * Shows a spirit currency value on a set of text meshes and animates changes to it. SetPlus adds
 * to the stored "spiritCurrency" value and starts SetContinue, which enlarges the text, tints the
 * first mesh by the direction of change and then writes the new value through SetCurrency.
 * GetCurrency reads the shown value back from the first mesh, so the display is also what the new
 * amount is compared against.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class SpiritCurrencyScript : MonoBehaviour
{
    public GameObject spirit;
    public TextMesh[] currency;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void SetCurrency(int amount)
    {
        // Writes the same text to the first nine meshes, so currency needs at least nine entries.
        for (int i = 0; i < 9; i++)
        {
            currency[i].text = amount.ToString();
        }
    }

    public virtual int GetCurrency()
    {
        return UnityBuiltins.parseInt(currency[0].text);
    }

    public virtual IEnumerator KelapKelip()
    {
        int i = 0;
        while (i < 3)
        {
            spirit.GetComponent<Renderer>().material.color = Color.red;
            currency[0].color = Color.white;
            yield return new WaitForSeconds(0.2f);
            spirit.GetComponent<Renderer>().material.color = Color.white;
            currency[0].color = Color.red;
            yield return new WaitForSeconds(0.2f);
            i++;
        }

        spirit.GetComponent<Renderer>().material.color = Color.white;
        currency[0].color = Color.white;
    }

    public virtual IEnumerator SetContinue(int amount)
    {
        if (GetCurrency() != amount)
        {
            int i;
            i = 0;
            while (i < 9)
            {
                currency[i].characterSize = 0.2f;
                i++;
            }

            yield return new WaitForSeconds(0.2f);
            // Green when the new amount is higher (e.g. 50 shown, 70 given), red when lower; equal
            // values never get here because of the check above.
            currency[0].color = GetCurrency() <= amount ? Color.green : Color.red;
            SetCurrency(amount);
            yield return new WaitForSeconds(0.3f);
            currency[0].color = Color.white;
            i = 0;
            while (i < 9)
            {
                currency[i].characterSize = 0.1f;
                i++;
            }
        }
    }

    public virtual void SetPlus(int amount)
    {
        // -1 is passed as the fallback value for the stored read.
        int newAmount = EncryptedPlayerPrefs.GetInt("spiritCurrency", -1) + amount;
        EncryptedPlayerPrefs.SetInt("spiritCurrency", newAmount);
        StartCoroutine(SetContinue(newAmount));
    }

    public virtual void Main()
    {
    }
}
