/*
 * Builds the tournament ladder for the mode picked in the menu. Start draws distinct opponent
 * indices from 0-31 (8, 12, 16 or 32 by mode), saves them under per-mode PlayerPrefs keys and
 * reloads them on later visits until that mode's quit flag starts a new run. SetupModeGame then
 * has InstanceAIPlayer scroll the content and spawn one slot per opponent. It wraps the saved
 * match counter, parents the player marker to the current slot, marks earlier slots complete and
 * shows the current opponent's name. ButtonPlay leaves for the loading scene and ButtonBack for
 * the menu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class ModeController : MonoBehaviour
{
    /// <summary>
    /// InstanceAIPlayer appends slots here in spawn order; SetupModeGame indexes it by match
    /// counter and by position in the mode's opponent list.
    /// </summary>
    public List<GameObject> list_ButtonCoachs = new List<GameObject>();
    /// <summary>
    /// Indices into SpriteGame.instance.coachs in play order, one per slot; only the list of the
    /// current mode gets filled.
    /// </summary>
    public List<int> listValueCoachBeginer = new List<int>();
    public List<int> listValueCoachAmautuer = new List<int>();
    public List<int> listValueCoachStar = new List<int>();
    public List<int> listValueCoachChampion = new List<int>();
    /// <summary>
    /// Candidate pool 0-31; each drawn index is removed so no opponent repeats within a run.
    /// </summary>
    public List<int> list32 = new List<int>();

    public static ModeController instance;

    /// <summary>
    /// Put into img_Target of every slot before the current match.
    /// </summary>
    public Sprite targetComplete;

    /// <summary>
    /// Parent of all spawned slots; InstanceAIPlayer shifts its x by the match counter.
    /// </summary>
    public GameObject content;
    /// <summary>
    /// AI1 is spawned for slot 0 only, AI2 for every later slot.
    /// </summary>
    public GameObject AI1;
    public GameObject AI2;

    /// <summary>
    /// Marker prefab, parented under the slot of the current match.
    /// </summary>
    public GameObject character;

    public Text txt_NameCoach;

    void Awake()
    {

        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // The pool is rebuilt on each Start, so every draw begins from all 32 indices.
        for (int i = 0; i < 32; i++)
        {
            list32.Add(i);
        }

        switch (MenuController.mode)
        {
            case 0:

                // A set quit flag ends the run: the counter returns to 0 and clearing
                // ResetMatchBeginer forces a fresh draw just below.
                if(PlayerPrefs.GetInt("QuitMatchBeginer", 0) == 1)
                {
                    PlayerPrefs.SetInt("MatchBeginer", 0);
                    PlayerPrefs.SetInt("QuitMatchBeginer", 0);
                    PlayerPrefs.SetInt("ResetMatchBeginer", 0);
                }

                // ResetMatch 0 means no saved lineup, so 8 opponents are drawn and stored as
                // listCoachBeginer0 to 7; 1 means those keys are read back instead.
                if (PlayerPrefs.GetInt("ResetMatchBeginer", 0) == 0)
                {
                    for (int i = 0; i < 8; i++)
                    {
                        // The int Random.Range excludes its upper bound, so the index is always
                        // valid; removing the pick afterwards shrinks the pool from 32 to 31 and
                        // so on.
                        int random = Random.Range(0, list32.Count);
                        listValueCoachBeginer.Add(list32[random]);
                        PlayerPrefs.SetInt("listCoachBeginer" + i, list32[random]);
                        list32.RemoveAt(random);

                    }

                    // Set only after all keys are written, so later visits take the reload branch.
                    PlayerPrefs.SetInt("ResetMatchBeginer", 1);
                }
                else
                {
                    for (int i = 0; i < 8; i++)
                    {
                        listValueCoachBeginer.Add(PlayerPrefs.GetInt("listCoachBeginer" + i));
                    }
                }
                break;


            // Same flow as Beginer with 12 opponents and the Amautuer keys.
            case 1:

                if (PlayerPrefs.GetInt("QuitMatchAmautuer", 0) == 1)
                {
                    PlayerPrefs.SetInt("MatchAmautuer", 0);
                    PlayerPrefs.SetInt("QuitMatchAmautuer", 0);
                    PlayerPrefs.SetInt("ResetMatchAmautuer", 0);
                }

                if (PlayerPrefs.GetInt("ResetMatchAmautuer", 0) == 0)
                {
                    for (int i = 0; i < 12; i++)
                    {
                        int random = Random.Range(0, list32.Count);
                        listValueCoachAmautuer.Add(list32[random]);
                        PlayerPrefs.SetInt("listCoachAmautuer" + i, list32[random]);

                        listValueCoachAmautuer[i] = PlayerPrefs.GetInt("listCoachAmautuer" + i);

                        list32.RemoveAt(random);
                    }

                    PlayerPrefs.SetInt("ResetMatchAmautuer", 1);
                }
                else
                {
                    for (int i = 0; i < 12; i++)
                    {
                        listValueCoachAmautuer.Add(PlayerPrefs.GetInt("listCoachAmautuer" + i));
                    }
                }
                break;

            // Same flow with 16 opponents and the Star keys.
            case 2:

                if (PlayerPrefs.GetInt("QuitMatchStar", 0) == 1)
                {
                    PlayerPrefs.SetInt("MatchStar", 0);
                    PlayerPrefs.SetInt("QuitMatchStar", 0);
                    PlayerPrefs.SetInt("ResetMatchStar", 0);
                }

                if (PlayerPrefs.GetInt("ResetMatchStar", 0) == 0)
                {
                    for (int i = 0; i < 16; i++)
                    {
                        int random = Random.Range(0, list32.Count);
                        listValueCoachStar.Add(list32[random]);
                        PlayerPrefs.SetInt("listCoachStar" + i, list32[random]);

                        listValueCoachStar[i] = PlayerPrefs.GetInt("listCoachStar" + i);

                        list32.RemoveAt(random);
                    }

                    PlayerPrefs.SetInt("ResetMatchStar", 1);
                }
                else
                {
                    for (int i = 0; i < 16; i++)
                    {
                        listValueCoachStar.Add(PlayerPrefs.GetInt("listCoachStar" + i));
                    }
                }
                break;

            // Champion draws all 32, emptying the pool, so its lineup is a full shuffle of 0-31.
            case 3:

                if (PlayerPrefs.GetInt("QuitMatchChampion", 0) == 1)
                {
                    PlayerPrefs.SetInt("MatchChampion", 0);
                    PlayerPrefs.SetInt("QuitMatchChampion", 0);
                    PlayerPrefs.SetInt("ResetMatchChampion", 0);
                }

                if (PlayerPrefs.GetInt("ResetMatchChampion", 0) == 0)
                {
                    for (int i = 0; i < 32; i++)
                    {
                        int random = Random.Range(0, list32.Count);
                        listValueCoachChampion.Add(list32[random]);
                        PlayerPrefs.SetInt("listCoachChampion" + i, list32[random]);

                        listValueCoachChampion[i] = PlayerPrefs.GetInt("listCoachChampion" + i);

                        list32.RemoveAt(random);
                    }

                    PlayerPrefs.SetInt("ResetMatchChampion", 1);
                }
                else
                {
                    for (int i = 0; i < 32; i++)
                    {
                        listValueCoachChampion.Add(PlayerPrefs.GetInt("listCoachChampion" + i));
                    }
                }
                break;
        }       

        // Must follow the draw, since SetupModeGame reads the filled opponent list.
        SetupModeGame();

        if (Time.timeScale == 0f)
        {
            Time.timeScale = 1f;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ButtonPlay()
    {
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            SoundManager.Instance.buttonClick.Play();
        }

        // Goes to the Loadding scene, which waits three seconds and then opens build index 3.
        SceneManager.LoadScene("Loadding");
    }

    public void ButtonBack()
    {
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            SoundManager.Instance.buttonClick.Play();
        }

        SceneManager.LoadScene("Menu");
    }

    /// <summary>
    /// Spawns the ladder for the current mode, then uses that mode's saved match counter both as
    /// the marker slot and as the count of slots shown complete.
    /// </summary>
    public void SetupModeGame()
    {
        switch (MenuController.mode)
        {
            case 0:
                // Spawning comes first because list_ButtonCoachs is indexed below; the scroll
                // inside reads the counter before it wraps, so a stored 8 scrolls to -25.5 and
                // then becomes 0.
                InstanceAIPlayer(8);

                

                // A match counter of 8 wraps back to 0 and is saved; each mode tests its own match count here.
                if(PlayerPrefs.GetInt("MatchBeginer", 0) == 8)
                {
                    PlayerPrefs.SetInt("MatchBeginer", 0);
                }

                GameObject newChar0 = Instantiate(character);
                // The counter indexes list_ButtonCoachs here, so it must lie in 0-7.
                newChar0.transform.parent = list_ButtonCoachs[PlayerPrefs.GetInt("MatchBeginer", 0)].transform;

                for (int i = 0; i < list_ButtonCoachs.Count; i++)
                {
                    // With counter 3, slots 0, 1 and 2 get targetComplete and the marker sits on
                    // slot 3.
                    if (i < PlayerPrefs.GetInt("MatchBeginer", 0))
                    {
                        list_ButtonCoachs[i].GetComponent<UICoachs>().img_Target.sprite = targetComplete;
                    }

                    // Slot i shows opponent listValueCoachBeginer[i], so both lists must have the
                    // same length.
                    list_ButtonCoachs[i].GetComponent<UICoachs>().img_Coach.sprite = SpriteGame.instance.coachs[listValueCoachBeginer[i]];
                }

                // Shows the name of the current opponent's sprite.
                txt_NameCoach.text = SpriteGame.instance.coachs[listValueCoachBeginer[PlayerPrefs.GetInt("MatchBeginer", 0)]].name;

                break;

            case 1:

                // Repeats the Beginer steps with 12 slots, wrapping the counter at 12.
                InstanceAIPlayer(12);

                if (PlayerPrefs.GetInt("MatchAmautuer", 0) == 12)
                {
                    PlayerPrefs.SetInt("MatchAmautuer", 0);
                }

                GameObject newChar1 = Instantiate(character);
                newChar1.transform.parent = list_ButtonCoachs[PlayerPrefs.GetInt("MatchAmautuer", 0)].transform;

                for (int i = 0; i < list_ButtonCoachs.Count; i++)
                {
                    if (i < PlayerPrefs.GetInt("MatchAmautuer", 0))
                    {
                        list_ButtonCoachs[i].GetComponent<UICoachs>().img_Target.sprite = targetComplete;
                    }

                    list_ButtonCoachs[i].GetComponent<UICoachs>().img_Coach.sprite = SpriteGame.instance.coachs[listValueCoachAmautuer[i]];
                }

                txt_NameCoach.text = SpriteGame.instance.coachs[listValueCoachAmautuer[PlayerPrefs.GetInt("MatchAmautuer", 0)]].name;

                break;

            case 2:

                // Same steps with 16 slots, wrapping at 16.
                InstanceAIPlayer(16);

                if (PlayerPrefs.GetInt("MatchStar", 0) == 16)
                {
                    PlayerPrefs.SetInt("MatchStar", 0);
                }

                GameObject newChar2 = Instantiate(character);
                newChar2.transform.parent = list_ButtonCoachs[PlayerPrefs.GetInt("MatchStar", 0)].transform;

                for (int i = 0; i < list_ButtonCoachs.Count; i++)
                {
                    if (i < PlayerPrefs.GetInt("MatchStar", 0))
                    {
                        list_ButtonCoachs[i].GetComponent<UICoachs>().img_Target.sprite = targetComplete;
                    }

                    list_ButtonCoachs[i].GetComponent<UICoachs>().img_Coach.sprite = SpriteGame.instance.coachs[listValueCoachStar[i]];
                }

                txt_NameCoach.text = SpriteGame.instance.coachs[listValueCoachStar[PlayerPrefs.GetInt("MatchStar", 0)]].name;

                break;

            case 3:

                InstanceAIPlayer(32);

                // Champion wraps at 32 and places marker and name the same way.
                if (PlayerPrefs.GetInt("MatchChampion", 0) == 32)
                {
                    PlayerPrefs.SetInt("MatchChampion", 0);
                }

                GameObject newChar3 = Instantiate(character);
                newChar3.transform.parent = list_ButtonCoachs[PlayerPrefs.GetInt("MatchChampion", 0)].transform;

                for (int i = 0; i < list_ButtonCoachs.Count; i++)
                {
                    if (i < PlayerPrefs.GetInt("MatchChampion", 0))
                    {
                        list_ButtonCoachs[i].GetComponent<UICoachs>().img_Target.sprite = targetComplete;
                    }

                    list_ButtonCoachs[i].GetComponent<UICoachs>().img_Coach.sprite = SpriteGame.instance.coachs[listValueCoachChampion[i]];
                }

                txt_NameCoach.text = SpriteGame.instance.coachs[listValueCoachChampion[PlayerPrefs.GetInt("MatchChampion", 0)]].name;

                break;
        }    
    
    }

    /// <summary>
    /// SetupModeGame passes the mode's opponent count as number, so one slot is spawned per
    /// opponent.
    /// </summary>
    public void InstanceAIPlayer(int number)
    {
        switch (MenuController.mode)
        {
            case 0:

                // Counters 0-2 leave content where it is; 3-5 move it left by 4.25 per match, e.g.
                // 4 gives x = -17; from 6 it is held at -25.5, which is 6 × 4.25.
                if(PlayerPrefs.GetInt("MatchBeginer", 0) > 2 && PlayerPrefs.GetInt("MatchBeginer", 0) < 6)
                {
                    content.transform.position = new Vector3(-PlayerPrefs.GetInt("MatchBeginer", 0) * 4.25f, content.transform.position.y, 0);
                }
                else if(PlayerPrefs.GetInt("MatchBeginer", 0) >= 6)
                {
                    content.transform.position = new Vector3(-25.5f, content.transform.position.y, 0);
                }

                break;

            case 1:

                // Same step, held from 10 at 10 × 4.25 = -42.5.
                if (PlayerPrefs.GetInt("MatchAmautuer", 0) > 2 && PlayerPrefs.GetInt("MatchAmautuer", 0) < 10)
                {
                    content.transform.position = new Vector3(-PlayerPrefs.GetInt("MatchAmautuer", 0) * 4.25f, content.transform.position.y, 0);
                }
                else if (PlayerPrefs.GetInt("MatchAmautuer", 0) >= 10)
                {
                    content.transform.position = new Vector3(-42.5f, content.transform.position.y, 0);
                }

                break;

            case 2:

                // Same step, held from 14 at 14 × 4.25 = -59.5.
                if (PlayerPrefs.GetInt("MatchStar", 0) > 2 && PlayerPrefs.GetInt("MatchStar", 0) < 14)
                {
                    content.transform.position = new Vector3(-PlayerPrefs.GetInt("MatchStar", 0) * 4.25f, content.transform.position.y, 0);
                }
                else if (PlayerPrefs.GetInt("MatchStar", 0) >= 14)
                {
                    content.transform.position = new Vector3(-59.5f, content.transform.position.y, 0);
                }

                break;

            case 3:

                // The Champion scroll runs until match 29; e.g. match 10 gives x = -42.5, and from
                // 30 the offset is held at -127.5.
                if (PlayerPrefs.GetInt("MatchChampion", 0) > 2 && PlayerPrefs.GetInt("MatchChampion", 0) < 30)
                {
                    content.transform.position = new Vector3(-PlayerPrefs.GetInt("MatchChampion", 0) * 4.25f, content.transform.position.y, 0);
                }
                else if (PlayerPrefs.GetInt("MatchChampion", 0) >= 30)
                {
                    content.transform.position = new Vector3(-127.5f, content.transform.position.y, 0);
                }
                break;
        }

       
        for (int i = 0; i < number; i++)
        {
            // Slot 0 uses AI1 with no cup toggle; later slots use AI2, and only the last, index
            // number - 1, shows the cup.
            if (i == 0)
            {
                GameObject AI = Instantiate(AI1);
                AI.transform.parent = content.transform;

                list_ButtonCoachs.Add(AI);
            }
            else
            {               
                GameObject AI = Instantiate(AI2);
                AI.transform.parent = content.transform;

                if(i == number - 1)
                {
                    AI.GetComponent<UICoachs>().cup.SetActive(true);
                }
                else
                {
                    AI.GetComponent<UICoachs>().cup.SetActive(false);
                }

                list_ButtonCoachs.Add(AI);
            }
        }

        // The second-to-last slot reads SEMI FINAL and the last FINAL; with 8 slots the rest read
        // ROUND OF 1 to ROUND OF 6.
        for (int i = 0; i < list_ButtonCoachs.Count; i++)
        {
            if (i == list_ButtonCoachs.Count - 2)
            {
                list_ButtonCoachs[i].GetComponent<UICoachs>().txt_Round.text = "SEMI FINAL";
            }
            else if (i == list_ButtonCoachs.Count - 1)
            {
                list_ButtonCoachs[i].GetComponent<UICoachs>().txt_Round.text = "FINAL";
            }
            else
            {
                list_ButtonCoachs[i].GetComponent<UICoachs>().txt_Round.text = "ROUND OF " + (i + 1);
            }
        }

    }
}
