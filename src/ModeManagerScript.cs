/*
 * Runs the mode select screen: a curtain fades out and the mode buttons pop in one after another.
 * A press and release on the same button picks a mode, fades the curtain back in, saves the mode
 * to PlayerPrefs and loads the game scene. tiraiState orders the phases (0 fading out, 1 waiting,
 * 2 fading in), and modeState stays -1 until a mode is picked, which stops further clicks. Escape
 * toggles the shared MenuScript dialog and slows time almost to a stop while it is open; the
 * dialog's buttons quit or close it.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
[Serializable]
public class ModeManagerScript : MonoBehaviour
{
    public MenuScript menuScript;

    public GameObject[] selectMode;

    public Renderer tirai;

    public TextMesh[] texts;

    public SpriteRenderer popUp;

    public Sprite[] popUpSprite;

    public TextMesh promoText;

    private Vector3 tempVector3;

    private Vector2 tempVector2;

    private GameObject objectSelected;

    /// <summary>
    /// Object hit on mouse down; a release counts as a click only on this same object.
    /// </summary>
    private GameObject objectDown;

    private int tiraiState;

    /// <summary>
    /// -1 while choosing; 0 to 3 for Normal, Valentine, New Year and Halloween, passed to
    /// StartTheGame.
    /// </summary>
    private int modeState;

    /// <summary>
    /// 1 only when the current date falls in a fixed window; it makes the promo popup show after
    /// the curtain fades.
    /// </summary>
    private int ramadhan;

    /// <summary>
    /// Index 0 is the heading and 1 to 4 are the mode labels, matching texts and selectMode.
    /// </summary>
    private string[] EnglishText = new string[] { "Select Mode", "Normal", "Valentine", "New Year", "Halloween" };

    private string[] IndonesianText = new string[] { "Pilih Edisi", "Normal", "Valentine", "Imlek", "Halloween" };

    private string[] EnglishPromo = new string[] { "Happy Fasting!\nBuy Spirit and get 50% bonus!\nOnly in the Holy Month!", "Happy Fasting!\nBuy Spirit and get 50% bonus!\nOnly in the Holy Month!" };

    private string[] IndonesianPromo = new string[] { "Puasa Jangan Bolong.\nBiar Berkah, Main Coponk\nBonus 50% Spirit Hadiah", "Coponk bagi2 berkah!\nBonus 50% pembelian Spirit!\nScore Nambah! Dompet irit!" };

    public virtual void Start()
    {
        int i;
        tiraiState = 0;
        modeState = -1;
        tirai.gameObject.SetActive(true);
        // texts must hold at most five entries to index these arrays; the promo line is re-rolled
        // on each pass and the last roll stays.
        for (i = 0; i < texts.Length; i++)
            if (Application.systemLanguage == SystemLanguage.Indonesian)
            {
                texts[i].text = IndonesianText[i];
                promoText.text = IndonesianPromo[UnityEngine.Random.Range(0, 2)];
            }
            else
            {
                texts[i].text = EnglishText[i];
                promoText.text = EnglishPromo[UnityEngine.Random.Range(0, 2)];
            }
        // Hides each mode label and collapses buttons 1 onward to zero scale so ShowMenu can pop
        // them in; texts needs at least as many entries as selectMode.
        for (i = 1; i < selectMode.Length; i++)
        {
            texts[i].gameObject.SetActive(false);
            selectMode[i].transform.localScale = new Vector3(0, 0, 1);
        }
        int day = UnityBuiltins.parseInt(System.DateTime.Now.ToString("dd"));
        int month = UnityBuiltins.parseInt(System.DateTime.Now.ToString("MM"));
        int year = UnityBuiltins.parseInt(System.DateTime.Now.ToString("yy"));
        ramadhan = year == 15 && month == 7 && day <= 21 ? 1 : 0;
    }

    public virtual void Update()
    {
        CheckInput();
        if (tiraiState == 0)
        {
            // Alpha drops by 0.5 per second of scaled time, so a fully opaque curtain takes 2
            // seconds to clear.
            float fadeOutAlpha = tirai.material.color.a - (Time.deltaTime * 0.5f);
            Color fadeOutColor = tirai.material.color;
            fadeOutColor.a = fadeOutAlpha;
            tirai.material.color = fadeOutColor;
            // Leaving state 0 at once keeps ShowMenu and the popup from being started again on the
            // next frame.
            if (!(tirai.material.color.a > 0))
            {
                tiraiState = 1;
                StartCoroutine_Auto(ShowMenu());
                if (ramadhan == 1)
                    StartCoroutine_Auto(PopUpShow(true));
            }
        }
        else
            if (tiraiState == 2)
        {
            // Fade-in runs four times faster: from 0 the curtain is opaque after 0.5 seconds, and
            // then the chosen mode is loaded.
            float fadeInAlpha = tirai.material.color.a + (Time.deltaTime * 2);
            Color fadeInColor = tirai.material.color;
            fadeInColor.a = fadeInAlpha;
            tirai.material.color = fadeInColor;
            if (!(tirai.material.color.a < 1))
                StartTheGame(modeState);
        }
    }

    public virtual void CheckInput()
    {
        // Escape takes precedence over mouse handling for that frame and works in every phase.
        if (Input.GetKeyDown(KeyCode.Escape))
            if (!menuScript.gameObject.activeInHierarchy)
            {
                // A tiny timeScale almost freezes deltaTime and WaitForSeconds, so curtain fades
                // and pop-in coroutines stall while the dialog is open.
                Time.timeScale = 0.0000001f;
                menuScript.gameObject.SetActive(true);
            }
            else
            {
                Time.timeScale = 1;
                menuScript.gameObject.SetActive(false);
            }
        else
            if (modeState == -1)
                if (menuScript.gameObject.activeInHierarchy)
                {
                    // While the dialog is open, only its two buttons react and clicks on mode
                    // buttons are ignored.
                    if (Input.GetMouseButtonDown(0))
                    {
                        tempVector3 = UnityEngine.Camera.main.ScreenToWorldPoint(Input.mousePosition);
                        tempVector2 = new Vector2(tempVector3.x, tempVector3.y);
                        // OverlapPoint returns the collider at the point or null; its game object
                        // is kept, or null on a miss.
                        objectSelected = !Physics2D.OverlapPoint(tempVector2) ? null : Physics2D.OverlapPoint(tempVector2).gameObject;
                        if (objectSelected)
                        {
                            objectDown = objectSelected;
                            if (objectSelected == menuScript.buttons[0].gameObject || objectSelected == menuScript.buttons[1].gameObject)
                            {
                                int buttonIndex;
                                if (objectSelected == menuScript.buttons[0].gameObject)
                                    buttonIndex = 0;
                                else
                                    buttonIndex = 1;
                                // sprites holds a normal and a pressed sprite for each button:
                                // button 0 uses entries 0 and 1 and button 1 uses 2 and 3, so
                                // index 0 gives 1 and index 1 gives 3.
                                menuScript.buttons[buttonIndex].sprite = menuScript.sprites[(buttonIndex * 2) + 1];
                            }
                        }
                    }
                    if (Input.GetMouseButtonUp(0))
                    {
                        tempVector3 = UnityEngine.Camera.main.ScreenToWorldPoint(Input.mousePosition);
                        tempVector2 = new Vector2(tempVector3.x, tempVector3.y);
                        objectSelected = !Physics2D.OverlapPoint(tempVector2) ? null : Physics2D.OverlapPoint(tempVector2).gameObject;
                        // Pressing on one object and releasing on another does nothing.
                        if (objectSelected && objectDown == objectSelected)
                        {
                            if (objectSelected == menuScript.buttons[0].gameObject)
                                Application.Quit();
                            else
                                if (objectSelected == menuScript.buttons[1].gameObject)
                            {
                                Time.timeScale = 1;
                                menuScript.gameObject.SetActive(false);
                            }
                        }
                        // Both buttons return to their normal sprites after every release, hit or
                        // miss.
                        menuScript.buttons[0].sprite = menuScript.sprites[0];
                        menuScript.buttons[1].sprite = menuScript.sprites[2];
                        objectSelected = null;
                    }
                }
                else
                {
                    if (Input.GetMouseButtonDown(0))
                    {
                        tempVector3 = UnityEngine.Camera.main.ScreenToWorldPoint(Input.mousePosition);
                        tempVector2 = new Vector2(tempVector3.x, tempVector3.y);
                        objectSelected = !Physics2D.OverlapPoint(tempVector2) ? null : Physics2D.OverlapPoint(tempVector2).gameObject;
                        if (objectSelected)
                        {
                            objectDown = objectSelected;
                            // Any collider that is hit is enlarged to 1.1 as press feedback.
                            objectSelected.transform.localScale = new Vector3(1.1f, 1.1f, 1);
                        }
                    }
                    if (Input.GetMouseButtonUp(0))
                    {
                        tempVector3 = UnityEngine.Camera.main.ScreenToWorldPoint(Input.mousePosition);
                        tempVector2 = new Vector2(tempVector3.x, tempVector3.y);
                        objectSelected = !Physics2D.OverlapPoint(tempVector2) ? null : Physics2D.OverlapPoint(tempVector2).gameObject;
                        if (objectSelected && objectDown == objectSelected)
                        {
                            // A mode button sets tiraiState 2 and its modeState, which starts the
                            // fade-in and ends this input branch; a click on the popup closes it
                            // instead.
                            if (objectSelected == selectMode[1])
                            {
                                print("Normal");
                                tiraiState = 2;
                                modeState = 0;
                            }
                            else
                                if (objectSelected == selectMode[2])
                            {
                                print("Valentine");
                                tiraiState = 2;
                                modeState = 1;
                            }
                            else
                                if (objectSelected == selectMode[3])
                            {
                                print("New Year");
                                tiraiState = 2;
                                modeState = 2;
                            }
                            else
                                if (objectSelected == selectMode[4])
                            {
                                print("Halloween");
                                tiraiState = 2;
                                modeState = 3;
                            }
                            else
                                if (objectSelected == popUp.gameObject)
                                    StartCoroutine_Auto(PopUpShow(false));
                        }
                        // Every release restores the four mode buttons to full size, so an
                        // enlarged button shrinks back even when the release misses.
                        selectMode[1].transform.localScale = Vector3.one;
                        selectMode[2].transform.localScale = Vector3.one;
                        selectMode[3].transform.localScale = Vector3.one;
                        selectMode[4].transform.localScale = Vector3.one;
                        objectSelected = null;
                    }
                }
    }

    public virtual void StartTheGame(int mode)
    {
        PlayerPrefs.SetInt("mode", mode);
        Application.LoadLevel("GameScene");
    }

    /// <summary>
    /// Starts a pop-in for each button from index 1, half a second apart, so they appear one after
    /// another without waiting for each to finish.
    /// </summary>
    public virtual IEnumerator ShowMenu()
    {
        int i;
        for (i = 1; i < selectMode.Length; i++)
        {
            StartCoroutine_Auto(PopUpMenu(i));
            yield return new WaitForSeconds(0.5f);
        }
    }

    public virtual IEnumerator PopUpMenu(int index)
    {
        int i;
        // 28 steps of 0.04 overshoot to 1.12, then 3 steps back reach 1.0; the label appears only
        // after the scale is set to exactly one.
        for (i = 0; i < 28; i++)
        {
            selectMode[index].transform.localScale = selectMode[index].transform.localScale + new Vector3(0.04f, 0.04f, 0);
            yield return new WaitForSeconds(0.01f);
        }
        for (i = 0; i < 3; i++)
        {
            selectMode[index].transform.localScale = selectMode[index].transform.localScale - new Vector3(0.04f, 0.04f, 0);
            yield return new WaitForSeconds(0.015f);
        }
        selectMode[index].transform.localScale = Vector3.one;
        texts[index].gameObject.SetActive(true);
    }

    public virtual IEnumerator PopUpShow(bool show)
    {
        int i;
        if (show)
        {
            // Sprite 0 is the English popup and sprite 1 the Indonesian one.
            popUp.sprite = popUpSprite[Application.systemLanguage != SystemLanguage.Indonesian ? 0 : 1];
            popUp.transform.localScale = new Vector3(0, 0, 1);
            popUp.gameObject.SetActive(true);
            for (i = 0; i < 28; i++)
            {
                popUp.transform.localScale = popUp.transform.localScale + new Vector3(0.04f, 0.04f, 0);
                yield return new WaitForSeconds(0.01f);
            }
            for (i = 0; i < 3; i++)
            {
                popUp.transform.localScale = popUp.transform.localScale - new Vector3(0.04f, 0.04f, 0);
                yield return new WaitForSeconds(0.015f);
            }
        }
        else
        {
            // 28 steps of 0.04 downward: from 1 the scale ends at -0.12, and then the popup is
            // hidden and set back to zero scale for the next show.
            for (i = 0; i < 28; i++)
            {
                popUp.transform.localScale = popUp.transform.localScale - new Vector3(0.04f, 0.04f, 0);
                yield return new WaitForSeconds(0.01f);
            }
            popUp.gameObject.SetActive(false);
            popUp.transform.localScale = new Vector3(0, 0, 1);
        }
    }

    public virtual void Main()
    {
    }
}
