/*
 * Checks that sending the game to the background mid-match saves a quit flag and that coming back
 * clears it. It then checks that entering the beginner bracket after a quit resets that mode's
 * progress and draws new opponents.
 */
using UnityEngine;
using Xunit;

public class BackgroundTests
{
    [Fact]
    public void LeavingMidMatchSetsTheQuitFlagComingBackClearsItAndTheBracketWipesAQuitRun()
    {
        Play.Start();
        Play.ToDealt();
        Scenes.Background(true);
        Assert.Equal(1, PlayerPrefs.GetInt("QuitMatchBeginer"));
        Scenes.Background(false);
        Assert.Equal(0, PlayerPrefs.GetInt("QuitMatchBeginer"));

        // Progress 3 and the saved first opponent let the later asserts show that the bracket
        // restarts at match 0 with a new draw, saved and loaded alike.
        PlayerPrefs.SetInt("MatchBeginer", 3);
        int first = PlayerPrefs.GetInt("listCoachBeginer0");
        Scenes.Background(true);
        Scenes.Start();
        Play.Tap("Button Beginer");
        Assert.Equal(0, PlayerPrefs.GetInt("MatchBeginer"));
        Assert.Equal(0, PlayerPrefs.GetInt("QuitMatchBeginer"));
        Assert.NotEqual(first, PlayerPrefs.GetInt("listCoachBeginer0"));
        Assert.Equal(PlayerPrefs.GetInt("listCoachBeginer0"), ModeController.instance.listValueCoachBeginer[0]);
    }
}
