using System.Linq;
using UnityEngine;
using Xunit;

public class PenaltyTests
{
    /// <summary>
    /// Both hands hold one country, so the clash goes to penalties; once the six draws are on the table, the 1st, 3rd
    /// and 5th are set to score first and the others second.
    /// </summary>
    [Theory]
    [InlineData(0, 88, 80, 8, 0)]
    [InlineData(1, 80, 88, 0, 8)]
    [InlineData(0, 80, 80, 4, 4)]
    [InlineData(1, 84, 84, 4, 4)]
    public void ShootOutGoesByTheSumsOfAlternateDraws(int lead, int first, int second, int player, int ai)
    {
        Play.Start();
        Play.ToDealt(lead: lead);
        GameController game = Play.Game;
        foreach (GameObject card in game.listCardPlayer.Concat(game.listCardAI)) Play.Set(card, "Canada", 80);
        GameObject led = lead == 0 ? game.listCardPlayer[0] : null;
        if (lead == 0) Play.TapCard(led);
        else
        {
            Assert.True(Play.Until(() => GameController.isPlayerUpCard));
            led = game.listUpCards[0];
            Play.TapCard(game.listCardPlayer[0]);
        }
        Assert.True(Play.Until(() => game.listUpCards.Count == 8 && !game.gob_Penati.activeSelf));
        for (int i = 2; i < 8; i++) game.listUpCards[i].GetComponent<UICart>().scoreCard = i % 2 == 0 ? first : second;
        Assert.True(Play.Until(() => game.listUpCards.Count == 0));

        Assert.Equal(player, game.listScorePlayer.Count);
        Assert.Equal(ai, game.listScoreAI.Count);
        Assert.All(game.listScorePlayer, c => Assert.Same(game.tf_SquadPlayer2, c.transform.parent));
        Assert.All(game.listScoreAI, c => Assert.Same(game.tf_SquadAI2, c.transform.parent));
        Assert.Contains(led, player == 8 || player == 4 && lead == 0 ? game.listScorePlayer : game.listScoreAI);
        Assert.Equal(1 - lead, GameController.playUpBefore);
        Assert.Equal("2/18", game.txt_Time.text);
    }
}
