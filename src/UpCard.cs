/*
 * Handles the player tapping a hand card. UpCards checks that the card and the turn allow a play,
 * undoes any tutorial highlight and starts WaitUpCardsPlayer toward the first or second play slot.
 * WaitUpCardsPlayer moves the card onto the table, draws a replacement into the vacated hand slot
 * and then resolves the turn. A single card either hands the move to the AI or, when the AI led,
 * calls GameController.EqualCard. A second card (doubleCardPlayer) compares the two pairs in
 * listUpCards, awards all cards to the higher side's score pile or starts a penalty on a tie,
 * advances the turn counter and sets who leads next. All of this state lives in GameController's
 * static flags and lists, so the order in which flags are set and cleared decides which side may
 * act.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UpCard : MonoBehaviour
{
    /// <summary>
    /// Overwritten in Awake by each instance that wakes, so it refers to whichever woke last.
    /// </summary>
    public static UpCard instance;

    void Awake()
    {
        instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Public entry for a tap. It does nothing unless this card is playable, it is the player's
    /// move, the game has not ended and listCard still holds a card to draw as the replacement.
    /// </summary>
    public void UpCards()
    {
        if (gameObject.GetComponent<UICart>().isUpCard == true && GameController.isPlayerUpCard == true && GameController.endGame == false && GameController.instance.listCard.Count > 0)
        {
            // Cleared at once so a second tap cannot start another play before the coroutine
            // finishes.
            GameController.isPlayerUpCard = false;
            GameController.isHideButtonPass = false;
            // In tutorial mode the highlighted card is put back into the slot saved by
            // Toturial.SetupTurn1 or SetupTurn2, and the arrow (found by its tag) is destroyed.
            // This has to happen before WaitUpCardsPlayer reads the card's parent as its hand
            // slot.
            if (PlayerPrefs.GetInt("toturial", 0) == 0)
            {
                Toturial.instance.pn_BlackToturial.SetActive(false);
                gameObject.transform.SetParent(Toturial.instance.tf_ParentCardToturial, true);
                gameObject.transform.position = Toturial.instance.tf_ParentCardToturial.position;
                Destroy(GameObject.FindGameObjectWithTag("arrowToturial"));

            }
            if (PlayerPrefs.GetInt("Sound", 1) == 1)
            {
                SoundManager.Instance.buttonClick.Play();
            }
            // doubleCardPlayer picks the slot: false sends the card to tf_UpCardPlayer1, true
            // sends it to tf_UpCardPlayer2.
            if (GameController.doubleCardPlayer == false)
            {
                StartCoroutine(WaitUpCardsPlayer(GameController.instance.tf_UpCardPlayer1));
            }
            else
            {
                StartCoroutine(WaitUpCardsPlayer(GameController.instance.tf_UpCardPlayer2));
            }
            // StartCoroutine runs WaitUpCardsPlayer up to its first yield before returning, so
            // this card is already out of listCardPlayer. The loop therefore only re-enables the
            // cards left in the hand and restores their first Image to full alpha.
            for (var i = 0; i < GameController.instance.listCardPlayer.Count; i++)
            {
                GameController.instance.listCardPlayer[i].GetComponent<UICart>().isUpCard = true;
                GameController.instance.listCardPlayer[i].GetComponentInChildren<Image>().CrossFadeAlpha(1, 0.1f, true);
            }
        }
    }
    /// <summary>
    /// Called only from UpCards; the card's current parent must be its hand slot, since that slot
    /// receives the drawn card.
    /// </summary>
    IEnumerator WaitUpCardsPlayer(Transform tf_UpCardPlayer)
    {
        Vector3 v_tfUpCardPlayer = tf_UpCardPlayer.transform.position;
        // Moving the hand slot to the card's current position makes the drawn card land where this
        // one was.
        Transform tf_HandSlot = transform.parent;
        tf_HandSlot.position = transform.position;
        gameObject.transform.position = tf_HandSlot.transform.position;
        // All tweens here last 0.4 s, and the 0.75 s wait below lets the move finish before the
        // drawn card heads into the same slot.
        iTween.MoveTo(gameObject, iTween.Hash("position", v_tfUpCardPlayer, "easeType", "Linear", "time", 0.4f, "loopType", "none"));
        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(0.9f, 0.9f, 0.9f), "easeType", "Linear", "time", 0.4f, "loopType", "none"));
        // Added before the draw, so in a double play listUpCards holds the table cards in the
        // order they were played.
        GameController.instance.listUpCards.Add(gameObject);
        GameController.instance.listCardPlayer.Remove(gameObject);
        // Clearing isUpCard on the played card keeps UpCards from accepting it again while it sits
        // on the table.
        this.GetComponent<UICart>().isUpCard = false;
        // Reparenting frees the hand slot for the replacement; like SetParent with true, setting parent
        // keeps the world position.
        transform.parent = tf_UpCardPlayer.transform;
        yield return new WaitForSeconds(0.75f);
        // Integer Random.Range excludes the top, so any deck index from 0 to Count - 1 can be
        // drawn; UpCards already required Count > 0.
        int indexPlayer = UnityEngine.Random.Range(0, GameController.instance.listCard.Count);
        // On the tutorial's first turn the draw is fixed instead: it takes the last deck card
        // whose score equals that of listCardAI[4], which needs the AI hand to hold at least five
        // cards.
        if (PlayerPrefs.GetInt("toturial", 0) == 0 && GameController.instance.turn == 1)
        {

            for (int j = 0; j < GameController.instance.listCard.Count; j++)
            {
                if (GameController.instance.listCard[j].GetComponent<UICart>().scoreCard == GameController.instance.listCardAI[4].GetComponent<UICart>().scoreCard)
                {
                    indexPlayer = j;
                }
            }

        }
        // The drawn card takes the vacated hand slot, so the hand keeps its layout; it is flagged
        // playable before its face is shown.
        GameController.instance.listCard[indexPlayer].transform.SetParent(tf_HandSlot, true);
        iTween.MoveTo(GameController.instance.listCard[indexPlayer], iTween.Hash("position", tf_HandSlot.transform.position, "easeType", "Linear", "time", 0.4f, "loopType", "none"));
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            SoundManager.Instance.splitCards.Play();
        }
        iTween.ScaleTo(GameController.instance.listCard[indexPlayer], iTween.Hash("scale", new Vector3(0.9f, 0.9f, 0.9f), "easeType", "Linear", "time", 0.4f, "loopType", "none"));
        GameController.instance.listCard[indexPlayer].GetComponent<UICart>().isUpCard = true;
        iTween.RotateBy(GameController.instance.listCard[indexPlayer], iTween.Hash("y", 0.5f, "easeType", "Linear", "time", 0.4f));
        yield return new WaitForSeconds(0.2f);
        // 0.2 s is halfway through the linear 0.4 s half turn, when the card is edge-on, so hiding
        // the back then hides the swap.
        GameController.instance.listCard[indexPlayer].GetComponent<UICart>().notUpCard.SetActive(false);
        GameController.instance.listCardPlayer.Add(GameController.instance.listCard[indexPlayer]);
        // The deck entry is removed last, after every use of indexPlayer.
        GameController.instance.listCard.RemoveAt(indexPlayer);
        // doubleCardPlayer marks this as the player's second card in the exchange, so the exchange
        // is settled here; otherwise only the lead or reply is recorded.
        if (GameController.doubleCardPlayer)
        {
            switch (GameController.playUpBefore)
            {
                // Case 0, player led: listUpCards[1] is the AI's reply, and the AI may add a
                // second card only from the same country as that reply.
                case 0:
                    for (int j = 0; j < GameController.instance.listCardAI.Count; j++)
                    {
                        if (GameController.instance.listCardAI[j].GetComponent<UICart>().txt_Country.text.Equals(GameController.instance.listUpCards[1].GetComponent<UICart>().txt_Country.text))
                        {

                            GameController.doubleCardAI = true;
                            // The first match is played through WaitDoubleCardsAI into
                            // tf_UpCardAI2 and the search stops; doubleCardAI stays true for the
                            // check below.
                            yield return StartCoroutine(GameController.instance.WaitDoubleCardsAI(GameController.instance.tf_UpCardAI2, j));
                            break;
                        }
                    }
                    // With no same-country card, the player takes every card on the table without
                    // any sum comparison.
                    if (GameController.doubleCardAI == false)
                    {
                        // isHideDouble stays true while the award animation runs and is cleared at
                        // the end together with the other flags.
                        GameController.instance.gob_Resuft.SetActive(true);
                        GameController.isHideDouble = true;
                        GameController.instance.gob_Resuft.GetComponent<Image>().sprite = GameController.instance.sp_Win;
                        yield return new WaitForSeconds(0.15f);

                        // Each card is flipped back with its back shown, sent to the player's
                        // score anchor tf_Score[0] and counted in listScorePlayer, 0.3 s apart.
                        for (int j = 0; j < GameController.instance.listUpCards.Count; j++)
                        {
                            Vector3 v_tfScore = GameController.instance.tf_Score[0].position;
                            yield return new WaitForSeconds(0.15f);
                            iTween.RotateBy(GameController.instance.listUpCards[j], iTween.Hash("y", 0.5f, "easeType", "Linear", "time", 0.4f));
                            GameController.instance.listUpCards[j].GetComponent<UICart>().notUpCard.SetActive(true);
                            iTween.MoveTo(GameController.instance.listUpCards[j], iTween.Hash("position", v_tfScore, "easeType", "Linear", "time", 0.4f, "loopType", "none"));
                            GameController.instance.listScorePlayer.Add(GameController.instance.listUpCards[j]);
                        }
                        yield return new WaitForSeconds(0.5f);
                        GameController.instance.gob_Resuft.SetActive(false);
                        yield return new WaitForSeconds(0.2f);
                        // The counter stops one past 18: from 18 it becomes 19 and the text reads
                        // FULLTIME, and at 19 or more it no longer changes.
                        if (GameController.instance.turn <= 18)
                        {
                            GameController.instance.turn += 1;
                            if (GameController.instance.turn <= 18)
                            {
                                GameController.instance.txt_Time.text = GameController.instance.turn + "/18";
                            }
                            else
                            {
                                GameController.instance.txt_Time.text = "FULLTIME";
                            }
                        }
                        yield return new WaitForSeconds(0.25f);
                        // Cards are reparented to the squad area only after the award loop and the
                        // waits that follow it.
                        for (int j = 0; j < GameController.instance.listUpCards.Count; j++)
                        {
                            GameController.instance.listUpCards[j].transform.SetParent(GameController.instance.tf_SquadPlayer2, true);
                        }
                        // Resetting both double flags and clearing listUpCards leaves the next
                        // exchange starting from an empty table.
                        GameController.doubleCardPlayer = false;
                        GameController.doubleCardAI = false;
                        GameController.isPlayerUpCard = false;
                        GameController.isHideDouble = false;
                        if (GameController.instance.turn <= 18)
                            GameController.isAIUpCard = true;
                        else GameController.isAIUpCard = false;
                        // After this award the AI leads next unless the turn has passed 18, in
                        // which case neither play flag is set.
                        GameController.playUpBefore = 1;
                        GameController.instance.listUpCards.Clear();
                    }
                    else
                    {
                        // Both sides doubled, so the sum of entries 0 and 2 is compared with that
                        // of 1 and 3. For example, 88 + 90 = 178 against 85 + 91 = 176 takes this
                        // branch and the player scores.
                        if (GameController.instance.listUpCards[0].GetComponent<UICart>().scoreCard + GameController.instance.listUpCards[2].GetComponent<UICart>().scoreCard > GameController.instance.listUpCards[1].GetComponent<UICart>().scoreCard + GameController.instance.listUpCards[3].GetComponent<UICart>().scoreCard)
                        {
                            // The result banner is set on every pass of the loop, so it shows from
                            // the first card on.
                            for (int j = 0; j < GameController.instance.listUpCards.Count; j++)
                            {
                                GameController.instance.gob_Resuft.SetActive(true);
                                GameController.isHideDouble = true;
                                GameController.instance.gob_Resuft.GetComponent<Image>().sprite = GameController.instance.sp_Win;
                                // Each card waits 0.3 s in total before its flip and move, so four
                                // cards take about 1.2 s.
                                yield return new WaitForSeconds(0.15f);
                                Vector3 v_tfScore = GameController.instance.tf_Score[0].position;
                                yield return new WaitForSeconds(0.15f);
                                iTween.RotateBy(GameController.instance.listUpCards[j], iTween.Hash("y", 0.5f, "easeType", "Linear", "time", 0.4f));
                                GameController.instance.listUpCards[j].GetComponent<UICart>().notUpCard.SetActive(true);
                                iTween.MoveTo(GameController.instance.listUpCards[j], iTween.Hash("position", v_tfScore, "easeType", "Linear", "time", 0.4f, "loopType", "none"));
                                GameController.instance.listScorePlayer.Add(GameController.instance.listUpCards[j]);
                            }
                            yield return new WaitForSeconds(0.5f);
                            GameController.instance.gob_Resuft.SetActive(false);
                            yield return new WaitForSeconds(0.2f);
                            if (GameController.instance.turn <= 18)
                            {
                                GameController.instance.turn += 1;
                                if (GameController.instance.turn <= 18)
                                {
                                    GameController.instance.txt_Time.text = GameController.instance.turn + "/18";
                                }
                                else
                                {
                                    GameController.instance.txt_Time.text = "FULLTIME";
                                }
                            }
                            yield return new WaitForSeconds(0.25f);
                            for (int j = 0; j < GameController.instance.listUpCards.Count; j++)
                            {
                                GameController.instance.listUpCards[j].transform.SetParent(GameController.instance.tf_SquadPlayer2, true);
                            }
                            GameController.doubleCardPlayer = false;
                            GameController.doubleCardAI = false;
                            GameController.isPlayerUpCard = false;
                            GameController.isHideDouble = false;
                            if (GameController.instance.turn <= 18)
                                GameController.isAIUpCard = true;
                            else GameController.isAIUpCard = false;
                            GameController.playUpBefore = 1;
                            GameController.instance.listUpCards.Clear();
                        }
                        else
                        {
                            // A lower sum for entries 0 and 2 gives every card to the AI via
                            // tf_Score[1], listScoreAI and tf_SquadAI2, yet the AI still leads
                            // next because playUpBefore is set to 1.
                            if (GameController.instance.listUpCards[0].GetComponent<UICart>().scoreCard + GameController.instance.listUpCards[2].GetComponent<UICart>().scoreCard < GameController.instance.listUpCards[1].GetComponent<UICart>().scoreCard + GameController.instance.listUpCards[3].GetComponent<UICart>().scoreCard)
                            {
                                for (int j = 0; j < GameController.instance.listUpCards.Count; j++)
                                {
                                    GameController.instance.gob_Resuft.SetActive(true);
                                    GameController.isHideDouble = true;
                                    GameController.instance.gob_Resuft.GetComponent<Image>().sprite = GameController.instance.sp_Lost;
                                    yield return new WaitForSeconds(0.15f);
                                    Vector3 v_tfScore = GameController.instance.tf_Score[1].position;
                                    yield return new WaitForSeconds(0.15f);
                                    iTween.RotateBy(GameController.instance.listUpCards[j], iTween.Hash("y", 0.5f, "easeType", "Linear", "time", 0.4f));
                                    GameController.instance.listUpCards[j].GetComponent<UICart>().notUpCard.SetActive(true);
                                    iTween.MoveTo(GameController.instance.listUpCards[j], iTween.Hash("position", v_tfScore, "easeType", "Linear", "time", 0.4f, "loopType", "none"));
                                    GameController.instance.listScoreAI.Add(GameController.instance.listUpCards[j]);
                                }
                                yield return new WaitForSeconds(0.5f);
                                GameController.instance.gob_Resuft.SetActive(false);
                                yield return new WaitForSeconds(0.2f);
                                if (GameController.instance.turn <= 18)
                                {
                                    GameController.instance.turn += 1;
                                    if (GameController.instance.turn <= 18)
                                    {
                                        GameController.instance.txt_Time.text = GameController.instance.turn + "/18";
                                    }
                                    else
                                    {
                                        GameController.instance.txt_Time.text = "FULLTIME";
                                    }
                                }
                                yield return new WaitForSeconds(0.25f);
                                for (int j = 0; j < GameController.instance.listUpCards.Count; j++)
                                {
                                    GameController.instance.listUpCards[j].transform.SetParent(GameController.instance.tf_SquadAI2, true);
                                }
                                GameController.doubleCardPlayer = false;
                                GameController.doubleCardAI = false;
                                GameController.isPlayerUpCard = false;
                                GameController.isHideDouble = false;
                                if (GameController.instance.turn <= 18)
                                    GameController.isAIUpCard = true;
                                else GameController.isAIUpCard = false;
                                GameController.playUpBefore = 1;
                                GameController.instance.listUpCards.Clear();
                            }
                            else
                            {
                                // Equal sums, e.g. 90 + 85 against 88 + 87, show the penalty
                                // object and wait for Penalty. Unlike the other branches, no
                                // flags, counter or listUpCards are reset here.
                                GameController.instance.gob_Penati.SetActive(true);
                                yield return StartCoroutine(GameController.instance.Penalty());
                            }
                        }
                    }
                    break;
                // Case 1, AI led: a greater sum for entries 0 and 2 now sends the cards to the
                // AI's score pile. Afterwards the player leads next (playUpBefore 0) if turns
                // remain.
                case 1:

                    if (GameController.instance.listUpCards[0].GetComponent<UICart>().scoreCard + GameController.instance.listUpCards[2].GetComponent<UICart>().scoreCard > GameController.instance.listUpCards[1].GetComponent<UICart>().scoreCard + GameController.instance.listUpCards[3].GetComponent<UICart>().scoreCard)
                    {
                        for (int j = 0; j < GameController.instance.listUpCards.Count; j++)
                        {
                            GameController.instance.gob_Resuft.SetActive(true);
                            GameController.isHideDouble = true;
                            GameController.instance.gob_Resuft.GetComponent<Image>().sprite = GameController.instance.sp_Lost;
                            yield return new WaitForSeconds(0.15f);
                            Vector3 v_tfScore = GameController.instance.tf_Score[1].position;
                            yield return new WaitForSeconds(0.15f);
                            iTween.RotateBy(GameController.instance.listUpCards[j], iTween.Hash("y", 0.5f, "easeType", "Linear", "time", 0.4f));
                            GameController.instance.listUpCards[j].GetComponent<UICart>().notUpCard.SetActive(true);
                            iTween.MoveTo(GameController.instance.listUpCards[j], iTween.Hash("position", v_tfScore, "easeType", "Linear", "time", 0.4f, "loopType", "none"));
                            GameController.instance.listScoreAI.Add(GameController.instance.listUpCards[j]);
                        }
                        yield return new WaitForSeconds(0.5f);
                        GameController.instance.gob_Resuft.SetActive(false);
                        yield return new WaitForSeconds(0.2f);
                        if (GameController.instance.turn <= 18)
                        {
                            GameController.instance.turn += 1;
                            if (GameController.instance.turn <= 18)
                            {
                                GameController.instance.txt_Time.text = GameController.instance.turn + "/18";
                            }
                            else
                            {
                                GameController.instance.txt_Time.text = "FULLTIME";
                            }
                        }
                        yield return new WaitForSeconds(0.25f);
                        for (int j = 0; j < GameController.instance.listUpCards.Count; j++)
                        {
                            GameController.instance.listUpCards[j].transform.SetParent(GameController.instance.tf_SquadAI2, true);
                        }
                        GameController.doubleCardPlayer = false;
                        GameController.doubleCardAI = false;
                        // With playUpBefore 0 the player leads next; past 18 turns both play flags
                        // end up false.
                        if (GameController.instance.turn <= 18)
                            GameController.isPlayerUpCard = true;
                        else GameController.isPlayerUpCard = false;
                        GameController.isHideDouble = false;
                        GameController.isAIUpCard = false;
                        GameController.playUpBefore = 0;
                        GameController.instance.listUpCards.Clear();
                    }
                    else
                    {
                        if (GameController.instance.listUpCards[0].GetComponent<UICart>().scoreCard + GameController.instance.listUpCards[2].GetComponent<UICart>().scoreCard < GameController.instance.listUpCards[1].GetComponent<UICart>().scoreCard + GameController.instance.listUpCards[3].GetComponent<UICart>().scoreCard)
                        {
                            for (int j = 0; j < GameController.instance.listUpCards.Count; j++)
                            {
                                GameController.instance.gob_Resuft.SetActive(true);
                                GameController.isHideDouble = true;
                                GameController.instance.gob_Resuft.GetComponent<Image>().sprite = GameController.instance.sp_Win;
                                yield return new WaitForSeconds(0.15f);
                                Vector3 v_tfScore = GameController.instance.tf_Score[0].position;
                                // Only this branch also reparents each card under tf_Score[0]
                                // before the move; the later loop moves them on to
                                // tf_SquadPlayer2.
                                GameController.instance.listUpCards[j].transform.parent = GameController.instance.tf_Score[0];
                                yield return new WaitForSeconds(0.15f);
                                iTween.RotateBy(GameController.instance.listUpCards[j], iTween.Hash("y", 0.5f, "easeType", "Linear", "time", 0.4f));
                                GameController.instance.listUpCards[j].GetComponent<UICart>().notUpCard.SetActive(true);
                                iTween.MoveTo(GameController.instance.listUpCards[j], iTween.Hash("position", v_tfScore, "easeType", "Linear", "time", 0.4f, "loopType", "none"));
                                GameController.instance.listScorePlayer.Add(GameController.instance.listUpCards[j]);
                            }
                            yield return new WaitForSeconds(0.5f);
                            GameController.instance.gob_Resuft.SetActive(false);
                            yield return new WaitForSeconds(0.2f);
                            if (GameController.instance.turn <= 18)
                            {
                                GameController.instance.turn += 1;
                                if (GameController.instance.turn <= 18)
                                {
                                    GameController.instance.txt_Time.text = GameController.instance.turn + "/18";
                                }
                                else
                                {
                                    GameController.instance.txt_Time.text = "FULLTIME";
                                }
                            }
                            yield return new WaitForSeconds(0.25f);
                            for (int j = 0; j < GameController.instance.listUpCards.Count; j++)
                            {
                                GameController.instance.listUpCards[j].transform.SetParent(GameController.instance.tf_SquadPlayer2, true);
                            }
                            GameController.doubleCardPlayer = false;
                            GameController.doubleCardAI = false;
                            if (GameController.instance.turn <= 18)
                                GameController.isPlayerUpCard = true;
                            else GameController.isPlayerUpCard = false;
                            GameController.isHideDouble = false;
                            GameController.isAIUpCard = false;
                            GameController.playUpBefore = 0;
                            GameController.instance.listUpCards.Clear();
                        }
                        else
                        {
                            GameController.instance.gob_Penati.SetActive(true);
                            yield return StartCoroutine(GameController.instance.Penalty());
                        }
                    }
                    break;
            }
        }
        else
        {
            // Single card: if the AI led, this card is the reply and EqualCard settles the pair;
            // if the player led, the AI is now allowed to answer.
            if (GameController.playUpBefore == 1)
            {

                yield return StartCoroutine(GameController.instance.EqualCard());
            }
            else
            {
                GameController.isAIUpCard = true;
            }

        }
    }
}
