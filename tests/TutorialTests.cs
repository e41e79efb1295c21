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
        for (int clash = 0; clash < 10 && PlayerPrefs.GetInt("toturial", 0) == 0; clash++)
        {
            Assert.True(Play.Until(() => GameController.isPlayerUpCard && GameObject.FindGameObjectWithTag("arrowToturial") != null || PlayerPrefs.GetInt("toturial", 0) == 1));
            if (PlayerPrefs.GetInt("toturial", 0) == 1) break;
            Transform hint = Toturial.instance.tf_Toturial.transform;
            UICart card = Enumerable.Range(0, hint.childCount).Select(i => hint.GetChild(i).GetComponent<UICart>()).Last(c => c != null);
            System.Console.WriteLine($"turn {GameController.instance.turn}: tap {card.txt_NamePlayer.text} {card.scoreCard}");
            Play.Tap(card.txt_NamePlayer.text);
        }
        Assert.Equal(1, PlayerPrefs.GetInt("toturial", 0));
        Assert.Equal(6, GameController.instance.turn);
        Assert.Empty(Engine.errors);
    }
}
