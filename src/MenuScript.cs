using System;
using UnityEngine;
[Serializable]
public class MenuScript : MonoBehaviour
{
    public menuScreen screen;

    public TextMesh[] texts;

    public SpriteRenderer[] buttons;

    public Sprite[] sprites;

    private string[] english1 = new string[] { "Exit Game?", "Back to Main Menu?" };

    private string[] indo1 = new string[] { "Akhiri Permainan?", "Kembali ke Menu?" };

    private string english2 = "Yes";

    private string indo2 = "Ya";

    private string english3 = "No";

    private string indo3 = "Tidak";

    public virtual void Start()
    {
        // Replacing the English fields keeps one code path for both languages.
        if (Application.systemLanguage == SystemLanguage.Indonesian)
        {
            english1 = indo1;
            english2 = indo2;
            english3 = indo3;
        }
        // The menuScreen value is used as an index, so it must be 0 or 1 to match the two
        // questions.
        texts[0].text = english1[(int)screen];
        texts[1].text = english2;
        texts[2].text = english3;
    }

    public virtual void Update()
    {
    }

    public virtual void Main()
    {
    }
}
