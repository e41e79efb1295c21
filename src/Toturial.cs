/*
 * Runs the scripted tutorial deal and the hint steps on top of the shared GameController state.
 * SplitCardsToturial deals five cards each to the player and the AI from GameController.listCard.
 * It uses fixed or narrowed deck positions instead of plain random draws, then decides who leads
 * and starts the match clock. WaitUpCardsAIToturial plays the AI's card for the current turn and
 * refills the AI hand at the same index, then either settles the exchange or hands the move to the
 * player. SetupTurn1 and SetupTurn2 dim the board, place an arrow over one hand card and lift that
 * card under tf_Toturial, saving its hand slot in tf_ParentCardToturial so UpCard can put it back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Toturial : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other scripts reach the tutorial through it; if several instances exist,
    /// the last one to wake is kept.
    /// </summary>
    public static Toturial instance;
    public GameObject pn_BlackToturial;
    public GameObject tf_Toturial;
    public GameObject arr_Toturial;
    /// <summary>
    /// Hand slot the highlighted card came from; written by SetupTurn1 and SetupTurn2 and read by
    /// UpCard.UpCards to return the card.
    /// </summary>
    public Transform tf_ParentCardToturial;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    void Awake()
    {
        instance = this;
    }
    /// <summary>
    /// Coroutine; each of the five rounds takes one card for the player and then one for the AI.
    /// Every removal from listCard shifts later indices down, so the fixed positions below refer to
    /// the deck as it stands at that moment.
    /// </summary>
    public IEnumerator SplitCardsToturial()
    {
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            SoundManager.Instance.splitCardStart.Play();
        }
        yield return new WaitForSeconds(0.1f);
        for (int i = 0; i < 5; i++)
        {

            yield return new WaitForSeconds(0.01f);

            int indexPlayer = 0;
            // Player picks: round 0 draws index 2 to 9 (integer Random.Range excludes the upper
            // bound), rounds 1 and 2 draw 15 to 21, round 3 takes index 15 and round 4 takes a
            // high card.
            if (i == 0)
            {
                indexPlayer = UnityEngine.Random.Range(2, 10);
            }
            else if (i < 3)
            {
                indexPlayer = UnityEngine.Random.Range(15, 22);
            }
            else if (i == 3)
            {
                indexPlayer = 15;
            }
            else if (i == 4)
            {
                // Keeps the last card with a score of 91 or more whose name is not one of the
                // three excluded ones; if none matches, indexPlayer stays 0 and the top card is
                // dealt.
                for (int j = 0; j < GameController.instance.listCard.Count; j++)
                {
                    if (GameController.instance.listCard[j].GetComponent<UICart>().scoreCard >= 91 && GameController.instance.listCard[j].GetComponent<UICart>().txt_NamePlayer.text != "Abrahimovec" && GameController.instance.listCard[j].GetComponent<UICart>().txt_NamePlayer.text != "C.Ronalvo" && GameController.instance.listCard[j].GetComponent<UICart>().txt_NamePlayer.text != "L.Messio")
                    {
                        indexPlayer = j;
                    }
                }
            }
            // Reparenting with worldPositionStays true keeps the card where it is, so the tween
            // starts from its deck position and ends on hand slot i.
            GameController.instance.listCard[indexPlayer].transform.SetParent(GameController.instance.arr_Tf_CardPlayer[i].transform, true);
            iTween.MoveTo(GameController.instance.listCard[indexPlayer], iTween.Hash("position", GameController.instance.arr_Tf_CardPlayer[i].transform.position, "easeType", "Linear", "time", 0.3f, "loopType", "none"));
            iTween.ScaleTo(GameController.instance.listCard[indexPlayer], iTween.Hash("scale", new Vector3(0.9f, 0.9f, 0.9f), "easeType", "Linear", "time", 0.3f, "loopType", "none"));
            // iTween RotateBy counts in full turns, so 0.5 flips the card half a turn about y, and
            // its back (notUpCard) is hidden just after.
            iTween.RotateBy(GameController.instance.listCard[indexPlayer], iTween.Hash("y", 0.5f, "easeType", "Linear", "time", 0.3f));
            GameController.instance.listCardPlayer.Add(GameController.instance.listCard[indexPlayer]);
            yield return new WaitForSeconds(0.005f);
            GameController.instance.listCard[indexPlayer].GetComponent<UICart>().notUpCard.SetActive(false);
            GameController.instance.listCard[indexPlayer].GetComponent<UICart>().isUpCard = true;
            // Removed only after the card was added to listCardPlayer and flagged playable; this
            // also shifts the indices used for the AI pick that follows.
            GameController.instance.listCard.RemoveAt(indexPlayer);

            // AI picks default to the deck's last card; rounds 1, 2 and 4 use the fixed indices
            // 13, 15 and 15, and round 3 repeats the high-card search.
            int indexAI = GameController.instance.listCard.Count - 1;
            if (i == 1)
            {
                indexAI = 13;
            }
            else if (i == 2)
            {
                indexAI = 15;
            }
            else if (i == 3)
            {
                for (int j = 0; j < GameController.instance.listCard.Count; j++)
                {
                    if (GameController.instance.listCard[j].GetComponent<UICart>().scoreCard >= 91 && GameController.instance.listCard[j].GetComponent<UICart>().txt_NamePlayer.text != "Abrahimovec" && GameController.instance.listCard[j].GetComponent<UICart>().txt_NamePlayer.text != "C.Ronalvo" && GameController.instance.listCard[j].GetComponent<UICart>().txt_NamePlayer.text != "L.Messio")
                    {
                        indexAI = j;
                    }
                }
            }
            else if (i == 4)
            {
                indexAI = 15;
            }
            // AI cards stay face down and are stacked on the single tf_CardAI anchor at 0.6 scale
            // rather than spread over slots.
            GameController.instance.listCard[indexAI].transform.SetParent(GameController.instance.tf_CardAI.transform, true);
            iTween.MoveTo(GameController.instance.listCard[indexAI], iTween.Hash("position", GameController.instance.tf_CardAI.transform.position, "easeType", "Linear", "time", 0.3f, "loopType", "none"));
            iTween.ScaleTo(GameController.instance.listCard[indexAI], iTween.Hash("scale", new Vector3(0.6f, 0.6f, 0.6f), "easeType", "Linear", "time", 0.3f, "loopType", "none"));
            GameController.instance.listCardAI.Add(GameController.instance.listCard[indexAI]);
            GameController.instance.listCard.RemoveAt(indexAI);
        }
        yield return new WaitForSeconds(0.1f);
        // The text shows the already incremented value, e.g. a turn of 4 becomes 5 and reads
        // "5/18".
        if (GameController.instance.turn <= 18)
        {
            GameController.instance.turn++;
            GameController.instance.txt_Time.text = GameController.instance.turn + "/18";
        }
        yield return new WaitForSeconds(0.4f);
        GameController.instance.tf_CardAI.SetActive(false);
        GameController.instance.img_CardsAI.enabled = true;
        // playUpBefore 0 means the player leads and 1 means the AI leads; while the stored
        // toturial flag is 0 the AI always leads, which is the case WaitUpCardsAIToturial and its
        // hints are built for.
        GameController.playUpBefore = UnityEngine.Random.Range(0, 2);
        if (PlayerPrefs.GetInt("toturial", 0) == 0)
        {
            GameController.playUpBefore = 1;
        }
        if (GameController.playUpBefore == 0)
        {
            GameController.isPlayerUpCard = true;
            GameController.isAIUpCard = false;
        }
        else
        {
            GameController.isPlayerUpCard = false;
            GameController.isAIUpCard = true;
        }
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            SoundManager.Instance.refereeStartGame.Play();
        }
        // Started last, after the deal and the lead are settled.
        StartCoroutine(GameController.instance.RunMatchTime());
    }

    /// <summary>
    /// Plays the AI card at index turn - 1, e.g. turn 3 plays listCardAI[2]; the replacement is
    /// inserted at that same index, so the hand keeps its length and the positions used on later
    /// turns stay put.
    /// </summary>
    public IEnumerator WaitUpCardsAIToturial(Transform tf_UpCardAI)
    {
        yield return new WaitForSeconds(0.4f);
        int numberUpAI = GameController.instance.turn - 1;
        Vector3 vt_tfUpCardAI = tf_UpCardAI.transform.position;
        GameController.instance.listCardAI[numberUpAI].transform.SetParent(tf_UpCardAI, true);
        iTween.MoveTo(GameController.instance.listCardAI[numberUpAI], iTween.Hash("position", vt_tfUpCardAI, "easeType", "Linear", "time", 0.4f, "loopType", "none"));
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            SoundManager.Instance.splitCards.Play();
        }
        iTween.ScaleTo(GameController.instance.listCardAI[numberUpAI], iTween.Hash("scale", new Vector3(0.9f, 0.9f, 0.9f), "easeType", "Linear", "time", 0.4f, "loopType", "none"));
        iTween.RotateBy(GameController.instance.listCardAI[numberUpAI], iTween.Hash("y", 0.5f, "easeType", "Linear", "time", 0.4f));
        // Cleared before the animation ends so the AI is not asked to play again meanwhile.
        GameController.isAIUpCard = false;
        GameController.instance.listUpCards.Add(GameController.instance.listCardAI[numberUpAI]);
        GameObject _cardAI = GameController.instance.listCardAI[numberUpAI];
        GameController.instance.listCardAI.RemoveAt(numberUpAI);
        yield return new WaitForSeconds(0.25f);
        _cardAI.GetComponent<UICart>().notUpCard.SetActive(false);
        yield return new WaitForSeconds(0.25f);
        // The AI always refills from the last card of listCard; the card is parked on tf_CardAI2
        // during the tween and moved to tf_CardAI once it has settled.
        int indexAI = GameController.instance.listCard.Count - 1;
        Vector3 vt_tfCardAI2 = GameController.instance.tf_CardAI2.transform.position;
        GameController.instance.listCard[indexAI].transform.SetParent(GameController.instance.tf_CardAI2.transform, true);
        iTween.MoveTo(GameController.instance.listCard[indexAI], iTween.Hash("position", vt_tfCardAI2, "easeType", "Linear", "time", 0.4f, "loopType", "none"));
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            SoundManager.Instance.splitCards.Play();
        }
        iTween.ScaleTo(GameController.instance.listCard[indexAI], iTween.Hash("scale", new Vector3(0.6f, 0.6f, 0.6f), "easeType", "Linear", "time", 0.4f, "loopType", "none"));
        GameController.instance.listCardAI.Insert(numberUpAI, GameController.instance.listCard[indexAI]);
        GameController.instance.listCard.Remove(GameController.instance.listCard[indexAI]);
        yield return new WaitForSeconds(0.5f);

        GameController.instance.listCardAI[numberUpAI].transform.SetParent(GameController.instance.tf_CardAI.transform, true);
        // playUpBefore 0 means the player led and this card was the reply, so both cards are down
        // and EqualCard settles the exchange. Otherwise the AI led and the player must answer,
        // with doubleCardPlayer reset so UpCards aims at tf_UpCardPlayer1.
        if (GameController.playUpBefore == 0)
        {
            yield return StartCoroutine(GameController.instance.EqualCard());
            yield break;
        }
        else
        {
            GameController.isPlayerUpCard = true;
            GameController.doubleCardPlayer = false;
        }
        // Where the AI led, the hint for turns 1 and 3 (SetupTurn2) is given here; after a reply
        // EqualCard or Penalty has already given the next one.
        if (GameController.instance.turn == 1)
        {
            SetupTurn1();
        }
        else if (GameController.instance.turn == 3)
        {
            SetupTurn2();
        }
    }
    /// <summary>
    /// Points at the first hand card whose score beats the AI's led card in listUpCards[0]; if none
    /// beats it, only the dark panel is shown and tf_ParentCardToturial keeps its previous value.
    /// </summary>
    public void SetupTurn1()
    {

        pn_BlackToturial.SetActive(true);
        for (int i = 0; i < GameController.instance.listCardPlayer.Count; i++)
        {
            if (GameController.instance.listCardPlayer[i].GetComponent<UICart>().scoreCard > GameController.instance.listUpCards[0].GetComponent<UICart>().scoreCard)
            {
                GameObject gob = Instantiate(arr_Toturial);
                gob.transform.SetParent(tf_Toturial.transform, true);
                gob.transform.position = GameController.instance.listCardPlayer[i].transform.position;
                tf_ParentCardToturial = GameController.instance.listCardPlayer[i].transform.parent;
                // Lifting the card under tf_Toturial keeps it with the arrow; UpCards moves it
                // back to tf_ParentCardToturial when it is tapped.
                GameController.instance.listCardPlayer[i].transform.SetParent(tf_Toturial.transform, true);
                // Stops at the first match so only one arrow is created.
                break;
            }
        }
    }
    /// <summary>
    /// Always highlights the first card in the hand, whatever its score.
    /// </summary>
    public void SetupTurn2()
    {

        pn_BlackToturial.SetActive(true);
        GameObject gob = Instantiate(arr_Toturial);
        gob.transform.SetParent(tf_Toturial.transform, true);
        gob.transform.position = GameController.instance.listCardPlayer[0].transform.position;
        tf_ParentCardToturial = GameController.instance.listCardPlayer[0].transform.parent;
        GameController.instance.listCardPlayer[0].transform.SetParent(tf_Toturial.transform, true);

    }
}
