/*
 * Runs one card match between the player and an AI: Awake builds a draw pile from sprite arrays,
 * Start begins the deal, and RunMatchTime polls once a second, letting the AI lead when its flag
 * is up. Each exchange gathers face-up cards in listUpCards. EqualCard compares the first two and
 * either gives them to the winner, offers a same-country double, or calls Penalty, which draws six
 * more cards and compares three-card totals. Static flags carry whose move it is between these
 * coroutines and Update, which draws the lights, buttons and dimming. After turn 18 or an empty
 * pile, WaitEndGame scores both squads and, on a win, saves bracket progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// One controller per scene, reached through the static instance field. Many of the flags below are
/// static, so they keep their values when a scene is reloaded; Awake and Start reset the ones a new
/// match depends on before the deal begins.
/// </summary>
public class GameController : MonoBehaviour
{
    /// <summary>
    /// Points at the controller whose Awake ran last, so a reloaded scene replaces the reference
    /// held by the previous one.
    /// </summary>
    public static GameController instance;
    private void Awake()
    {
        // Set first, before the pile is built, so that code reading GameController.instance during
        // this scene finds this object.
        instance = this;
        // Every wait in this class is a WaitForSeconds, which runs on scaled time, so a time scale
        // of 0 would stall the whole match; a scene entered while paused is put back to normal
        // speed here.
        if (Time.timeScale == 0)
        {
            Time.timeScale = 1;
        }
        // The result and the two double flags are cleared because the flags are static and would
        // otherwise carry a double left over from the previous match into this one.
        resuftGame = 0;
        doubleCardPlayer = false;
        doubleCardAI = false;
        // Each call appends one country's cards to listCard, so the pile starts grouped by country
        // in the order of these calls; dealing and AI draws then pick cards at random indices.
        InstanceCart(SpriteGame.instance.spr_Italia);
        InstanceCart(SpriteGame.instance.spr_Spain);
        InstanceCart(SpriteGame.instance.spr_England);
        InstanceCart(SpriteGame.instance.spr_Argentina);
        InstanceCart(SpriteGame.instance.spr_Germany);
        InstanceCart(SpriteGame.instance.spr_Brazil);
        InstanceCart(SpriteGame.instance.spr_France);
        InstanceCart(SpriteGame.instance.spr_Netherland);
        InstanceCart(SpriteGame.instance.spr_Croatia);
        InstanceCart(SpriteGame.instance.spr_Belgium);
        InstanceCart(SpriteGame.instance.spr_Portugal);
        InstanceCart(SpriteGame.instance.spr_Ireland);
        InstanceCart(SpriteGame.instance.spr_Russia);
        InstanceCart(SpriteGame.instance.spr_Czech);
        InstanceCart(SpriteGame.instance.spr_Uruguay);
        InstanceCart(SpriteGame.instance.spr_Sweden);
        InstanceCart(SpriteGame.instance.spr_Mali);
        InstanceCart(SpriteGame.instance.spr_Ivorycoast);
        InstanceCart(SpriteGame.instance.spr_Mexico);
        InstanceCart(SpriteGame.instance.spr_Colombia);
        InstanceCart(SpriteGame.instance.spr_Australia);
        InstanceCart(SpriteGame.instance.spr_Senegal);
        InstanceCart(SpriteGame.instance.spr_Cameroon);
        InstanceCart(SpriteGame.instance.spr_Morroco);
        InstanceCart(SpriteGame.instance.spr_Greece);
        InstanceCart(SpriteGame.instance.spr_Israel);
        InstanceCart(SpriteGame.instance.spr_Japan);
        InstanceCart(SpriteGame.instance.spr_Turkey);
        InstanceCart(SpriteGame.instance.spr_Poland);
        InstanceCart(SpriteGame.instance.spr_Switzerland);
        InstanceCart(SpriteGame.instance.spr_Canada);
        InstanceCart(SpriteGame.instance.spr_Denmark);
        InstanceCart(SpriteGame.instance.spr_Latvia);
        InstanceCart(SpriteGame.instance.spr_Togo);
        InstanceCart(SpriteGame.instance.spr_Scotland);
        InstanceCart(SpriteGame.instance.spr_USA);
        InstanceCart(SpriteGame.instance.spr_Angola);
        // The pile parent is hidden once all cards exist; a dealt or drawn card becomes visible
        // because it is re-parented out of this inactive object.
        tf_cartsSum.SetActive(false);
    }

    /// <summary>
    /// The draw pile. Dealing, AI replacement draws and penalty draws remove cards from it by
    /// index, and RunMatchTime ends the match once it is empty.
    /// </summary>
    public List<GameObject> listCard = new List<GameObject>();
    /// <summary>
    /// The AI hand. A played card is replaced at the same index (see WaitUpCardsAI), so the hand
    /// keeps its size and the fixed index ranges the AI picks from stay valid.
    /// </summary>
    public List<GameObject> listCardAI = new List<GameObject>();
    /// <summary>
    /// The player's hand, filled by SplitCards. Update and EqualCard switch each card's isUpCard
    /// and opacity to mark which cards may be played.
    /// </summary>
    public List<GameObject> listCardPlayer = new List<GameObject>();
    /// <summary>
    /// Cards captured by the player. The count is shown as SQUAD and is the base of the final score
    /// in WaitEndGame, before the eleven best card scores are added.
    /// </summary>
    public List<GameObject> listScorePlayer = new List<GameObject>();
    /// <summary>
    /// Cards captured by the AI, counted and scored the same way as the player's list.
    /// </summary>
    public List<GameObject> listScoreAI = new List<GameObject>();
    /// <summary>
    /// Face-up cards of the current exchange in play order: index 0 is the leader's card, index 1
    /// the reply, then any double and finally the six penalty draws. It is cleared once the
    /// exchange is settled.
    /// </summary>
    public List<GameObject> listUpCards = new List<GameObject>();

    /// <summary>
    /// Card prefab cloned by InstanceCart; it must carry a UICart component, which nearly every
    /// step of the match reads.
    /// </summary>
    public GameObject cards;
    /// <summary>
    /// Spawn point and parent of the whole pile; Awake deactivates it after building the cards.
    /// </summary>
    public GameObject tf_cartsSum;
    /// <summary>
    /// Player hand slots. SplitCards puts the i-th dealt card into slot i, so there must be at
    /// least as many slots as the largest deal, 9 in modes 2 and 3. Penalty slides the slots
    /// together and back.
    /// </summary>
    public GameObject[] arr_Tf_CardPlayer;
    /// <summary>
    /// Parent of the AI hand. It is visible during the deal and hidden by SplitCards once the deal
    /// ends; played cards leave it and replacements return to it.
    /// </summary>
    public GameObject tf_CardAI;
    /// <summary>
    /// Landing spot for the AI's replacement draw; the card is re-parented back under tf_CardAI
    /// half a second after it arrives.
    /// </summary>
    public GameObject tf_CardAI2;
    public Transform tf_UpCardPlayer1;
    public Transform tf_UpCardPlayer2;
    public Transform tf_UpCardAI1;
    public Transform tf_UpCardAI2;
    /// <summary>
    /// Whose move it is. Update paints the matching light red, and RunMatchTime starts an AI play
    /// while isAIUpCard is true. After a settled exchange one of them is raised for the next
    /// leader, or neither once turn has passed 18.
    /// </summary>
    public static bool isPlayerUpCard;
    public static bool isAIUpCard;
    /// <summary>
    /// Raised by WaitEndGame; RunMatchTime sets it back to false on every tick that does not end
    /// the match.
    /// </summary>
    public static bool endGame;
    public Image img_LightPlayer;
    public Image img_LightAI;
    /// <summary>
    /// Capture anchors: index 0 is the player's pile and index 1 the AI's. Won cards fly here
    /// before being re-parented under the squad transforms.
    /// </summary>
    public Transform[] tf_Score;
    /// <summary>
    /// Penalty banner: EqualCard shows it before calling Penalty, and Penalty hides it after the
    /// six draws are on the table.
    /// </summary>
    public GameObject gob_Penati;
    public GameObject gob_Doubling;
    /// <summary>
    /// Result badge shown over a settled exchange; its sprite is sp_Win, sp_Lost or sp_Draw as seen
    /// from the player's side, whoever led.
    /// </summary>
    public GameObject gob_Resuft;
    /// <summary>
    /// Six slots for the penalty draws. Penalty puts its i-th draw in slot i, so slots 0, 2 and 4
    /// hold the cards summed into r1 and slots 1, 3 and 5 those summed into r2.
    /// </summary>
    public Transform[] arr_Tf_Penalty;
    /// <summary>
    /// Who led the current exchange: 0 for the player, 1 for the AI. Chosen at random after the
    /// deal and flipped after each settled exchange, apart from the tutorial override in Penalty.
    /// EqualCard and Penalty read it to know whose card is listUpCards[0].
    /// </summary>
    public static int playUpBefore;
    /// <summary>
    /// Shows turn/18 during play and FULLTIME once turn has passed 18 or WaitEndGame runs.
    /// </summary>
    public Text txt_Time;
    public Text txt_NumberCardBox;
    public Text txt_NumberSquadPlayer;
    public Text txt_NumberSquadAI;
    /// <summary>
    /// Exchange counter. SplitCards sets it to 1, and each settled exchange adds one while it is at
    /// most 18, so it stops at 19, which RunMatchTime treats as full time.
    /// </summary>
    public int turn = 0;
    /// <summary>
    /// Raised when the player may add a second card of the led country. While it is false, Update
    /// marks the whole player hand playable again every frame.
    /// </summary>
    public static bool doubleCardPlayer = false;
    public static bool doubleCardAI = false;
    /// <summary>
    /// Hides the doubling banner while a result or penalty animation runs, even when a double flag
    /// is still set.
    /// </summary>
    public static bool isHideDouble;
    /// <summary>
    /// Sorted copies of the captured lists built in WaitEndGame, highest score first, so the first
    /// eleven entries are each side's best cards.
    /// </summary>
    public GameObject[] arrCardSquadPlayer;
    public GameObject[] arrCardSquadAI;
    public GameObject gob_PanelBlack;
    public GameObject gob_GamePlay;
    public GameObject gob_EndGame;
    public Transform endGamePlayer;
    public Transform endGameAI;
    /// <summary>
    /// End-screen slots for the revealed cards; the reveal loop reads indexes 0 to 10, so both
    /// arrays need at least eleven entries.
    /// </summary>
    public Transform[] arrTranformScoreEndGamePlayer;
    public Transform[] arrTranformScoreEndGameAI;
    public Text txt_ScorePlayer;
    public Text txt_ScoreAI;
    /// <summary>
    /// Result sprites used both for single exchanges and for the end screen, from the player's
    /// point of view.
    /// </summary>
    public Sprite sp_Win;
    public Sprite sp_Lost;
    public Sprite sp_Draw;
    /// <summary>
    /// Frame sprite that InstanceCart puts on legend cards.
    /// </summary>
    public Sprite spr_Legend;
    public Image img_Resuft;
    public GameObject btn_Next;
    public GameObject btn_Replay;
    public GameObject btn_Home;
    public GameObject btn_Pass;
    public GameObject boxCard1;
    /// <summary>
    /// Copied every frame into the Pass button's interactable state, so true lets the player pass.
    /// EqualCard raises it when the player may double and ButtonPass lowers it.
    /// </summary>
    public static bool isHideButtonPass = false;
    public Image img_AI;
    public Image img_AI2;
    public Image img_SquadAI;
    public Image img_SquadPlayer;
    public Image img_CardsAI;
    public Image img_Sound;
    /// <summary>
    /// Parents that captured cards are moved under once their flight to the score anchor has ended.
    /// </summary>
    public Transform tf_SquadAI2;
    public Transform tf_SquadPlayer2;
    /// <summary>
    /// Shown by WaitEndGame with a message naming the side that ended with fewer than eleven
    /// captured cards.
    /// </summary>
    public Text txt_NotEnoughCards;
    public Text txt_NotLoadAds;
    public GameObject pn_Pause;
    public GameObject pn_WatchVideo;
    public GameObject confettiFX;
    public GameObject pn_Champion;
    public GameObject pn_GotoHome;
    public GameObject pn_Help;
    public int showAdsFull = 0;
    /// <summary>
    /// Outcome of the finished match as set by WaitEndGame: 0 while it runs, 2 for a win, 3 for a
    /// loss, 4 for a draw.
    /// </summary>
    public int resuftGame = 0;

    /// <summary>
    /// Turns one country's sprite array into cards. Element 0 is the country's flag, and its name
    /// becomes the country text. Each later element is a player portrait whose name encodes the
    /// card: the first two characters are parsed as the score, and the text from the fourth
    /// character on is the name shown.
    /// </summary>
    public void InstanceCart(Sprite[] spr_Country)
    {
        for (int i = 0; i < spr_Country.Length; i++)
        {
            // Index 0 is skipped because it is the flag rather than a card; an array of length 1
            // adds no cards.
            if (i > 0)
            {
                // Created at the pile position and parented with its world position kept, then
                // shrunk to 0.2. A deal later scales player cards to 0.9 and AI cards to 0.6.
                GameObject card = Instantiate(cards, tf_cartsSum.transform.position, Quaternion.identity);
                card.transform.SetParent(tf_cartsSum.transform, true);
                card.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
                card.GetComponent<UICart>().img_Flag.sprite = spr_Country[0];
                card.GetComponent<UICart>().img_HeadPlayer.sprite = spr_Country[i];
                // int.Parse throws a FormatException when the first two characters are not digits,
                // and Substring throws when the name is shorter than two characters, so every
                // portrait name must start with a two-digit score. A name starting "07" shows 7.
                card.GetComponent<UICart>().txt_Score.text = int.Parse(spr_Country[i].name.Substring(0, 2)).ToString();
                card.GetComponent<UICart>().scoreCard = int.Parse(spr_Country[i].name.Substring(0, 2));
                // The third character is skipped as a separator. The text from index 3 on is
                // compared exactly against the three excluded names below and in EqualCard.
                card.GetComponent<UICart>().txt_NamePlayer.text = spr_Country[i].name.Substring(3);
                // Numbering within the country: an array of six sprites gives five cards labelled
                // 1/5 to 5/5.
                card.GetComponent<UICart>().txt_NumberCartOfCountry.text = i + "/" + (spr_Country.Length - 1);
                card.GetComponent<UICart>().txt_Country.text = spr_Country[0].name;
                // Cards scoring 90 or more get the legend frame unless they carry one of the three
                // listed names. EqualCard applies the same test, so two framed cards meeting in an
                // exchange go to a penalty.
                if (card.GetComponent<UICart>().scoreCard >= 90 &&
                    spr_Country[i].name.Substring(3) != "Abrahimovec" &&
                    spr_Country[i].name.Substring(3) != "C.Ronalvo" &&
                    spr_Country[i].name.Substring(3) != "L.Messio")
                {
                    card.GetComponent<UICart>().img_BoxLegend.sprite = spr_Legend;
                    card.GetComponent<UICart>().gob_Legend.SetActive(true);
                }
                // The finished card joins the pile; it stays there until a deal or a draw takes it
                // out by index.
                listCard.Add(card);
            }
        }
    }
    /// <summary>
    /// Deals after a 0.05 s wait. The hand size depends on the mode: 5 in mode 0, 7 in mode 1 and 9
    /// in modes 2 and 3. Any other mode deals nothing, so RunMatchTime is never started.
    /// </summary>
    IEnumerator WaitCreatCard()
    {
        yield return new WaitForSeconds(0.05f);
        switch (MenuController.mode)
        {
            case 0:
                // The saved tutorial key becomes 1 once the tutorial has been finished, which
                // Penalty writes. Until then the tutorial's own deal replaces SplitCards.
                if (PlayerPrefs.GetInt("toturial", 0) == 1)
                {
                    StartCoroutine(SplitCards(5));
                }
                else
                {
                    StartCoroutine(Toturial.instance.SplitCardsToturial());
                }
                break;
            case 1:
                // Mode 1 deals seven cards to each side, fourteen taken from the pile.
                StartCoroutine(SplitCards(7));
                break;
            case 2:
                StartCoroutine(SplitCards(9));
                break;
            case 3:
                StartCoroutine(SplitCards(9));
                break;
        }
    }
    /// <summary>
    /// Resets the per-match static flags before the deal, because a replayed scene keeps their old
    /// values. It then sets the opponent portrait and starts the deal coroutine.
    /// </summary>
    void Start()
    {
        showAdsFull = 0;
        turn = 0;
        isPlayerUpCard = false;
        isAIUpCard = false;
        endGame = false;
        isHideButtonPass = false;
        // The portrait comes from the match index saved for this mode: the saved index picks an
        // entry of the mode's coach list, and that entry indexes SpriteGame.coachs. WaitEndGame
        // repeats this lookup for the end screen.
        switch (MenuController.mode)
        {
            case 0:
                img_AI.sprite = SpriteGame.instance.coachs[ModeController.instance.listValueCoachBeginer[PlayerPrefs.GetInt("MatchBeginer", 0)]];
                break;
            case 1:
                img_AI.sprite = SpriteGame.instance.coachs[ModeController.instance.listValueCoachAmautuer[PlayerPrefs.GetInt("MatchAmautuer", 0)]];
                break;
            case 2:
                img_AI.sprite = SpriteGame.instance.coachs[ModeController.instance.listValueCoachStar[PlayerPrefs.GetInt("MatchStar", 0)]];
                break;
            case 3:
                img_AI.sprite = SpriteGame.instance.coachs[ModeController.instance.listValueCoachChampion[PlayerPrefs.GetInt("MatchChampion", 0)]];
                break;
        }
        StartCoroutine(WaitCreatCard());
    }
    /// <summary>
    /// Redraws counts, turn lights, the Pass button and the doubling banner from the shared fields
    /// every frame, so these widgets follow whatever the coroutines last set.
    /// </summary>
    void Update()
    {
        // The pile count shrinks with every deal and draw; RunMatchTime ends the match when it
        // reaches 0.
        txt_NumberCardBox.text = listCard.Count.ToString();
        txt_NumberSquadPlayer.text = "SQUAD: " + listScorePlayer.Count;
        txt_NumberSquadAI.text = "SQUAD: " + listScoreAI.Count;
        // A squad image turns on once its side holds two captured cards and is not turned off
        // again here.
        if (listScorePlayer.Count > 1)
        {
            img_SquadPlayer.enabled = true;
        }
        if (listScoreAI.Count > 1)
        {
            img_SquadAI.enabled = true;
        }
        // Red marks the side whose move it is, as set by the coroutines through the static flags.
        if (isPlayerUpCard == true)
        {
            img_LightPlayer.color = Color.red;
        }
        else
        {
            img_LightPlayer.color = Color.white;
        }

        if (isAIUpCard == true)
        {
            img_LightAI.color = Color.red;
        }
        else
        {
            img_LightAI.color = Color.white;
        }
        btn_Pass.GetComponent<Button>().interactable = isHideButtonPass;
        // The banner shows while a double is pending on either side, unless isHideDouble is set by
        // a result or penalty animation.
        if (doubleCardAI == true || doubleCardPlayer == true)
        {
            if (isHideDouble == false) gob_Doubling.SetActive(true);
            else gob_Doubling.SetActive(false);
        }
        else gob_Doubling.SetActive(false);
        // Outside a player double, each hand card is marked playable and faded back to full
        // opacity every frame. This is what undoes the 0.35 dimming from EqualCard once
        // doubleCardPlayer is cleared.
        if (doubleCardPlayer == false)
        {
            for (int i = 0; i < listCardPlayer.Count; i++)
            {
                listCardPlayer[i].GetComponent<UICart>().isUpCard = true;
                listCardPlayer[i].GetComponentInChildren<Image>().CrossFadeAlpha(1, 0.1f, true);
            }
        }
    }


    /// <summary>
    /// Deals numberCard cards to each side, alternating player then AI, and then opens the first
    /// exchange. Each round takes two cards from the pile, so a deal of 9 removes 18. The player's
    /// cards are turned face up in their slots, while the AI's keep their notUpCard cover under
    /// tf_CardAI.
    /// </summary>
    IEnumerator SplitCards(int numberCard)
    {
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
            SoundManager.Instance.splitCardStart.Play();
        yield return new WaitForSeconds(0.1f);
        // Slot i of arr_Tf_CardPlayer receives the i-th player card, so numberCard may not exceed
        // the slot count.
        for (int i = 0; i < numberCard; i++)
        {
            yield return new WaitForSeconds(0.01f);
            // Random.Range with int bounds excludes the upper bound, so this is a valid index as
            // long as the pile is not empty.
            int indexPlayer = Random.Range(0, listCard.Count);
            // The card keeps its world position when re-parented; the MoveTo below is what carries
            // it into the slot while it scales and turns half a turn about y.
            listCard[indexPlayer].transform.SetParent(arr_Tf_CardPlayer[i].transform, true);
            Hashtable args1 = new Hashtable();
            args1.Add("position", arr_Tf_CardPlayer[i].transform.position);
            args1.Add("easeType", "Linear");
            args1.Add("time", 0.3f);
            args1.Add("loopType", "none");
            iTween.MoveTo(listCard[indexPlayer], args1);
            Hashtable args = new Hashtable();
            args.Add("scale", new Vector3(0.9f, 0.9f, 0.9f));
            args.Add("easeType", "Linear");
            args.Add("time", 0.3f);
            args.Add("loopType", "none");
            iTween.ScaleTo(listCard[indexPlayer], args);
            Hashtable args2 = new Hashtable();
            args2.Add("y", 0.5f);
            args2.Add("easeType", "Linear");
            args2.Add("time", 0.3f);
            iTween.RotateBy(listCard[indexPlayer], args2);
            listCardPlayer.Add(listCard[indexPlayer]);
            // The card is still read through listCard[indexPlayer] after this wait, so it is
            // removed from the pile only afterwards.
            yield return new WaitForSeconds(0.005f);
            listCard[indexPlayer].GetComponent<UICart>().notUpCard.SetActive(false);
            listCard[indexPlayer].GetComponent<UICart>().isUpCard = true;
            listCard.RemoveAt(indexPlayer);
            // The AI index is drawn after the player's card has left the pile, so it indexes the
            // shortened list.
            int indexAI = Random.Range(0, listCard.Count);
            listCard[indexAI].transform.SetParent(tf_CardAI.transform, true);
            Hashtable args3 = new Hashtable();
            args3.Add("position", tf_CardAI.transform.position);
            args3.Add("easeType", "Linear");
            args3.Add("time", 0.3f);
            args3.Add("loopType", "none");
            iTween.MoveTo(listCard[indexAI], args3);
            Hashtable args4 = new Hashtable();
            args4.Add("scale", new Vector3(0.6f, 0.6f, 0.6f));
            args4.Add("easeType", "Linear");
            args4.Add("time", 0.3f);
            args4.Add("loopType", "none");
            iTween.ScaleTo(listCard[indexAI], args4);
            listCardAI.Add(listCard[indexAI]);
            listCard.RemoveAt(indexAI);
        }
        // After a fresh deal turn goes from 0 to 1, the first exchange.
        yield return new WaitForSeconds(0.1f);
        if (turn < 18)
        {
            turn++;
            txt_Time.text = turn + "/18";
        }
        yield return new WaitForSeconds(0.4f);
        // The dealt AI hand is hidden and img_CardsAI is shown in its place; the AI's cards stay
        // in listCardAI and move only when played.
        tf_CardAI.SetActive(false);
        img_CardsAI.enabled = true;
        // 0 or 1 with equal chance, since the upper bound is excluded: 0 lets the player lead the
        // first exchange, 1 the AI.
        playUpBefore = Random.Range(0, 2);
        if (playUpBefore == 0)
        {
            isPlayerUpCard = true;
            isAIUpCard = false;
        }
        else
        {
            isPlayerUpCard = false;
            isAIUpCard = true;
        }
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
            SoundManager.Instance.refereeStartGame.Play();
        // The match loop starts only after the leader has been chosen, so its first tick already
        // sees the flags set above.
        StartCoroutine(RunMatchTime());
    }

    /// <summary>
    /// The match loop. Once a second it checks for the end; then, if the AI is to lead and no
    /// double is pending, it waits for the whole AI play before ticking again. The end test runs
    /// first, so a finished match starts no more AI plays.
    /// </summary>
    public IEnumerator RunMatchTime()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            // turn reaches 19 after the 18th settled exchange. An empty pile ends the match too,
            // since AI replacement draws and penalty draws take their cards from it.
            if (turn > 18 || listCard.Count <= 0)
            {
                yield return StartCoroutine(WaitEndGame());
                break;
            }
            txt_Time.text = turn + "/18";
            endGame = false;
            // An AI lead starts only when neither double flag is set; while the player is deciding
            // on a double, the loop keeps ticking without acting.
            if (isAIUpCard == true)
            {
                if (endGame == false)
                {
                    if (doubleCardAI == false)
                        if (doubleCardPlayer == false)
                        {
                            // Until the tutorial key is 1, the tutorial's scripted play runs
                            // instead of WaitUpCardsAI, aimed at the same slot.
                            if (PlayerPrefs.GetInt("toturial", 0) == 1)
                            {
                                yield return StartCoroutine(WaitUpCardsAI(tf_UpCardAI1));
                            }
                            else
                            {
                                yield return StartCoroutine(Toturial.instance.WaitUpCardsAIToturial(tf_UpCardAI1));
                            }
                        }
                }
            }
        }
    }
    /// <summary>
    /// Sorts in place, highest scoreCard first, by comparing each position with every later one and
    /// swapping when the later card is higher. For scores [70, 92, 85]: i = 0 swaps 70 and 92,
    /// giving [92, 70, 85]; i = 1 swaps 70 and 85, giving [92, 85, 70]. Equal scores are not
    /// swapped.
    /// </summary>
    public void SortList(GameObject[] arr)
    {
        for (int i = 0; i < arr.Length - 1; i++)
        {
            for (int j = i + 1; j < arr.Length; j++)
            {
                if (arr[i].GetComponent<UICart>().scoreCard < arr[j].GetComponent<UICart>().scoreCard)
                {
                    GameObject tempShort = arr[i];
                    arr[i] = arr[j];
                    arr[j] = tempShort;
                }
            }
        }
    }
    /// <summary>
    /// Ends the match and shows the result. When both sides captured at least eleven cards, each
    /// side's score is its capture count plus its eleven best card scores. Otherwise a side short
    /// of eleven loses outright, with the AI checked first. Saved progress advances on a win.
    /// </summary>
    IEnumerator WaitEndGame()
    {
        // Clearing the move and double flags turns both lights white and hides the doubling banner
        // through Update.
        endGame = true;
        doubleCardAI = false;
        doubleCardPlayer = false;
        isAIUpCard = false;
        isPlayerUpCard = false;
        txt_Time.text = "FULLTIME";
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
            SoundManager.Instance.refereeEndGame.Play();
        // Scores start as the capture counts; the card scores are added in the reveal loop below.
        int _scorePlayer = listScorePlayer.Count;
        int _scoreAI = listScoreAI.Count;
        txt_ScorePlayer.text = _scorePlayer.ToString();
        txt_ScoreAI.text = _scoreAI.ToString();
        // k1 and k2 cap the number of cards moved to the end screen at eleven; a side with fewer
        // has all its cards moved.
        int k1 = _scorePlayer, k2 = _scoreAI;
        if (k1 >= 11) k1 = 11;
        if (k2 >= 11) k2 = 11;
        // Same portrait lookup as in Start, read before any progress is saved below.
        switch (MenuController.mode)
        {
            case 0:
                img_AI2.sprite = SpriteGame.instance.coachs[ModeController.instance.listValueCoachBeginer[PlayerPrefs.GetInt("MatchBeginer", 0)]];
                break;
            case 1:
                img_AI2.sprite = SpriteGame.instance.coachs[ModeController.instance.listValueCoachAmautuer[PlayerPrefs.GetInt("MatchAmautuer", 0)]];
                break;
            case 2:
                img_AI2.sprite = SpriteGame.instance.coachs[ModeController.instance.listValueCoachStar[PlayerPrefs.GetInt("MatchStar", 0)]];
                break;
            case 3:
                img_AI2.sprite = SpriteGame.instance.coachs[ModeController.instance.listValueCoachChampion[PlayerPrefs.GetInt("MatchChampion", 0)]];
                break;
        }
        // The result image and buttons stay hidden until the outcome is known at the end of the
        // sequence.
        img_Resuft.enabled = false;
        btn_Next.SetActive(false);
        btn_Replay.SetActive(false);
        btn_Home.SetActive(false);
        // Copies are sorted, not the lists; the first eleven entries of each array are the best
        // cards, which the reveal loop and the hide loops rely on.
        arrCardSquadAI = listScoreAI.ToArray();
        arrCardSquadPlayer = listScorePlayer.ToArray();
        SortList(arrCardSquadAI);
        SortList(arrCardSquadPlayer);

        // The scene switch waits 2 s for the whistle, then 0.5 s with the black panel shown; the
        // cards below are moved while that panel is still up.
        yield return new WaitForSeconds(2);
        gob_PanelBlack.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        gob_GamePlay.SetActive(false);
        gob_EndGame.SetActive(true);
        // Up to eleven of the best player cards are parented with their world position kept and
        // set to half scale on the end-screen anchor.
        for (int i = 0; i < k1; i++)
        {
            Hashtable argss = new Hashtable();
            argss.Add("position", endGamePlayer.position);
            argss.Add("easeType", "Linear");
            // A time of 0 places the card at the anchor at once instead of animating it.
            argss.Add("time", 0.00f);
            argss.Add("loopType", "none");
            iTween.MoveTo(arrCardSquadPlayer[i], argss);
            arrCardSquadPlayer[i].transform.SetParent(endGamePlayer, true);
            arrCardSquadPlayer[i].transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        }
        for (int i = 0; i < k2; i++)
        {
            Hashtable argss = new Hashtable();
            argss.Add("position", endGameAI.position);
            argss.Add("easeType", "Linear");
            argss.Add("time", 0.00f);
            argss.Add("loopType", "none");
            iTween.MoveTo(arrCardSquadAI[i], argss);
            arrCardSquadAI[i].transform.SetParent(endGameAI, true);
            arrCardSquadAI[i].transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        }
        yield return new WaitForSeconds(0.5f);
        gob_PanelBlack.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        // Both sides reached eleven cards: the eleven best of each side are revealed one pair at a
        // time and their scores added.
        if (arrCardSquadAI.Length >= 11 && arrCardSquadPlayer.Length >= 11)
        {
            // One pair every 1.1 s: each side's i-th best card flies to slot i, grows to 0.8,
            // flips, loses its cover, and its score is added to the total shown.
            for (int i = 0; i < 11; i++)
            {
                yield return new WaitForSeconds(1.0f);
                if (PlayerPrefs.GetInt("Sound", 1) == 1)
                    SoundManager.Instance.splitCards.Play();
                Hashtable args1 = new Hashtable();
                args1.Add("position", arrTranformScoreEndGamePlayer[i].position);
                args1.Add("easeType", "Linear");
                args1.Add("time", 0.4f);
                args1.Add("loopType", "none");
                iTween.MoveTo(arrCardSquadPlayer[i], args1);
                Hashtable args3 = new Hashtable();
                args3.Add("scale", new Vector3(0.8f, 0.8f, 0.8f));
                args3.Add("easeType", "Linear");
                args3.Add("time", 0.4f);
                args3.Add("loopType", "none");
                iTween.ScaleTo(arrCardSquadPlayer[i], args3);
                Hashtable args2 = new Hashtable();
                args2.Add("y", 0.5f);
                args2.Add("easeType", "Linear");
                args2.Add("time", 0.4f);
                iTween.RotateBy(arrCardSquadPlayer[i], args2);
                Hashtable args4 = new Hashtable();
                args4.Add("position", arrTranformScoreEndGameAI[i].position);
                args4.Add("easeType", "Linear");
                args4.Add("time", 0.4f);
                args4.Add("loopType", "none");
                iTween.MoveTo(arrCardSquadAI[i], args4);
                Hashtable args5 = new Hashtable();
                args5.Add("scale", new Vector3(0.8f, 0.8f, 0.8f));
                args5.Add("easeType", "Linear");
                args5.Add("time", 0.4f);
                args5.Add("loopType", "none");
                iTween.ScaleTo(arrCardSquadAI[i], args5);
                Hashtable args6 = new Hashtable();
                args6.Add("y", 0.5f);
                args6.Add("easeType", "Linear");
                args6.Add("time", 0.4f);
                iTween.RotateBy(arrCardSquadAI[i], args6);
                yield return new WaitForSeconds(0.1f);
                arrCardSquadPlayer[i].GetComponent<UICart>().notUpCard.SetActive(false);
                // Example: 14 captured cards whose eleven best total 900 end at 914; 12 cards
                // totalling 905 end at 917, so that side wins.
                _scorePlayer += arrCardSquadPlayer[i].GetComponent<UICart>().scoreCard;
                txt_ScorePlayer.text = _scorePlayer.ToString();
                _scoreAI += arrCardSquadAI[i].GetComponent<UICart>().scoreCard;
                txt_ScoreAI.text = _scoreAI.ToString();
                arrCardSquadAI[i].GetComponent<UICart>().notUpCard.SetActive(false);
            }
            yield return new WaitForSeconds(0.25f);
            // Only the eleven revealed cards stay visible on the end screen; indexes above 10 are
            // hidden.
            for (int i = 0; i < arrCardSquadPlayer.Length; i++)
            {
                if (i > 10)
                {
                    arrCardSquadPlayer[i].SetActive(false);
                }
                else
                {
                    arrCardSquadPlayer[i].SetActive(true);
                }
            }
            for (int i = 0; i < arrCardSquadAI.Length; i++)
            {
                if (i > 10)
                {
                    arrCardSquadAI[i].SetActive(false);
                }
                else
                {
                    arrCardSquadAI[i].SetActive(true);
                }
            }
            // Home is offered whatever the outcome.
            img_Resuft.enabled = true;
            btn_Home.SetActive(true);
            // A win advances the saved match index of the current mode and enables Next; a loss or
            // a draw offers Replay instead.
            if (_scorePlayer > _scoreAI)
            {
                img_Resuft.sprite = sp_Win;
                resuftGame = 2;
                SoundManager.Instance.win.Play();
                btn_Next.SetActive(true);
                btn_Replay.SetActive(false);
                switch (MenuController.mode)
                {
                    case 0:
                        // The saved index stops at 8 in mode 0, and at 12, 16 and 32 in modes 1 to
                        // 3. A win that reaches the cap, or any win once the index is already
                        // there, adds one to this mode's saved champion count.
                        int matchBeginer = PlayerPrefs.GetInt("MatchBeginer", 0);
                        if (matchBeginer < 8)
                        {
                            matchBeginer++;
                            PlayerPrefs.SetInt("MatchBeginer", matchBeginer);
                        }
                        if (matchBeginer == 8)
                        {
                            MenuController.instance.championMode[0] = PlayerPrefs.GetInt("championMode" + 0, 0);
                            MenuController.instance.championMode[0]++;
                            PlayerPrefs.SetInt("championMode" + 0, MenuController.instance.championMode[0]);
                        }
                        break;
                    case 1:
                        int matchAmautuer = PlayerPrefs.GetInt("MatchAmautuer", 0);
                        if (matchAmautuer < 12)
                        {
                            matchAmautuer++;
                            PlayerPrefs.SetInt("MatchAmautuer", matchAmautuer);
                        }
                        if (matchAmautuer == 12)
                        {
                            MenuController.instance.championMode[1] = PlayerPrefs.GetInt("championMode" + 1, 0);
                            MenuController.instance.championMode[1]++;
                            PlayerPrefs.SetInt("championMode" + 1, MenuController.instance.championMode[1]);
                        }
                        break;
                    case 2:
                        int matchStar = PlayerPrefs.GetInt("MatchStar", 0);
                        if (matchStar < 16)
                        {
                            matchStar++;
                            PlayerPrefs.SetInt("MatchStar", matchStar);
                        }
                        if (matchStar == 16)
                        {
                            MenuController.instance.championMode[2] = PlayerPrefs.GetInt("championMode" + 2, 0);
                            MenuController.instance.championMode[2]++;
                            PlayerPrefs.SetInt("championMode" + 2, MenuController.instance.championMode[2]);
                        }
                        break;
                    case 3:
                        int matchChampion = PlayerPrefs.GetInt("MatchChampion", 0);
                        if (matchChampion < 32)
                        {
                            matchChampion++;
                            PlayerPrefs.SetInt("MatchChampion", matchChampion);
                        }
                        if (matchChampion == 32)
                        {
                            MenuController.instance.championMode[3] = PlayerPrefs.GetInt("championMode" + 3, 0);
                            MenuController.instance.championMode[3]++;
                            PlayerPrefs.SetInt("championMode" + 3, MenuController.instance.championMode[3]);
                        }
                        break;
                }
            }
            else if (_scorePlayer < _scoreAI)
            {
                // The player's total is lower: resuftGame 3, Replay enabled, no progress saved.
                img_Resuft.sprite = sp_Lost;
                btn_Next.SetActive(false);
                btn_Replay.SetActive(true);
                resuftGame = 3;
                SoundManager.Instance.lost.Play();
            }
            else
            {
                // A draw saves no progress and plays no sound.
                img_Resuft.sprite = sp_Draw;
                btn_Next.SetActive(false);
                btn_Replay.SetActive(true);
                resuftGame = 4;
            }
        }
        else if (arrCardSquadAI.Length < 11)
        {
            // Reached when the AI has fewer than eleven cards, whatever the player holds, so if
            // both sides fall short the player is given the win. No cards are revealed and all
            // captured cards are hidden.
            txt_NotEnoughCards.enabled = true;
            txt_NotEnoughCards.text = "The opponent did not collect enough 11 cards.";
            for (int i = 0; i < arrCardSquadAI.Length; i++)
            {
                arrCardSquadAI[i].SetActive(false);
            }
            for (int i = 0; i < arrCardSquadPlayer.Length; i++)
            {
                arrCardSquadPlayer[i].SetActive(false);
            }
            // Same progress update as a revealed win, with the same caps and champion count.
            switch (MenuController.mode)
            {
                case 0:
                    int matchBeginer = PlayerPrefs.GetInt("MatchBeginer", 0);
                    if (matchBeginer < 8)
                    {
                        matchBeginer++;
                        PlayerPrefs.SetInt("MatchBeginer", matchBeginer);
                    }
                    if (matchBeginer == 8)
                    {
                        MenuController.instance.championMode[0] = PlayerPrefs.GetInt("championMode" + 0, 0);
                        MenuController.instance.championMode[0]++;
                        PlayerPrefs.SetInt("championMode" + 0, MenuController.instance.championMode[0]);
                    }
                    break;
                case 1:
                    int matchAmautuer = PlayerPrefs.GetInt("MatchAmautuer", 0);
                    if (matchAmautuer < 12)
                    {
                        matchAmautuer++;
                        PlayerPrefs.SetInt("MatchAmautuer", matchAmautuer);
                    }
                    if (matchAmautuer == 12)
                    {
                        MenuController.instance.championMode[1] = PlayerPrefs.GetInt("championMode" + 1, 0);
                        MenuController.instance.championMode[1]++;
                        PlayerPrefs.SetInt("championMode" + 1, MenuController.instance.championMode[1]);
                    }
                    break;
                case 2:
                    int matchStar = PlayerPrefs.GetInt("MatchStar", 0);
                    if (matchStar < 16)
                    {
                        matchStar++;
                        PlayerPrefs.SetInt("MatchStar", matchStar);
                    }
                    if (matchStar == 16)
                    {
                        MenuController.instance.championMode[2] = PlayerPrefs.GetInt("championMode" + 2, 0);
                        MenuController.instance.championMode[2]++;
                        PlayerPrefs.SetInt("championMode" + 2, MenuController.instance.championMode[2]);
                    }
                    break;
                case 3:
                    int matchChampion = PlayerPrefs.GetInt("MatchChampion", 0);
                    if (matchChampion < 32)
                    {
                        matchChampion++;
                        PlayerPrefs.SetInt("MatchChampion", matchChampion);
                    }
                    if (matchChampion == 32)
                    {
                        MenuController.instance.championMode[3] = PlayerPrefs.GetInt("championMode" + 3, 0);
                        MenuController.instance.championMode[3]++;
                        PlayerPrefs.SetInt("championMode" + 3, MenuController.instance.championMode[3]);
                    }
                    break;
            }
            img_Resuft.enabled = true;
            btn_Home.SetActive(true);
            // Same result presentation as a revealed win: win sprite, Next, resuftGame 2.
            img_Resuft.sprite = sp_Win;
            btn_Next.SetActive(true);
            btn_Replay.SetActive(false);
            resuftGame = 2;
            SoundManager.Instance.win.Play();
        }
        else if (arrCardSquadPlayer.Length < 11)
        {
            // Only the player fell short while the AI holds eleven or more: the match is lost
            // without a reveal.
            txt_NotEnoughCards.enabled = true;
            txt_NotEnoughCards.text = "You did not collect enough 11 cards.";
            for (int i = 0; i < arrCardSquadAI.Length; i++)
            {
                arrCardSquadAI[i].SetActive(false);
            }
            for (int i = 0; i < arrCardSquadPlayer.Length; i++)
            {
                arrCardSquadPlayer[i].SetActive(false);
            }
            img_Resuft.enabled = true;
            btn_Home.SetActive(true);
            img_Resuft.sprite = sp_Lost;
            btn_Next.SetActive(false);
            btn_Replay.SetActive(true);
            resuftGame = 3;
            SoundManager.Instance.lost.Play();
        }
    }
    /// <summary>
    /// Starts the confetti coroutine and returns at once.
    /// </summary>
    public void CreatConfettiFX()
    {
        StartCoroutine(InstanceConfettiFX());
    }

    /// <summary>
    /// Spawns three confetti effects along y = 4.5 at x = -4.5, 0 and 4.5, then repeats that every
    /// 2 s for 100 more rounds, 303 instances over about 200 s. The instances are not destroyed
    /// here; Unity stops the loop early if this object is disabled or destroyed.
    /// </summary>
    IEnumerator InstanceConfettiFX()
    {
        Instantiate(confettiFX, new Vector3(0, 4.5f, 0), Quaternion.identity);
        Instantiate(confettiFX, new Vector3(-4.5f, 4.5f, 0), Quaternion.identity);
        Instantiate(confettiFX, new Vector3(4.5f, 4.5f, 0), Quaternion.identity);
        for (int j = 0; j < 100; j++)
        {
            yield return new WaitForSeconds(2);
            Instantiate(confettiFX, new Vector3(0, 4.5f, 0), Quaternion.identity);
            Instantiate(confettiFX, new Vector3(-4.5f, 4.5f, 0), Quaternion.identity);
            Instantiate(confettiFX, new Vector3(4.5f, 4.5f, 0), Quaternion.identity);
        }
    }
    /// <summary>
    /// Plays one AI card into the given slot and refills the hand from the pile. When the player
    /// led (playUpBefore 0) the AI is replying, so EqualCard then settles the exchange; when the AI
    /// led, the move passes to the player. A reply looks for a card that beats or shares the
    /// country of the led card, while a lead is random.
    /// </summary>
    IEnumerator WaitUpCardsAI(Transform tf_UpCardAI)
    {
        // The AI light stays red during this 0.4 s pause, since isAIUpCard is lowered only once a
        // card has been chosen.
        yield return new WaitForSeconds(0.4f);
        int numberUpAI = 0;
        // The mode limits the candidates: replies search the first 4 cards in mode 0, the first 5
        // in mode 1 and the whole hand in modes 2 and 3; leads pick at random from indexes 0–2,
        // 0–4, 0–7 and 0–8.
        switch (MenuController.mode)
        {
            case 0:
                if (playUpBefore == 0)
                {
                    // Example: the led card scores 80, and the first hand cards score 75, 82 and
                    // 90 from other countries. Index 0 fails both tests and index 1 scores at
                    // least 80, so card 1 is played. If no candidate passes, the random index
                    // drawn first stays.
                    numberUpAI = Random.Range(0, 3);
                    for (int i = 0; i < 4; i++)
                    {
                        if (listCardAI[i].GetComponent<UICart>().scoreCard >= listUpCards[0].GetComponent<UICart>().scoreCard)
                        {
                            numberUpAI = i;
                            break;
                        }
                        // A card of the led country is taken even when it is lower, and a shared
                        // country makes EqualCard call Penalty.
                        if (listCardAI[i].GetComponent<UICart>().txt_Country.text.Equals(listUpCards[0].GetComponent<UICart>().txt_Country.text))
                        {
                            numberUpAI = i;
                            break;
                        }
                    }
                }
                else
                {
                    // When the AI leads, nothing is compared, so the choice is a random index in
                    // the mode's range.
                    numberUpAI = Random.Range(0, 3);
                }
                break;
            case 1:
                if (playUpBefore == 0)
                {
                    numberUpAI = Random.Range(0, 5);
                    for (int i = 0; i < 5; i++)
                    {
                        if (listCardAI[i].GetComponent<UICart>().scoreCard >= listUpCards[0].GetComponent<UICart>().scoreCard)
                        {
                            numberUpAI = i;
                            break;
                        }
                        if (listCardAI[i].GetComponent<UICart>().txt_Country.text.Equals(listUpCards[0].GetComponent<UICart>().txt_Country.text))
                        {
                            numberUpAI = i;
                            break;
                        }
                    }
                }
                else
                {
                    numberUpAI = Random.Range(0, 5);
                }
                break;
            case 2:
                if (playUpBefore == 0)
                {
                    numberUpAI = Random.Range(0, 8);
                    for (int i = 0; i < listCardAI.Count; i++)
                    {
                        if (listCardAI[i].GetComponent<UICart>().scoreCard >= listUpCards[0].GetComponent<UICart>().scoreCard)
                        {
                            numberUpAI = i;
                            break;
                        }
                        if (listCardAI[i].GetComponent<UICart>().txt_Country.text.Equals(listUpCards[0].GetComponent<UICart>().txt_Country.text))
                        {
                            numberUpAI = i;
                            break;
                        }
                    }
                }
                else
                {
                    numberUpAI = Random.Range(0, 8);
                }
                break;
            case 3:
                if (playUpBefore == 0)
                {
                    numberUpAI = Random.Range(0, 9);
                    for (int i = 0; i < listCardAI.Count; i++)
                    {
                        if (listCardAI[i].GetComponent<UICart>().scoreCard >= listUpCards[0].GetComponent<UICart>().scoreCard)
                        {
                            numberUpAI = i;
                            break;
                        }
                        if (listCardAI[i].GetComponent<UICart>().txt_Country.text.Equals(listUpCards[0].GetComponent<UICart>().txt_Country.text))
                        {
                            numberUpAI = i;
                            break;
                        }
                    }
                }
                else
                {
                    numberUpAI = Random.Range(0, 9);
                }
                break;
        }

        // The card keeps its world position when re-parented to the slot and is then animated
        // there: moved, scaled to 0.9 and turned half a turn about y.
        Vector3 pos = tf_UpCardAI.transform.position;
        listCardAI[numberUpAI].transform.SetParent(tf_UpCardAI, true);
        Hashtable args = new Hashtable();
        args.Add("position", pos);
        args.Add("easeType", "Linear");
        args.Add("time", 0.4f);
        args.Add("loopType", "none");
        iTween.MoveTo(listCardAI[numberUpAI], args);
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
            SoundManager.Instance.splitCards.Play();
        Hashtable args2 = new Hashtable();
        args2.Add("scale", new Vector3(0.9f, 0.9f, 0.9f));
        args2.Add("easeType", "Linear");
        args2.Add("time", 0.4f);
        args2.Add("loopType", "none");
        iTween.ScaleTo(listCardAI[numberUpAI], args2);
        Hashtable args3 = new Hashtable();
        args3.Add("y", 0.5f);
        args3.Add("easeType", "Linear");
        args3.Add("time", 0.4f);
        iTween.RotateBy(listCardAI[numberUpAI], args3);
        // Lowered as soon as the card is chosen, which turns the AI light white while the card is
        // still moving.
        isAIUpCard = false;
        // The played card joins listUpCards after any earlier cards, so when the player led it
        // lands at index 1 and EqualCard reads it as the reply.
        listUpCards.Add(listCardAI[numberUpAI]);
        GameObject _cardAI = listCardAI[numberUpAI];
        listCardAI.RemoveAt(numberUpAI);
        yield return new WaitForSeconds(0.25f);
        _cardAI.GetComponent<UICart>().notUpCard.SetActive(false);
        yield return new WaitForSeconds(0.25f);
        // Needs at least one card in the pile; RunMatchTime starts an AI play only while the pile
        // is not empty.
        int newCardAIIndex = Random.Range(0, listCard.Count);
        Vector3 newPos = tf_CardAI2.transform.position;
        listCard[newCardAIIndex].transform.SetParent(tf_CardAI2.transform, true);
        Hashtable argAI = new Hashtable();
        argAI.Add("position", newPos);
        argAI.Add("easeType", "Linear");
        argAI.Add("time", 0.4f);
        argAI.Add("loopType", "none");
        iTween.MoveTo(listCard[newCardAIIndex], argAI);
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
            SoundManager.Instance.splitCards.Play();
        Hashtable args4 = new Hashtable();
        args4.Add("scale", new Vector3(0.6f, 0.6f, 0.6f));
        args4.Add("easeType", "Linear");
        args4.Add("time", 0.4f);
        args4.Add("loopType", "none");
        iTween.ScaleTo(listCard[newCardAIIndex], args4);
        // Inserting at the played card's index keeps the hand size and the positions of the other
        // cards, which the fixed index ranges above depend on.
        listCardAI.Insert(numberUpAI, listCard[newCardAIIndex]);
        listCard.Remove(listCard[newCardAIIndex]);
        yield return new WaitForSeconds(0.5f);
        // After the 0.5 s landing, the replacement joins the hidden hand parent.
        listCardAI[numberUpAI].transform.SetParent(tf_CardAI.transform, true);
        // playUpBefore still names the leader here. 0 means the AI has just replied and the two
        // cards are compared now; 1 means the AI led and the player replies next, with any pending
        // player double cleared.
        if (playUpBefore == 0)
        {
            yield return StartCoroutine(EqualCard());
        }
        else
        {
            isPlayerUpCard = true;
            doubleCardPlayer = false;
        }
    }

    /// <summary>
    /// Plays the AI's double: the card at numberUpAI, which EqualCard found to share the led card's
    /// country, goes to the second AI slot and is refilled from the pile like a normal play. It
    /// does not settle the exchange; EqualCard continues once this returns.
    /// </summary>
    public IEnumerator WaitDoubleCardsAI(Transform tf_UpCardAI, int numberUpAI)
    {
        // Raised for the length of the double, so the AI light shows red while the card moves;
        // RunMatchTime starts nothing meanwhile because doubleCardAI is set.
        isAIUpCard = true;
        yield return new WaitForSeconds(0.4f);
        Vector3 pos = tf_UpCardAI.position;
        listCardAI[numberUpAI].transform.SetParent(tf_UpCardAI, true);
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
            SoundManager.Instance.splitCards.Play();
        Hashtable args = new Hashtable();
        args.Add("position", pos);
        args.Add("easeType", "Linear");
        args.Add("time", 0.4f);
        args.Add("loopType", "none");
        iTween.MoveTo(listCardAI[numberUpAI], args);
        Hashtable args2 = new Hashtable();
        args2.Add("scale", new Vector3(0.9f, 0.9f, 0.9f));
        args2.Add("easeType", "Linear");
        args2.Add("time", 0.4f);
        args2.Add("loopType", "none");
        iTween.ScaleTo(listCardAI[numberUpAI], args2);
        Hashtable args3 = new Hashtable();
        args3.Add("y", 0.5f);
        args3.Add("easeType", "Linear");
        args3.Add("time", 0.4f);
        iTween.RotateBy(listCardAI[numberUpAI], args3);
        // Added after the leader's card and the player's reply, so it becomes listUpCards[2].
        listUpCards.Add(listCardAI[numberUpAI]);
        GameObject _cardAI = listCardAI[numberUpAI];
        listCardAI.RemoveAt(numberUpAI);
        yield return new WaitForSeconds(0.25f);
        _cardAI.GetComponent<UICart>().notUpCard.SetActive(false);
        yield return new WaitForSeconds(0.25f);
        int newCardAIIndex = Random.Range(0, listCard.Count);
        Vector3 newPos = tf_CardAI2.transform.position;
        listCard[newCardAIIndex].transform.SetParent(tf_CardAI2.transform, true);
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
            SoundManager.Instance.splitCards.Play();
        Hashtable argAI = new Hashtable();
        argAI.Add("position", newPos);
        argAI.Add("easeType", "Linear");
        argAI.Add("time", 0.4f);
        argAI.Add("loopType", "none");
        iTween.MoveTo(listCard[newCardAIIndex], argAI);
        Hashtable args4 = new Hashtable();
        args4.Add("scale", new Vector3(0.6f, 0.6f, 0.6f));
        args4.Add("easeType", "Linear");
        args4.Add("time", 0.4f);
        args4.Add("loopType", "none");
        iTween.ScaleTo(listCard[newCardAIIndex], args4);
        // Same refill at the played index as in WaitUpCardsAI, so the hand keeps its size.
        listCardAI.Insert(numberUpAI, listCard[newCardAIIndex]);
        listCard.Remove(listCard[newCardAIIndex]);
        yield return new WaitForSeconds(0.5f);
        listCardAI[numberUpAI].transform.SetParent(tf_CardAI.transform, true);
        // doubleCardAI is left set; EqualCard reads it right after this returns to decide whether
        // the player may answer the double.
        isAIUpCard = false;
        doubleCardPlayer = false;
    }

    /// <summary>
    /// Settles the exchange from listUpCards[0], the leader's card, and listUpCards[1], the reply,
    /// so the list must hold both. Two legend cards, a shared country or equal scores go to
    /// Penalty. A higher leader card wins both cards for the leader. A higher reply lets the leader
    /// double with another card of the led country, and without a double the replying side takes
    /// the cards. Each settled branch adds a turn and hands the lead to the other side.
    /// </summary>
    public IEnumerator EqualCard()
    {
        // Same legend test as in InstanceCart: both cards score 90 or more and neither carries one
        // of the three excluded names.
        if (listUpCards[0].GetComponent<UICart>().scoreCard >= 90 &&
           listUpCards[1].GetComponent<UICart>().scoreCard >= 90 &&
           listUpCards[0].GetComponent<UICart>().txt_NamePlayer.text != "Abrahimovec" &&
           listUpCards[1].GetComponent<UICart>().txt_NamePlayer.text != "Abrahimovec" &&
           listUpCards[0].GetComponent<UICart>().txt_NamePlayer.text != "C.Ronalvo" &&
           listUpCards[1].GetComponent<UICart>().txt_NamePlayer.text != "C.Ronalvo" &&
           listUpCards[0].GetComponent<UICart>().txt_NamePlayer.text != "L.Messio" &&
           listUpCards[1].GetComponent<UICart>().txt_NamePlayer.text != "L.Messio")
        {
            gob_Penati.SetActive(true);
            yield return StartCoroutine(Penalty());
        }
        else if (listUpCards[0].GetComponent<UICart>().txt_Country.text.Equals(listUpCards[1].GetComponent<UICart>().txt_Country.text))
        {
            // A shared country goes to a penalty even when the two scores differ.
            gob_Penati.SetActive(true);
            yield return StartCoroutine(Penalty());
        }
        else
        {
            // The leader's card is higher, so the leader takes the cards: tf_Score[0] and
            // listScorePlayer when the player led, tf_Score[1] and listScoreAI when the AI led.
            if (listUpCards[0].GetComponent<UICart>().scoreCard > listUpCards[1].GetComponent<UICart>().scoreCard)
            {
                if (playUpBefore == 0)
                {
                    gob_Penati.SetActive(false);
                    gob_Resuft.SetActive(true);
                    isHideDouble = true;
                    gob_Resuft.GetComponent<Image>().sprite = sp_Win;
                    yield return new WaitForSeconds(0.5f);
                    for (int i = 0; i < listUpCards.Count; i++)
                    {
                        Vector3 tf_CardScore_Player = tf_Score[0].position;
                        yield return new WaitForSeconds(0.5f);
                        Hashtable args = new Hashtable();
                        args.Add("y", 0.5f);
                        args.Add("easeType", "Linear");
                        args.Add("time", 0.4f);
                        iTween.RotateBy(listUpCards[i], args);
                        listUpCards[i].GetComponent<UICart>().notUpCard.SetActive(true);
                        Hashtable args2 = new Hashtable();
                        args2.Add("position", tf_CardScore_Player);
                        args2.Add("easeType", "Linear");
                        args2.Add("time", 0.4f);
                        args2.Add("loopType", "none");
                        iTween.MoveTo(listUpCards[i], args2);
                        listScorePlayer.Add(listUpCards[i]);
                    }
                    yield return new WaitForSeconds(0.5f);
                    gob_Resuft.SetActive(false);
                    yield return new WaitForSeconds(0.2f);
                    // turn grows only while at most 18. At 19 the clock shows FULLTIME and neither
                    // side gets the lead below, so RunMatchTime ends the match on its next tick.
                    if (turn <= 18)
                    {
                        turn++;
                        if (turn <= 18) txt_Time.text = turn + "/18";
                        else txt_Time.text = "FULLTIME";
                    }
                    yield return new WaitForSeconds(0.25f);
                    // The cards move under the squad parent only after their flight, with world
                    // position kept, so the re-parenting does not shift them.
                    for (int i = 0; i < listUpCards.Count; i++)
                    {
                        listUpCards[i].transform.SetParent(tf_SquadPlayer2, true);
                    }
                    // The move and double flags are reset together, so Update clears the dimming
                    // and the banner before the next lead.
                    doubleCardAI = false;
                    doubleCardPlayer = false;
                    isPlayerUpCard = false;
                    if (turn <= 18)
                        isAIUpCard = true;
                    else
                        isAIUpCard = false;
                    isHideDouble = false;
                    // The player led and won, so the AI leads next; listUpCards is emptied last,
                    // after every loop that reads it.
                    playUpBefore = 1;
                    listUpCards.Clear();
                }
                else
                {
                    // The AI led and won the exchange: the same steps toward the AI's pile, and
                    // then the player leads.
                    gob_Resuft.SetActive(true);
                    isHideDouble = true;
                    gob_Resuft.GetComponent<Image>().sprite = sp_Lost;
                    yield return new WaitForSeconds(0.5f);
                    for (int i = 0; i < listUpCards.Count; i++)
                    {
                        Vector3 tf_CardScore_Player = tf_Score[1].position;
                        yield return new WaitForSeconds(0.5f);
                        Hashtable args = new Hashtable();
                        args.Add("y", 0.5f);
                        args.Add("easeType", "Linear");
                        args.Add("time", 0.4f);
                        iTween.RotateBy(listUpCards[i], args);
                        listUpCards[i].GetComponent<UICart>().notUpCard.SetActive(true);
                        Hashtable args2 = new Hashtable();
                        args2.Add("position", tf_CardScore_Player);
                        args2.Add("easeType", "Linear");
                        args2.Add("time", 0.4f);
                        args2.Add("loopType", "none");
                        iTween.MoveTo(listUpCards[i], args2);
                        listScoreAI.Add(listUpCards[i]);
                    }
                    yield return new WaitForSeconds(0.5f);
                    gob_Resuft.SetActive(false);
                    yield return new WaitForSeconds(0.2f);
                    if (turn <= 18)
                    {
                        turn++;
                        if (turn <= 18) txt_Time.text = turn + "/18";
                        else txt_Time.text = "FULLTIME";
                    }
                    yield return new WaitForSeconds(0.25f);
                    for (int i = 0; i < listUpCards.Count; i++)
                    {
                        listUpCards[i].transform.SetParent(tf_SquadAI2, true);
                    }
                    listUpCards.Clear();
                    isHideDouble = false;
                    doubleCardAI = false;
                    doubleCardPlayer = false;
                    if (turn <= 18)
                        isPlayerUpCard = true;
                    else
                        isPlayerUpCard = false;
                    isAIUpCard = false;
                    // The AI led, so the player leads next.
                    playUpBefore = 0;
                }
            }
            else if (listUpCards[0].GetComponent<UICart>().scoreCard < listUpCards[1].GetComponent<UICart>().scoreCard)
            {
                // The reply is higher, so the leader may double. With playUpBefore 0 the player
                // led and may add a card of the led country; with 1 the AI led and tries first,
                // after which the player may answer its double.
                switch (playUpBefore)
                {
                    case 0:
                        // Every player card of the led country stays playable. The flags are set
                        // once, after a 0.5 s wait, at the first matching card.
                        for (int i = 0; i < listCardPlayer.Count; i++)
                        {
                            if (listCardPlayer[i].GetComponent<UICart>().txt_Country.text.Equals(listUpCards[0].GetComponent<UICart>().txt_Country.text))
                            {
                                yield return new WaitForSeconds(0.5f);
                                isPlayerUpCard = true;
                                isAIUpCard = false;
                                doubleCardPlayer = true;
                                isHideButtonPass = true;
                                break;
                            }
                        }
                        // No card of the led country in the player's hand: the AI's higher reply
                        // takes the cards and the AI leads next.
                        if (doubleCardPlayer == false)
                        {
                            gob_Resuft.SetActive(true);
                            isHideDouble = true;
                            gob_Resuft.GetComponent<Image>().sprite = sp_Lost;
                            yield return new WaitForSeconds(0.5f);
                            for (int i = 0; i < listUpCards.Count; i++)
                            {
                                Vector3 tf_CardScore_AI = tf_Score[1].position;
                                yield return new WaitForSeconds(0.5f);
                                Hashtable args = new Hashtable();
                                args.Add("y", 0.5f);
                                args.Add("easeType", "Linear");
                                args.Add("time", 0.4f);
                                iTween.RotateBy(listUpCards[i], args);
                                listUpCards[i].GetComponent<UICart>().notUpCard.SetActive(true);
                                Hashtable args2 = new Hashtable();
                                args2.Add("position", tf_CardScore_AI);
                                args2.Add("easeType", "Linear");
                                args2.Add("time", 0.4f);
                                args2.Add("loopType", "none");
                                iTween.MoveTo(listUpCards[i], args2);
                                listScoreAI.Add(listUpCards[i]);
                            }
                            yield return new WaitForSeconds(0.5f);
                            gob_Resuft.SetActive(false);
                            yield return new WaitForSeconds(0.2f);
                            if (turn <= 18)
                            {
                                turn++;
                                if (turn <= 18) txt_Time.text = turn + "/18";
                                else txt_Time.text = "FULLTIME";
                            }
                            yield return new WaitForSeconds(0.25f);
                            for (int i = 0; i < listUpCards.Count; i++)
                            {
                                listUpCards[i].transform.SetParent(tf_SquadAI2, true);
                            }
                            listUpCards.Clear();
                            isHideDouble = false;
                            doubleCardAI = false;
                            doubleCardPlayer = false;
                            isPlayerUpCard = false;
                            if (turn <= 18)
                                isAIUpCard = true;
                            else
                                isAIUpCard = false;
                            // The player led, so the AI leads next.
                            playUpBefore = 1;
                        }
                        else
                        {
                            // While the tutorial runs, a double offered on turn 2 hands over to
                            // the tutorial's setup for that turn.
                            if (PlayerPrefs.GetInt("toturial", 0) == 0)
                            {
                                if (turn == 2)
                                {
                                    Toturial.instance.SetupTurn2();
                                }
                            }
                            // Cards of other countries are marked unplayable and faded to 35%
                            // opacity; Update restores all of them once doubleCardPlayer is
                            // cleared. The exchange then waits for the player, and ButtonPass
                            // gives the cards up.
                            for (int i = 0; i < listCardPlayer.Count; i++)
                            {
                                if (listCardPlayer[i].GetComponent<UICart>().txt_Country.text.Equals(listUpCards[0].GetComponent<UICart>().txt_Country.text))
                                {
                                    listCardPlayer[i].GetComponent<UICart>().isUpCard = true;
                                    listCardPlayer[i].GetComponentInChildren<Image>().CrossFadeAlpha(1, 0.1f, true);
                                }
                                else
                                {
                                    listCardPlayer[i].GetComponent<UICart>().isUpCard = false;
                                    listCardPlayer[i].GetComponentInChildren<Image>().CrossFadeAlpha(0.35f, 0.1f, true);
                                }
                            }
                        }
                        break;
                    case 1:
                        // The AI doubles with the first card in its hand that shares the led
                        // card's country; the search stops there.
                        for (int i = 0; i < listCardAI.Count; i++)
                        {
                            if (listCardAI[i].GetComponent<UICart>().txt_Country.text.Equals(listUpCards[0].GetComponent<UICart>().txt_Country.text))
                            {
                                doubleCardAI = true;
                                // Waits for the whole double animation; WaitDoubleCardsAI leaves
                                // doubleCardAI set for the check below.
                                yield return StartCoroutine(WaitDoubleCardsAI(tf_UpCardAI2, i));
                                break;
                            }
                        }
                        // The AI doubled, so listUpCards now holds three cards, and the player may
                        // answer with a card sharing the country of its own reply, listUpCards[1].
                        if (doubleCardAI)
                        {
                            for (int i = 0; i < listCardPlayer.Count; i++)
                            {
                                if (listCardPlayer[i].GetComponent<UICart>().txt_Country.text.Equals(listUpCards[1].GetComponent<UICart>().txt_Country.text))
                                {
                                    yield return new WaitForSeconds(0.5f);
                                    isPlayerUpCard = true;
                                    isAIUpCard = false;
                                    doubleCardPlayer = true;
                                    isHideButtonPass = true;
                                    break;
                                }
                            }
                            // No answer in the player's hand: the AI takes all three cards and the
                            // player leads next.
                            if (doubleCardPlayer == false)
                            {
                                gob_Resuft.SetActive(true);
                                isHideDouble = true;
                                gob_Resuft.GetComponent<Image>().sprite = sp_Lost;
                                yield return new WaitForSeconds(0.5f);
                                for (int i = 0; i < listUpCards.Count; i++)
                                {
                                    Vector3 tf_CardScore_AI = tf_Score[1].position;
                                    yield return new WaitForSeconds(0.5f);
                                    Hashtable args = new Hashtable();
                                    args.Add("y", 0.5f);
                                    args.Add("easeType", "Linear");
                                    args.Add("time", 0.4f);
                                    iTween.RotateBy(listUpCards[i], args);
                                    listUpCards[i].GetComponent<UICart>().notUpCard.SetActive(true);
                                    Hashtable args2 = new Hashtable();
                                    args2.Add("position", tf_CardScore_AI);
                                    args2.Add("easeType", "Linear");
                                    args2.Add("time", 0.4f);
                                    args2.Add("loopType", "none");
                                    iTween.MoveTo(listUpCards[i], args2);
                                    listScoreAI.Add(listUpCards[i]);
                                }
                                yield return new WaitForSeconds(0.5f);
                                gob_Resuft.SetActive(false);
                                yield return new WaitForSeconds(0.2f);
                                if (turn <= 18)
                                {
                                    turn++;
                                    if (turn <= 18) txt_Time.text = turn + "/18";
                                    else txt_Time.text = "FULLTIME";
                                }
                                yield return new WaitForSeconds(0.25f);
                                for (int i = 0; i < listUpCards.Count; i++)
                                {
                                    listUpCards[i].transform.SetParent(tf_SquadAI2, true);
                                }
                                listUpCards.Clear();
                                isHideDouble = false;
                                doubleCardAI = false;
                                doubleCardPlayer = false;
                                if (turn <= 18)
                                    isPlayerUpCard = true;
                                else
                                    isPlayerUpCard = false;
                                isAIUpCard = false;
                                // The AI led this exchange, so the player leads next.
                                playUpBefore = 0;
                            }
                            else
                            {
                                // Only cards matching the country of listUpCards[1] stay playable;
                                // the others are dimmed as in the player-led case.
                                for (int i = 0; i < listCardPlayer.Count; i++)
                                {
                                    if (listCardPlayer[i].GetComponent<UICart>().txt_Country.text.Equals(listUpCards[1].GetComponent<UICart>().txt_Country.text))
                                    {
                                        listCardPlayer[i].GetComponent<UICart>().isUpCard = true;
                                        listCardPlayer[i].GetComponentInChildren<Image>().CrossFadeAlpha(1, 0.1f, true);
                                    }
                                    else
                                    {
                                        listCardPlayer[i].GetComponent<UICart>().isUpCard = false;
                                        listCardPlayer[i].GetComponentInChildren<Image>().CrossFadeAlpha(0.35f, 0.1f, true);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The AI had no card of the led country, so the player's higher reply
                            // takes both cards and the player leads next.
                            gob_Resuft.SetActive(true);
                            isHideDouble = true;
                            gob_Resuft.GetComponent<Image>().sprite = sp_Win;
                            yield return new WaitForSeconds(0.5f);
                            for (int i = 0; i < listUpCards.Count; i++)
                            {
                                Vector3 tf_CardScore_Player = tf_Score[0].position;
                                // Each card is parented to the player's score anchor before it
                                // flies; it is moved under tf_SquadPlayer2 once all have landed.
                                listUpCards[i].transform.parent = tf_Score[0];
                                yield return new WaitForSeconds(0.5f);
                                Hashtable args = new Hashtable();
                                args.Add("y", 0.5f);
                                args.Add("easeType", "Linear");
                                args.Add("time", 0.4f);
                                iTween.RotateBy(listUpCards[i], args);
                                listUpCards[i].GetComponent<UICart>().notUpCard.SetActive(true);
                                Hashtable args2 = new Hashtable();
                                args2.Add("position", tf_CardScore_Player);
                                args2.Add("easeType", "Linear");
                                args2.Add("time", 0.4f);
                                args2.Add("loopType", "none");
                                iTween.MoveTo(listUpCards[i], args2);
                                listScorePlayer.Add(listUpCards[i]);
                            }
                            yield return new WaitForSeconds(0.5f);
                            gob_Resuft.SetActive(false);
                            yield return new WaitForSeconds(0.2f);
                            if (turn <= 18)
                            {
                                turn++;
                                if (turn <= 18) txt_Time.text = turn + "/18";
                                else txt_Time.text = "FULLTIME";
                            }
                            yield return new WaitForSeconds(0.25f);
                            for (int i = 0; i < listUpCards.Count; i++)
                            {
                                listUpCards[i].transform.SetParent(tf_SquadPlayer2, true);
                            }
                            // Same tutorial hand-over on turn 2 as when the player is offered a
                            // double.
                            if (PlayerPrefs.GetInt("toturial", 0) == 0)
                            {
                                if (turn == 2)
                                {
                                    Toturial.instance.SetupTurn2();
                                }
                            }
                            listUpCards.Clear();
                            isHideDouble = false;
                            doubleCardAI = false;
                            doubleCardPlayer = false;
                            if (turn <= 18)
                                isPlayerUpCard = true;
                            else
                                isPlayerUpCard = false;
                            isAIUpCard = false;
                            playUpBefore = 0;
                        }
                        break;
                }
            }
            else
            {
                // Equal scores from different countries also go to a penalty.
                gob_Penati.SetActive(true);
                yield return StartCoroutine(Penalty());
            }
        }
    }

    /// <summary>
    /// Settles a tied exchange with six extra cards. The exchange cards spread toward the two
    /// sides, the player's hand slots bunch at slot 0, and six cards are drawn into arr_Tf_Penalty.
    /// Draws 0, 2 and 4 (r1) are then summed against draws 1, 3 and 5 (r2). The higher total wins
    /// every card in listUpCards, and equal totals split them by position. Afterwards the hand
    /// slots are restored and the lead passes on, with tutorial overrides.
    /// </summary>
    public IEnumerator Penalty()
    {
        yield return new WaitForSeconds(0.5f);
        // The doubling banner is hidden and both double flags are cleared, since a penalty ends
        // any pending double.
        isHideDouble = true;
        doubleCardPlayer = false;
        doubleCardAI = false;
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
            SoundManager.Instance.refereeStartGame.Play();
        // The hand slot positions are saved so the slots can be put back after the penalty;
        // listTF[i] is slot i's starting position.
        List<Vector3> listTF = new List<Vector3>();
        for (int i = 0; i < arr_Tf_CardPlayer.Length; i++)
        {
            listTF.Add(arr_Tf_CardPlayer[i].transform.position);
        }
        // The cards are spread by index parity starting with the leader. When the player led, even
        // indexes go toward the player's x and odd ones toward the AI's; when the AI led, the
        // reverse. Both targets sit at y = 0 and z = 0.
        switch (playUpBefore)
        {
            case 0:
                for (int i = 0; i < listUpCards.Count; i++)
                {
                    yield return new WaitForSeconds(0.15f);
                    if (i % 2 == 0)
                    {
                        Hashtable args = new Hashtable();
                        args.Add("position", new Vector3(arr_Tf_CardPlayer[0].transform.position.x, 0, 0));
                        args.Add("easeType", "Linear");
                        args.Add("time", 0.4f);
                        args.Add("loopType", "none");
                        iTween.MoveTo(listUpCards[i], args);
                    }
                    else
                    {
                        Hashtable args = new Hashtable();
                        args.Add("position", new Vector3(tf_CardAI.transform.position.x, 0, 0));
                        args.Add("easeType", "Linear");
                        args.Add("time", 0.4f);
                        args.Add("loopType", "none");
                        iTween.MoveTo(listUpCards[i], args);
                    }
                }
                break;
            case 1:
                for (int i = 0; i < listUpCards.Count; i++)
                {
                    yield return new WaitForSeconds(0.15f);
                    if (i % 2 == 0)
                    {
                        Hashtable args = new Hashtable();
                        args.Add("position", new Vector3(tf_CardAI.transform.position.x, 0, 0));
                        args.Add("easeType", "Linear");
                        args.Add("time", 0.4f);
                        args.Add("loopType", "none");
                        iTween.MoveTo(listUpCards[i], args);
                    }
                    else
                    {
                        Hashtable args = new Hashtable();
                        args.Add("position", new Vector3(arr_Tf_CardPlayer[0].transform.position.x, 0, 0));
                        args.Add("easeType", "Linear");
                        args.Add("time", 0.4f);
                        args.Add("loopType", "none");
                        iTween.MoveTo(listUpCards[i], args);
                    }
                }
                break;
        }
        // Slides the first listCardPlayer.Count hand slots onto slot 0, one every 0.1 s, stacking
        // the player's hand while the penalty plays out.
        for (int i = 0; i < listCardPlayer.Count; i++)
        {
            yield return new WaitForSeconds(0.1f);
            Hashtable args = new Hashtable();
            args.Add("position", arr_Tf_CardPlayer[0].transform.position);
            args.Add("easeType", "Linear");
            args.Add("time", 0.4f);
            args.Add("loopType", "none");
            iTween.MoveTo(arr_Tf_CardPlayer[i], args);
        }
        // A 1 s pause after the hand has bunched, before the first draw.
        yield return new WaitForSeconds(1);
        // Six draws, one every 0.75 s including the reveal wait; each draw removes a card from the
        // pile, so the pile must hold at least six.
        for (int i = 0; i < 6; i++)
        {
            yield return new WaitForSeconds(0.5f);
            int rdPen = Random.Range(0, listCard.Count);
            // While the tutorial runs, the draw is not random: even draws take the last pile card
            // scoring 85 or more, and odd draws the last scoring 85 or less, which favours r1. If
            // no card qualifies, the random index stays.
            if (PlayerPrefs.GetInt("toturial", 0) == 0)
            {
                if (i % 2 == 0)
                {
                    for (int j = 0; j < listCard.Count; j++)
                    {
                        if (listCard[j].GetComponent<UICart>().scoreCard >= 85)
                        {
                            rdPen = j;
                        }
                    }
                }
                else
                {
                    for (int j = 0; j < listCard.Count; j++)
                    {
                        if (listCard[j].GetComponent<UICart>().scoreCard <= 85)
                        {
                            rdPen = j;
                        }
                    }
                }
            }
            // Draw i lands in penalty slot i, keeping its world position until the MoveTo carries
            // it there.
            Vector3 posCardAI = arr_Tf_Penalty[i].position;
            listCard[rdPen].transform.SetParent(arr_Tf_Penalty[i], true);
            Hashtable args = new Hashtable();
            args.Add("position", posCardAI);
            args.Add("easeType", "Linear");
            args.Add("time", 0.4f);
            args.Add("loopType", "none");
            iTween.MoveTo(listCard[rdPen], args);
            if (PlayerPrefs.GetInt("Sound", 1) == 1)
                SoundManager.Instance.splitCards.Play();
            Hashtable args2 = new Hashtable();
            args2.Add("scale", new Vector3(0.9f, 0.9f, 0.9f));
            args2.Add("easeType", "Linear");
            args2.Add("time", 0.4f);
            args2.Add("loopType", "none");
            iTween.ScaleTo(listCard[rdPen], args2);
            Hashtable args3 = new Hashtable();
            args3.Add("y", 0.5f);
            args3.Add("easeType", "Linear");
            args3.Add("time", 0.4f);
            iTween.RotateBy(listCard[rdPen], args3);
            listUpCards.Add(listCard[rdPen]);
            yield return new WaitForSeconds(0.25f);
            listCard[rdPen].GetComponent<UICart>().notUpCard.SetActive(false);
            // Removed only now, since the card is reached through its pile index until its cover
            // has been hidden.
            listCard.RemoveAt(rdPen);
        }
        gob_Penati.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        // The six draws are the last six entries of listUpCards, so counting back from the end
        // finds them however many exchange cards came first. Example: draws scoring 88, 80, 76,
        // 91, 84 and 79 give r1 = 88 + 76 + 84 = 248 and r2 = 80 + 91 + 79 = 250, so the AI takes
        // the cards.
        int r1 = listUpCards[listUpCards.Count - 6].GetComponent<UICart>().scoreCard + listUpCards[listUpCards.Count - 4].GetComponent<UICart>().scoreCard + listUpCards[listUpCards.Count - 2].GetComponent<UICart>().scoreCard;
        int r2 = listUpCards[listUpCards.Count - 5].GetComponent<UICart>().scoreCard + listUpCards[listUpCards.Count - 3].GetComponent<UICart>().scoreCard + listUpCards[listUpCards.Count - 1].GetComponent<UICart>().scoreCard;
        // r1 is the player's total whichever side led: a higher r1 sends every card in
        // listUpCards, exchange cards and draws alike, to the player.
        if (r1 > r2)
        {
            gob_Resuft.SetActive(true);
            gob_Resuft.GetComponent<Image>().sprite = sp_Win;
            yield return new WaitForSeconds(1.5f);
            for (int i = 0; i < listUpCards.Count; i++)
            {
                Vector3 tf_CardScore_Player = tf_Score[0].position;
                yield return new WaitForSeconds(0.15f);
                Hashtable args = new Hashtable();
                args.Add("y", 0.5f);
                args.Add("easeType", "Linear");
                args.Add("time", 0.4f);
                iTween.RotateBy(listUpCards[i], args);
                listUpCards[i].GetComponent<UICart>().notUpCard.SetActive(true);
                Hashtable args2 = new Hashtable();
                args2.Add("position", tf_CardScore_Player);
                args2.Add("easeType", "Linear");
                args2.Add("time", 0.4f);
                args2.Add("loopType", "none");
                iTween.MoveTo(listUpCards[i], args2);
                listScorePlayer.Add(listUpCards[i]);
            }
            yield return new WaitForSeconds(0.4f);
            gob_Resuft.SetActive(false);
            // The hand slots return to the positions saved in listTF before the penalty.
            for (int i = 0; i < listCardPlayer.Count; i++)
            {
                yield return new WaitForSeconds(0.1f);
                Hashtable args = new Hashtable();
                args.Add("position", listTF[i]);
                args.Add("easeType", "Linear");
                args.Add("time", 0.4f);
                args.Add("loopType", "none");
                iTween.MoveTo(arr_Tf_CardPlayer[i], args);
            }
            yield return new WaitForSeconds(0.2f);
            if (turn <= 18)
            {
                turn++;
                if (turn <= 18) txt_Time.text = turn + "/18";
                else txt_Time.text = "FULLTIME";
            }
            yield return new WaitForSeconds(0.5f);
            for (int i = 0; i < listUpCards.Count; i++)
            {
                listUpCards[i].transform.SetParent(tf_SquadPlayer2, true);
            }
            isHideDouble = false;
            // The lead passes to the side that did not lead the exchange, unless the tutorial
            // branch below overrides it.
            if (playUpBefore == 0)
            {
                isPlayerUpCard = false;
                if (turn <= 18)
                    isAIUpCard = true;
                else
                    isAIUpCard = false;
                playUpBefore = 1;
            }
            else
            {
                if (turn <= 18)
                    isPlayerUpCard = true;
                else
                    isPlayerUpCard = false;
                isAIUpCard = false;
                playUpBefore = 0;
            }
            listUpCards.Clear();
            // During the tutorial, before turn 6, the player keeps the lead and the tutorial's
            // turn setup runs again. From turn 6 the AI leads and the tutorial key is saved as 1,
            // so later checks take the non-tutorial paths.
            if (PlayerPrefs.GetInt("toturial", 0) == 0 && turn < 6)
            {
                Toturial.instance.SetupTurn2();
                if (turn <= 18)
                    isPlayerUpCard = true;
                else
                    isPlayerUpCard = false;
                isAIUpCard = false;
                playUpBefore = 0;
            }
            else if (PlayerPrefs.GetInt("toturial", 0) == 0 && turn >= 6)
            {
                // From turn 6 the tutorial hands the lead to the AI, as a normal player-led
                // penalty would.
                isPlayerUpCard = false;
                if (turn <= 18)
                    isAIUpCard = true;
                else
                    isAIUpCard = false;
                playUpBefore = 1;
                PlayerPrefs.SetInt("toturial", 1);
            }
        }
        else if (r1 < r2)
        {
            // The AI's total is higher: the same steps as the player's win, toward tf_Score[1],
            // listScoreAI and tf_SquadAI2, without the tutorial override.
            gob_Resuft.SetActive(true);
            gob_Resuft.GetComponent<Image>().sprite = sp_Lost;
            yield return new WaitForSeconds(1.5f);
            for (int i = 0; i < listUpCards.Count; i++)
            {
                Vector3 tf_CardScore_AI = tf_Score[1].position;
                yield return new WaitForSeconds(0.25f);
                Hashtable args = new Hashtable();
                args.Add("y", 0.5f);
                args.Add("easeType", "Linear");
                args.Add("time", 0.4f);
                iTween.RotateBy(listUpCards[i], args);
                listUpCards[i].GetComponent<UICart>().notUpCard.SetActive(true);
                Hashtable args2 = new Hashtable();
                args2.Add("position", tf_CardScore_AI);
                args2.Add("easeType", "Linear");
                args2.Add("time", 0.4f);
                args2.Add("loopType", "none");
                iTween.MoveTo(listUpCards[i], args2);
                listScoreAI.Add(listUpCards[i]);
            }
            yield return new WaitForSeconds(0.4f);
            gob_Resuft.SetActive(false);
            for (int i = 0; i < listCardPlayer.Count; i++)
            {
                yield return new WaitForSeconds(0.1f);
                Hashtable args = new Hashtable();
                args.Add("position", listTF[i]);
                args.Add("easeType", "Linear");
                args.Add("time", 0.4f);
                args.Add("loopType", "none");
                iTween.MoveTo(arr_Tf_CardPlayer[i], args);
            }
            yield return new WaitForSeconds(0.2f);
            if (turn <= 18)
            {
                turn++;
                if (turn <= 18) txt_Time.text = turn + "/18";
                else txt_Time.text = "FULLTIME";
            }
            yield return new WaitForSeconds(0.5f);
            for (int i = 0; i < listUpCards.Count; i++)
            {
                listUpCards[i].transform.SetParent(tf_SquadAI2, true);
            }
            isHideDouble = false;
            if (playUpBefore == 0)
            {
                isPlayerUpCard = false;
                if (turn <= 18)
                    isAIUpCard = true;
                else
                    isAIUpCard = false;
                playUpBefore = 1;
            }
            else
            {
                if (turn <= 18)
                    isPlayerUpCard = true;
                else
                    isPlayerUpCard = false;
                isAIUpCard = false;
                playUpBefore = 0;
            }
            listUpCards.Clear();
        }
        else
        {
            // Equal totals split the cards by index parity: even indexes go to the leader and odd
            // ones to the other side.
            gob_Resuft.SetActive(true);
            gob_Resuft.GetComponent<Image>().sprite = sp_Draw;
            yield return new WaitForSeconds(1.5f);
            Vector3 tf_CardScore_Player;
            Vector3 tf_CardScore_AI;
            // The two positions are swapped when the AI led, so tf_CardScore_Player holds the
            // leader's anchor rather than the player's.
            if (playUpBefore == 0)
            {
                tf_CardScore_Player = tf_Score[0].position;
                tf_CardScore_AI = tf_Score[1].position;
            }
            else
            {
                tf_CardScore_Player = tf_Score[1].position;
                tf_CardScore_AI = tf_Score[0].position;
            }
            for (int i = 0; i < listUpCards.Count; i++)
            {
                yield return new WaitForSeconds(0.15f);
                Hashtable args = new Hashtable();
                args.Add("y", 0.5f);
                args.Add("easeType", "Linear");
                args.Add("time", 0.4f);
                iTween.RotateBy(listUpCards[i], args);
                listUpCards[i].GetComponent<UICart>().notUpCard.SetActive(true);
                // Example with the player leading and eight cards, two exchange cards and six
                // draws: indexes 0, 2, 4 and 6 go to the player and 1, 3, 5 and 7 to the AI, four
                // each.
                if (i % 2 == 0)
                {
                    Hashtable arg = new Hashtable();
                    arg.Add("position", tf_CardScore_Player);
                    arg.Add("easeType", "Linear");
                    arg.Add("time", 0.4f);
                    arg.Add("loopType", "none");
                    iTween.MoveTo(listUpCards[i], arg);
                    (playUpBefore == 0 ? listScorePlayer : listScoreAI).Add(listUpCards[i]);
                }
                else
                {
                    Hashtable arg = new Hashtable();
                    arg.Add("position", tf_CardScore_AI);
                    arg.Add("easeType", "Linear");
                    arg.Add("time", 0.4f);
                    arg.Add("loopType", "none");
                    iTween.MoveTo(listUpCards[i], arg);
                    (playUpBefore == 0 ? listScoreAI : listScorePlayer).Add(listUpCards[i]);
                }
            }
            yield return new WaitForSeconds(0.4f);
            gob_Resuft.SetActive(false);
            for (int i = 0; i < listCardPlayer.Count; i++)
            {
                yield return new WaitForSeconds(0.1f);
                Hashtable args = new Hashtable();
                args.Add("position", listTF[i]);
                args.Add("easeType", "Linear");
                args.Add("time", 0.4f);
                args.Add("loopType", "none");
                iTween.MoveTo(arr_Tf_CardPlayer[i], args);
            }
            yield return new WaitForSeconds(0.2f);
            if (turn <= 18)
            {
                turn++;
                if (turn <= 18) txt_Time.text = turn + "/18";
                else txt_Time.text = "FULLTIME";
            }
            yield return new WaitForSeconds(0.5f);
            // The squad parents follow the same parity rule as the score lists above, so each card
            // ends under the side that counted it.
            for (int i = 0; i < listUpCards.Count; i++)
            {
                if (i % 2 == 0)
                {
                    if (playUpBefore == 0)
                        listUpCards[i].transform.SetParent(tf_SquadPlayer2, true);
                    else
                        listUpCards[i].transform.SetParent(tf_SquadAI2, true);
                }
                else
                {
                    if (playUpBefore == 0)
                        listUpCards[i].transform.SetParent(tf_SquadAI2, true);
                    else
                        listUpCards[i].transform.SetParent(tf_SquadPlayer2, true);
                }
            }
            isHideDouble = false;
            if (playUpBefore == 0)
            {
                isPlayerUpCard = false;
                if (turn <= 18)
                    isAIUpCard = true;
                else
                    isAIUpCard = false;
                playUpBefore = 1;
            }
            else
            {
                if (turn <= 18)
                    isPlayerUpCard = true;
                else
                    isPlayerUpCard = false;
                isAIUpCard = false;
                playUpBefore = 0;
            }
            listUpCards.Clear();
        }
    }

    /// <summary>
    /// The Quit* keys are set on pause, which follows the loss of focus when the game goes to the
    /// background, and cleared on focus, which follows the end of the pause when it comes back. The
    /// bracket wipes a run whose key is still set.
    /// </summary>
    public void OnApplicationPause(bool pause)
    {
        // The pause argument is not read, so each call writes 1 for the current mode; a mode
        // outside 0 to 3 writes nothing.
        switch (MenuController.mode)
        {
            case 0:
                PlayerPrefs.SetInt("QuitMatchBeginer", 1);
                break;
            case 1:
                PlayerPrefs.SetInt("QuitMatchAmautuer", 1);
                break;
            case 2:
                PlayerPrefs.SetInt("QuitMatchStar", 1);
                break;
            case 3:
                PlayerPrefs.SetInt("QuitMatchChampion", 1);
                break;
        }
    }
    /// <summary>
    /// The focus argument is not read either, so each call writes 0, and each mode clears only its
    /// own key.
    /// </summary>
    public void OnApplicationFocus(bool focus)
    {
        switch (MenuController.mode)
        {
            case 0:
                PlayerPrefs.SetInt("QuitMatchBeginer", 0);
                break;
            case 1:
                PlayerPrefs.SetInt("QuitMatchAmautuer", 0);
                break;
            case 2:
                PlayerPrefs.SetInt("QuitMatchStar", 0);
                break;
            case 3:
                PlayerPrefs.SetInt("QuitMatchChampion", 0);
                break;
        }
    }

    /// <summary>
    /// Back to the bracket, which shows the next opponent.
    /// </summary>
    public void ButtonNext()
    {
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            SoundManager.Instance.buttonClick.Play();
        }

        SceneManager.LoadScene("Mode");
    }

    /// <summary>
    /// The same match again, through the loading scene.
    /// </summary>
    public void ButtonReplay()
    {
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            SoundManager.Instance.buttonClick.Play();
        }

        SceneManager.LoadScene("Loadding");
    }

    /// <summary>
    /// Returns to the main menu scene, which unloads this scene with its cards and running
    /// coroutines.
    /// </summary>
    public void ButtonHome()
    {
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            SoundManager.Instance.buttonClick.Play();
        }

        SceneManager.LoadScene("Menu");
    }

    /// <summary>
    /// The player declines to double: the cards on the table go to the AI, as when the player has no card to double
    /// with. The hand stays unplayable while they go.
    /// </summary>
    public void ButtonPass()
    {
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            SoundManager.Instance.buttonClick.Play();
        }

        // The Pass flag and the player's move are lowered before the coroutine starts, so Update
        // disables the button and turns the player light white from the next frame.
        isHideButtonPass = false;
        isPlayerUpCard = false;
        StartCoroutine(PassCards());
    }

    /// <summary>
    /// Gives the exchange to the AI: the cards fly to the AI pile one every 0.5 s, the turn
    /// advances, the flags are cleared and the lead passes on.
    /// </summary>
    IEnumerator PassCards()
    {
        gob_Resuft.SetActive(true);
        isHideDouble = true;
        gob_Resuft.GetComponent<Image>().sprite = sp_Lost;
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < listUpCards.Count; i++)
        {
            Vector3 tf_CardScore_AI = tf_Score[1].position;
            yield return new WaitForSeconds(0.5f);
            iTween.RotateBy(listUpCards[i], iTween.Hash("y", 0.5f, "easeType", "Linear", "time", 0.4f));
            listUpCards[i].GetComponent<UICart>().notUpCard.SetActive(true);
            iTween.MoveTo(listUpCards[i], iTween.Hash("position", tf_CardScore_AI, "easeType", "Linear", "time", 0.4f, "loopType", "none"));
            listScoreAI.Add(listUpCards[i]);
        }
        yield return new WaitForSeconds(0.5f);
        gob_Resuft.SetActive(false);
        yield return new WaitForSeconds(0.2f);
        if (turn <= 18)
        {
            turn++;
            if (turn <= 18) txt_Time.text = turn + "/18";
            else txt_Time.text = "FULLTIME";
        }
        yield return new WaitForSeconds(0.25f);
        for (int i = 0; i < listUpCards.Count; i++)
        {
            listUpCards[i].transform.SetParent(tf_SquadAI2, true);
        }
        listUpCards.Clear();
        isHideDouble = false;
        doubleCardAI = false;
        doubleCardPlayer = false;
        // The side that did not lead this exchange leads the next one.
        if (playUpBefore == 0)
        {
            // The lead is withheld once turn has passed 18, so RunMatchTime ends the match on its
            // next tick.
            isAIUpCard = turn <= 18;
            playUpBefore = 1;
        }
        else
        {
            isPlayerUpCard = turn <= 18;
            playUpBefore = 0;
        }
    }
}
