/*
 * Ends matches with set squad scores and checks the end buttons. Next after a win opens the
 * bracket at the next opponent, Replay after a loss reloads the match, and Home after a draw
 * returns to the menu. It also checks that Pass hands a lost table to the AI.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EndButtonTests
{
    [Fact]
    public void NextReplayAndHomeOpenTheirScenes()
    {
        Play.Start();
        Play.ToDealt();
        Play.EndWith(90, 80);
        // A win hides Replay; the loss below hides Next.
        Assert.False(Play.Game.btn_Replay.activeSelf);
        Play.Tap("btn_Next");
        Assert.Equal("Mode", Engine.scene);
        // The win has moved progress on, so the bracket names the second drawn opponent.
        Assert.Equal(SpriteGame.instance.coachs[ModeController.instance.listValueCoachBeginer[1]].name, ModeController.instance.txt_NameCoach.text);

        Play.Tap("Button Play");
        Play.Wait(3.1f);
        // Before ending the match again, wait until one side holds the turn.
        Assert.True(Play.Until(() => GameController.isPlayerUpCard || GameController.isAIUpCard));
        Play.EndWith(80, 90);
        Assert.False(Play.Game.btn_Next.activeSelf);
        Play.Tap("btn_Replay");
        Assert.Equal("Loadding", Engine.scene);
        Play.Wait(3.1f);
        Assert.Equal("GamePlay", Engine.scene);

        Assert.True(Play.Until(() => GameController.isPlayerUpCard || GameController.isAIUpCard));
        Play.EndWith(80, 80);
        Play.Tap("btn_Home");
        Assert.Equal("Menu", Engine.scene);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void PassWhenOfferedGivesTheTableToTheAIAndHandsItTheLead()
    {
        Play.Start();
        Play.ToDealt();
        GameController game = Play.Game;
        foreach (GameObject card in game.listCardAI) Play.Set(card, "Mali", 70);
        Play.Set(game.listCardAI[2], "Togo", 88);
        Play.Set(game.listCardPlayer[0], "Canada", 75);
        Play.Set(game.listCardPlayer[1], "Canada", 72);
        Play.Set(game.listCardPlayer[2], "Canada", 71);

        // Pass before any play hands nothing over: the player keeps the turn and the AI has no won
        // cards.
        Play.Tap("btn_Pass");
        Assert.True(GameController.isPlayerUpCard);
        Assert.Empty(game.listScoreAI);

        Play.TapCard(game.listCardPlayer[0]);
        Assert.True(Play.Until(() => GameController.isHideButtonPass));
        // After the AI's Togo 88 beats Canada 75, only the player's Canada cards stay playable for
        // doubling.
        Assert.All(game.listCardPlayer, c => Assert.Equal(c.GetComponent<UICart>().txt_Country.text == "Canada", c.GetComponent<UICart>().isUpCard));
        Play.Wait(0.1f);
        Assert.True(game.btn_Pass.GetComponent<UnityEngine.UI.Button>().interactable);
        Play.Tap("btn_Pass");
        Assert.False(GameController.isHideButtonPass);
        Assert.False(GameController.isPlayerUpCard);
        Play.Wait(0.6f);
        Assert.False(game.btn_Pass.GetComponent<UnityEngine.UI.Button>().interactable);
        Assert.False(GameController.isPlayerUpCard);
        Assert.True(Play.Until(() => game.listUpCards.Count == 0));
        // Passing gives the AI both played cards, moves the turn to 2 of 18 and hands it the next
        // lead.
        Assert.Equal(2, game.listScoreAI.Count);
        Assert.Equal("2/18", game.txt_Time.text);
        Assert.Equal(1, GameController.playUpBefore);
        Assert.True(GameController.isAIUpCard);
        Assert.False(GameController.doubleCardPlayer);
    }
}
