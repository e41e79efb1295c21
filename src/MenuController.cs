/*
 * Drives the main menu. On start, a mode button is enabled and its lock overlay hidden only when
 * its saved championMode flag is above zero, and the sound icon is matched to the saved Sound
 * setting. Picking a mode stores it in the static mode field, which the Mode scene reads, then
 * loads that scene. Help panel and sound toggle are plain button handlers, and every handler plays
 * the click only while Sound is 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuController : MonoBehaviour
{
    public static MenuController instance;

    /// <summary>
    /// Static so the choice outlives the scene load: 0 Beginer, 1 Amautuer, 2 Star, 3 for any other
    /// button; ModeController switches on it.
    /// </summary>
    public static int mode;

    public GameObject pn_Help;

    public Image img_Sound;

    public Sprite soundON, soundOFF;

    public GameObject[] listBtnMode;
    public GameObject[] listLock;

    /// <summary>
    /// Start writes indices 0 to listBtnMode.Length - 1 and index 3, so it needs at least that many
    /// entries and never fewer than four.
    /// </summary>
    public int[] championMode;
    // Start is called before the first frame update
    void Start()
    {
        if (Time.timeScale == 0f)
        {
            Time.timeScale = 1f;
        }

        for (int i = 0; i < listBtnMode.Length; i++)
        {
            championMode[i] = PlayerPrefs.GetInt("championMode" + i, 0);
            // Writing the value back stores the default 0, so the key exists from then on.
            PlayerPrefs.SetInt("championMode" + i, championMode[i]);

            if(championMode[i] > 0)
            {
                listBtnMode[i].GetComponent<Button>().interactable = true;
                listLock[i].SetActive(false);
            }
            else
            {
                listBtnMode[i].GetComponent<Button>().interactable = false;
                listLock[i].SetActive(true);
            }
        }         

        championMode[3] = PlayerPrefs.GetInt("championMode" + 3, 0);
        PlayerPrefs.SetInt("championMode" + 3, championMode[3]);

        CheckSound();
    }

    // Update is called once per frame
    void Update()
    {

    }

  
    /// <summary>
    /// Sets the static instance in Awake, before any Start runs.
    /// </summary>
    private void Awake()
    {
        instance = this;

    }

    public void ButtonModeGame(GameObject btn_Mode)
    {
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            SoundManager.Instance.buttonClick.Play();
        }

        if (btn_Mode.name == "Button Beginer")
        {
            mode = 0;
        }
        else if(btn_Mode.name == "Button Amautuer")
        {
            mode = 1;
        }
        else if(btn_Mode.name == "Button Star")
        {
            mode = 2;
        }
        else
        {
            // Any other button name falls through to mode 3, so the three names above must match
            // exactly.
            mode = 3;
        }
        SceneManager.LoadScene("Mode");
    }

    public void ButtonHelp()
    {
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            SoundManager.Instance.buttonClick.Play();
        }

        pn_Help.SetActive(true);
    }

    public void ButtonSound()
    {       
        // The click plays before muting, so turning sound off still clicks once, while turning it
        // on is silent.
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            SoundManager.Instance.buttonClick.Play();

            PlayerPrefs.SetInt("Sound", 0);
            img_Sound.sprite = soundOFF;
        }
        else
        {
            PlayerPrefs.SetInt("Sound", 1);
            img_Sound.sprite = soundON;
        }           
        
    }

    public void ExitButtonHelp()
    {
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            SoundManager.Instance.buttonClick.Play();
        }

        pn_Help.SetActive(false);
    }

    public void CheckSound()
    {
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            img_Sound.sprite = soundON;
        }
        else
        {
            img_Sound.sprite = soundOFF;
        }
    }
}
