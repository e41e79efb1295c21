/*
 * Plays single tricks between the player and an AI hand whose cards are rewritten before play. It
 * checks who takes the table and when a trick goes to penalties. It also checks how doubles
 * compare pair totals and which AI card answers a lead.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ClashTests
{
    /// <summary>The leader's card against the reply, each set before it is played; the AI's whole hand is the reply's kind.</summary>
    [Theory]
    [InlineData(0, "Canada", 88, "Mali", 70, null, "player")]
    [InlineData(1, "Canada", 88, "Mali", 70, null, "ai")]
    [InlineData(0, "Canada", 75, "Togo", 88, null, "ai")]
    [InlineData(0, "Canada", 91, "Mali", 92, null, "penalty")]
    [InlineData(0, "Canada", 91, "Mali", 94, "L.Messio", "ai")]
    [InlineData(0, "Canada", 80, "Mali", 80, null, "penalty")]
    [InlineData(0, "Canada", 80, "Canada", 70, null, "penalty")]
    public void HigherLeaderWinsAHigherReplyBeatsItAndTopCardsSameCountryOrEqualScoresGoToPenalties(
        int lead, string ledCountry, int led, string replyCountry, int reply, string replyName, string outcome)
    {
        Play.Start();
        Play.ToDealt(lead: lead);
        GameController game = Play.Game;
        Play.Neutral();
        if (lead == 0)
        {
            // Every AI card is set alike, so whichever card the AI picks, its reply has the tested
            // country and score.
            foreach (GameObject card in game.listCardAI) Play.Set(card, replyCountry, reply);
            // A 94 reply to a 91 would go to penalties like the 92 row; naming the first AI card
            // L.Messio makes that row an AI win.
            if (replyName != null) game.listCardAI[0].GetComponent<UICart>().txt_NamePlayer.text = replyName;
            Play.TapCard(Play.Set(game.listCardPlayer[0], ledCountry, led).gameObject);
        }
        else
        {
            foreach (GameObject card in game.listCardAI) Play.Set(card, ledCountry, led);
            // With the AI leading, wait until its card is down and the turn passes to the player
            // before replying.
            Assert.True(Play.Until(() => GameController.isPlayerUpCard));
            Play.TapCard(Play.Set(game.listCardPlayer[0], replyCountry, reply).gameObject);
        }
        Assert.Equal(outcome, Play.Outcome());
        // A penalty leaves no pile to count. Otherwise the winner's pile holds the two played
        // cards and the turn counter reads 2 of 18.
        if (outcome == "penalty" || outcome == "double") return;
        Assert.Equal(2, (outcome == "player" ? game.listScorePlayer : game.listScoreAI).Count);
        Assert.Equal("2/18", game.txt_Time.text);
    }

    /// <summary>
    /// The reply beats the lead and both sides double: leader's pair (l1 + l2) against the replier's (r1 + r2). Without
    /// an AI card to double with, the player takes the table.
    /// </summary>
    [Theory]
    [InlineData(0, 80, 75, 84, 74, true, "ai", 4)]
    [InlineData(0, 80, 84, 82, 70, true, "player", 4)]
    [InlineData(0, 80, 80, 82, 78, true, "penalty", 0)]
    [InlineData(0, 80, 75, 84, 70, false, "player", 3)]
    [InlineData(1, 80, 80, 84, 70, true, "ai", 4)]
    [InlineData(1, 80, 78, 84, 76, true, "player", 4)]
    [InlineData(1, 80, 80, 84, 76, true, "penalty", 0)]
    [InlineData(1, 80, 80, 84, 76, false, "player", 2)]
    public void DoublesCompareThePairTotals(int lead, int l1, int l2, int r1, int r2, bool aiDoubles, string outcome, int cards)
    {
        Play.Start();
        Play.ToDealt(lead: lead);
        GameController game = Play.Game;
        Play.Neutral();
        if (lead == 0)
        {
            // The player leads Canada l1 with a second Canada l2 in hand. The AI replies Brazil r1
            // and, when it can double, holds more Brazil cards at r2.
            Play.Set(game.listCardAI[0], "Brazil", r1);
            foreach (GameObject card in game.listCardAI.Skip(1)) Play.Set(card, aiDoubles ? "Brazil" : "Mali", r2);
            Play.Set(game.listCardPlayer[1], "Canada", l2);
            Play.TapCard(Play.Set(game.listCardPlayer[0], "Canada", l1).gameObject);
            // The reply beats the lead, so play stops at the double offer until the player plays a
            // second card.
            Assert.Equal("double", Play.Outcome());
            Play.TapPlayable();
            Assert.True(GameController.doubleCardPlayer);
        }
        else
        {
            Assert.True(Play.Until(() => GameController.isPlayerUpCard));
            Play.Set(game.listUpCards[0], "Canada", l1);
            foreach (GameObject card in game.listCardAI) Play.Set(card, aiDoubles ? "Canada" : "Mali", l2);
            Play.Set(game.listCardPlayer[1], "Brazil", r2);
            Play.TapCard(Play.Set(game.listCardPlayer[0], "Brazil", r1).gameObject);
            if (aiDoubles)
            {
                Assert.Equal("double", Play.Outcome());
                // Lead, reply and the AI's doubling card are on the table.
                Assert.Equal(3, game.listUpCards.Count);
                Play.TapPlayable();
            }
        }
        // Pair totals decide the table. For example, 80+75 = 155 against 84+74 = 158 goes to the
        // AI with four cards, while 80+80 against 82+78 ties at 160 and goes to penalties.
        Assert.Equal(outcome, Play.Outcome());
        if (outcome == "penalty") return;
        Assert.Equal(cards, (outcome == "player" ? game.listScorePlayer : game.listScoreAI).Count);
        // The winner takes every played card and the loser's pile stays empty.
        Assert.Empty(outcome == "player" ? game.listScoreAI : game.listScorePlayer);
    }

    /// <summary>The AI answers a Canada 80 with the first card in its range that scores 80 or more or is from Canada.</summary>
    [Theory]
    [InlineData("Button Beginer", 3, -1, 3)]
    [InlineData("Button Beginer", 3, 1, 1)]
    [InlineData("Button Beginer", 4, -1, -1)]
    [InlineData("Button Star", 8, -1, 8)]
    public void AIReplyTakesTheFirstCardInItsRangeThatScoresAsHighOrSharesTheCountry(string mode, int higher, int sameCountry, int played)
    {
        Play.Start();
        for (int i = 0; i < 3; i++) PlayerPrefs.SetInt("championMode" + i, 1);
        Scenes.Start();
        Play.ToDealt(mode);
        GameController game = Play.Game;
        Play.Neutral();
        // One card outscores the lead and another shares its country at a low score; whichever
        // comes first in the AI's range is played.
        Play.Set(game.listCardAI[higher], "Mali", 85);
        if (sameCountry >= 0) Play.Set(game.listCardAI[sameCountry], "Canada", 60);
        GameObject[] hand = game.listCardAI.ToArray();
        Play.TapCard(Play.Set(game.listCardPlayer[0], "Canada", 80).gameObject);
        Assert.True(Play.Until(() => game.listUpCards.Count == 2));
        // When the higher card lies past the range, as index 4 for the beginner, the AI plays one
        // of its first three cards instead.
        if (played >= 0) Assert.Same(hand[played], game.listUpCards[1]);
        else Assert.Contains(game.listUpCards[1], hand.Take(3));
    }
}
