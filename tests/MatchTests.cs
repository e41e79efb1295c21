/*
 * Checks a match from deal to full time. It covers the deck built from sprite names, hand sizes
 * and the first turn per mode, and playing a card after the AI leads. It also covers the final
 * score of squad size plus the best eleven, losses for short squads, saved progress, and the HUD
 * kept in step each frame.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MatchTests
{
    /// <summary>
    /// All cards in the draw pile and both hands together.
    /// </summary>
    static UICart[] AllCards(GameController game) =>
        game.listCard.Concat(game.listCardPlayer).Concat(game.listCardAI).Select(c => c.GetComponent<UICart>()).ToArray();

    [Fact]
    public void DeckIsBuiltFromTheSpriteNamesWithLegendBoxesOnNinetyAndOverButTheThreeNames()
    {
        Play.Start();
        Play.ToDealt();
        UICart[] cards = AllCards(Play.Game);
        Sprite[] spain = SpriteGame.instance.spr_Spain;
        // Each spr_ array gives one card per sprite except its first, which is the flag, so a
        // Spain array of length n makes n-1 cards.
        Assert.Equal(typeof(SpriteGame).GetFields().Where(f => f.Name.StartsWith("spr_")).Sum(f => ((Sprite[])f.GetValue(SpriteGame.instance)).Length - 1), cards.Length);
        UICart card = cards.Single(c => c.img_HeadPlayer.sprite == spain[2]);
        // A sprite name holds the score in its first two characters and the player's name from the
        // fourth on.
        Assert.Equal(spain[2].name.Substring(0, 2), card.txt_Score.text);
        Assert.Equal(int.Parse(spain[2].name.Substring(0, 2)), card.scoreCard);
        Assert.Equal(spain[2].name.Substring(3), card.txt_NamePlayer.text);
        Assert.Equal("2/" + (spain.Length - 1), card.txt_NumberCartOfCountry.text);
        Assert.Equal("Spain", card.txt_Country.text);
        Assert.Same(spain[0], card.img_Flag.sprite);
        string[] named = { "Abrahimovec", "C.Ronalvo", "L.Messio" };
        // The legend box shows for scores of 90 or more, except for the three named players, who
        // score 91 or more.
        Assert.All(cards, c => Assert.Equal(c.scoreCard >= 90 && !named.Contains(c.txt_NamePlayer.text), c.gob_Legend.activeSelf));
        Assert.Contains(cards, c => c.gob_Legend.activeSelf && c.img_BoxLegend.sprite == Play.Game.spr_Legend);
        Assert.Equal(3, cards.Count(c => named.Contains(c.txt_NamePlayer.text) && c.scoreCard >= 91));
    }

    [Theory]
    [InlineData("Button Beginer", 5)]
    [InlineData("Button Amautuer", 7)]
    [InlineData("Button Star", 9)]
    [InlineData("Button Champion", 9)]
    public void EachModeDealsItsHandAndShowsTheFirstTurn(string mode, int hand)
    {
        Play.Start();
        for (int i = 0; i < 3; i++) PlayerPrefs.SetInt("championMode" + i, 1);
        Scenes.Start();
        Play.ToDealt(mode);
        GameController game = Play.Game;
        // Hands are 5, 7, 9 and 9 cards for the four modes, and every player card starts playable.
        Assert.Equal(hand, game.listCardPlayer.Count);
        Assert.Equal(hand, game.listCardAI.Count);
        Assert.All(game.listCardPlayer, c => Assert.False(c.GetComponent<UICart>().notUpCard.activeSelf));
        Assert.Equal("1/18", game.txt_Time.text);
    }

    [Fact]
    public void AfterTheAILeadsATapPlaysTheCardAndDrawsItsReplacementAndATapOutOfTurnDoesNothing()
    {
        Play.Start();
        Play.ToDealt(lead: 1);
        GameController game = Play.Game;
        GameObject card = game.listCardPlayer[0];
        // A tap before the AI has led does nothing.
        Play.TapCard(card);
        Assert.Empty(game.listUpCards);
        Assert.True(Play.Until(() => GameController.isPlayerUpCard));
        Assert.Single(game.listUpCards);
        Assert.Same(game.tf_UpCardAI1, game.listUpCards[0].transform.parent);
        Assert.Equal(5, game.listCardAI.Count);
        int deck = game.listCard.Count;
        Play.TapCard(card);
        // The card goes to its table slot; a second later the hand is back to five with one card
        // taken from the pile.
        Assert.Same(card, game.listUpCards[1]);
        Assert.Same(game.tf_UpCardPlayer1, card.transform.parent);
        Play.Wait(1);
        Assert.Equal(5, game.listCardPlayer.Count);
        Assert.DoesNotContain(card, game.listCardPlayer);
        Assert.Equal(deck - 1, game.listCard.Count);
    }

    [Fact]
    public void FullTimeCountsSquadSizePlusTheBestElevenAndSavesTheWin()
    {
        Play.Start();
        Play.ToDealt();
        GameController game = Play.Game;
        // The player wins 2 cards at 70 and 11 at 80, the AI 12 at 75; turn 19 runs the match out.
        Play.Won(game.listScorePlayer, 2, 70);
        Play.Won(game.listScorePlayer, 11, 80);
        Play.Won(game.listScoreAI, 12, 75);
        game.turn = 19;
        Assert.True(Play.Until(() => game.btn_Home.activeInHierarchy));
        Assert.Equal("FULLTIME", game.txt_Time.text);
        // Squad size plus the eleven best: 13 + 11 * 80 = 893 for the player and 12 + 11 * 75 =
        // 837 for the AI.
        Assert.Equal((13 + 11 * 80).ToString(), game.txt_ScorePlayer.text);
        Assert.Equal((12 + 11 * 75).ToString(), game.txt_ScoreAI.text);
        Assert.Same(game.sp_Win, game.img_Resuft.sprite);
        Assert.True(game.btn_Next.activeSelf);
        Assert.False(game.btn_Replay.activeSelf);
        Assert.Equal(11, game.arrCardSquadPlayer.Count(c => c.activeSelf));
        // Only eleven squad slots show, and the cards past them are the leftover 70s.
        Assert.All(game.arrCardSquadPlayer.Skip(11), c => Assert.Equal(70, c.GetComponent<UICart>().scoreCard));
        // A beginner win moves progress to match 1 without setting the championship flag.
        Assert.Equal(1, PlayerPrefs.GetInt("MatchBeginer"));
        Assert.Equal(0, PlayerPrefs.GetInt("championMode0"));
        Assert.False(game.gob_GamePlay.activeSelf);
    }

    /// <summary>Fewer than eleven won cards lose outright, the AI's checked first; a win counts the match up to the last.</summary>
    [Theory]
    [InlineData(5, 10, 0, 2, 1, 0, "The opponent did not collect enough 11 cards.")]
    [InlineData(10, 11, 0, 3, 0, 0, "You did not collect enough 11 cards.")]
    [InlineData(11, 11, 7, 2, 8, 1, null)]
    public void ShortSquadsLoseAndTheLastMatchCountsTheChampionship(int player, int ai, int match, int result, int matchAfter, int champion, string message)
    {
        Play.Start();
        PlayerPrefs.SetInt("MatchBeginer", match);
        Play.ToDealt();
        GameController game = Play.Game;
        Play.Won(game.listScorePlayer, player, 80);
        Play.Won(game.listScoreAI, ai, 70);
        game.turn = 19;
        Assert.True(Play.Until(() => game.btn_Home.activeInHierarchy));
        // Result 2 is a win and 3 a loss. At 5 against 10 the AI is checked first and fails, so
        // the player wins and progress goes from 0 to 1. At 10 against 11 the player is short and
        // progress stays at 0. Winning at match 7 gives 8 and sets the championship flag.
        Assert.Equal(result, game.resuftGame);
        Assert.Equal(matchAfter, PlayerPrefs.GetInt("MatchBeginer"));
        Assert.Equal(champion, PlayerPrefs.GetInt("championMode0"));
        Assert.Equal(message != null, game.txt_NotEnoughCards.enabled);
        if (message != null) Assert.Equal(message, game.txt_NotEnoughCards.text);
    }

    [Fact]
    public void UpdateKeepsTheHudInStep()
    {
        Play.Start();
        Play.ToDealt();
        GameController game = Play.Game;
        // After one frame the pile count shows, the player's light is red and the AI's white, with
        // no squad icon and Pass disabled.
        Play.Wait(0.1f);
        Assert.Equal(game.listCard.Count.ToString(), game.txt_NumberCardBox.text);
        Assert.Equal(Color.red, game.img_LightPlayer.color);
        Assert.Equal(Color.white, game.img_LightAI.color);
        Assert.False(game.img_SquadPlayer.enabled);
        Assert.False(game.btn_Pass.GetComponent<Button>().interactable);

        Play.Won(game.listScorePlayer, 2, 80);
        game.listCardPlayer[0].GetComponent<UICart>().isUpCard = false;
        GameController.isHideButtonPass = true;
        GameController.doubleCardAI = true;
        GameController.isHideDouble = false;
        // The next frame makes the card playable again, enables Pass and shows the doubling banner
        // while isHideDouble is false.
        Play.Wait(0.1f);
        Assert.Equal("SQUAD: 2", game.txt_NumberSquadPlayer.text);
        Assert.True(game.img_SquadPlayer.enabled);
        Assert.False(game.img_SquadAI.enabled);
        Assert.True(game.btn_Pass.GetComponent<Button>().interactable);
        Assert.True(game.gob_Doubling.activeSelf);
        Assert.True(game.listCardPlayer[0].GetComponent<UICart>().isUpCard);
        GameController.isHideDouble = true;
        Play.Wait(0.1f);
        Assert.False(game.gob_Doubling.activeSelf);
    }
}
