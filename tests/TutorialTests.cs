/*
 * Plays the first beginner match with the tutorial flag cleared, checks the five dealt cards are
 * Italia, then each turn waits for an arrow and taps the card shown under the tutorial hint until
 * the flag turns 1, and finally checks the state the tutorial leaves.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests
{
    [Fact]
    public void FirstBeginnerMatchIsTheTutorialAndPlaysThroughByFollowingTheArrows()
    {
        Play.Start();
        Play.ToMatch();
        GameController game = Play.Game;
        Assert.True(Play.Until(() => game.listCardPlayer.Count == 5));
        Assert.All(game.listCardPlayer, c => Assert.Equal("Italia", c.GetComponent<UICart>().txt_Country.text));
        // The bound of ten clashes stops a flag that never turns 1 from looping forever; the
        // assert after the loop then fails.
        for (int clash = 0; clash < 10 && PlayerPrefs.GetInt("toturial", 0) == 0; clash++)
        {
            Assert.True(Play.Until(() => GameController.isPlayerUpCard && GameObject.FindGameObjectWithTag("arrowToturial") != null || PlayerPrefs.GetInt("toturial", 0) == 1));
            // The flag can turn 1 during the wait, and then no card is tapped.
            if (PlayerPrefs.GetInt("toturial", 0) == 1) break;
            Transform hint = Toturial.instance.tf_Toturial.transform;
            // Takes the last hint child that carries a UICart; Last throws if there is none.
            UICart card = Enumerable.Range(0, hint.childCount).Select(i => hint.GetChild(i).GetComponent<UICart>()).Last(c => c != null);
            Assert.True(Toturial.instance.pn_BlackToturial.activeSelf);
            Assert.Equal(1, Arrows());
            Play.Tap(card.txt_NamePlayer.text);
            Assert.False(Toturial.instance.pn_BlackToturial.activeSelf);
        }
        Assert.Equal(1, PlayerPrefs.GetInt("toturial", 0));
        Assert.Equal(6, game.turn);
        Assert.True(Play.Until(() => game.listCardPlayer.Count == 5));
        Play.Wait(1);
        Assert.Equal(0, Arrows());
        Assert.All(game.listCardPlayer, c => Assert.Contains(c.transform.parent.gameObject, game.arr_Tf_CardPlayer));
        Assert.True(game.listScorePlayer.Count > game.listScoreAI.Count);
        Assert.Empty(Engine.errors);
    }

    /// <summary>
    /// Counts only arrows that are active in the hierarchy, so hidden arrows left in the scene give
    /// 0.
    /// </summary>
    static int Arrows() => Engine.objects.Count(o => o.tag == "arrowToturial" && o.activeInHierarchy);
}
