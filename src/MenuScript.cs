/*
 * Fills a confirm dialog's question, yes and no labels at Start, switching to the Indonesian
 * strings when the system language is Indonesian.
 */
using System;
using UnityEngine;
[Serializable]
public class MenuScript : MonoBehaviour
{
    public menuScreen screen;

    public TextMesh[] texts;

    public SpriteRenderer[] buttons;

    public Sprite[] sprites;

    private string[] englishQuestion = new string[] { "Exit Game?", "Back to Main Menu?" };

    private string[] indoQuestion = new string[] { "Akhiri Permainan?", "Kembali ke Menu?" };

    private string englishYes = "Yes";

    private string indoYes = "Ya";

    private string englishNo = "No";

    private string indoNo = "Tidak";

    public virtual void Start()
    {
        // The English fields are overwritten, so the lines below serve both languages.
        if (Application.systemLanguage == SystemLanguage.Indonesian)
        {
            englishQuestion = indoQuestion;
            englishYes = indoYes;
            englishNo = indoNo;
        }
        // The screen value indexes the question array, so it must cast to 0 or 1.
        texts[0].text = englishQuestion[(int)screen];
        texts[1].text = englishYes;
        texts[2].text = englishNo;
    }

    public virtual void Update()
    {
    }

    public virtual void Main()
    {
    }
}
