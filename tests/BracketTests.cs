/*
 * Drives the bracket screen from the menu. It checks how saved per-mode progress picks the current
 * slot, wraps to zero after the last match and sets the scroll of the slot strip. It also checks
 * the opponent draw, round labels, beaten markers and the three-second loading delay.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BracketTests
{
    /// <summary>Back to the menu, which reads the saved progress again, and into the bracket of that mode.</summary>
    static void Visit(string button)
    {
        // Starting from the menu, the beginner bracket is entered first so that Back has a screen
        // to leave.
        if (Engine.scene == "Menu") Play.Tap("Button Beginer");
        Play.Tap("Button Back");
        Play.Tap(button);
    }

    [Theory]
    [InlineData("Button Amautuer", "MatchAmautuer", 12)]
    [InlineData("Button Star", "MatchStar", 16)]
    [InlineData("Button Champion", "MatchChampion", 32)]
    public void EachModeWrapsAndHoldsItsScrollAtItsOwnCount(string button, string key, int count)
    {
        Play.Start();
        // Setting all three championship flags unlocks the later modes so their buttons respond.
        for (int i = 0; i < 3; i++) PlayerPrefs.SetInt("championMode" + i, 1);
        PlayerPrefs.SetInt(key, 8);
        Visit(button);
        Assert.Equal(8, PlayerPrefs.GetInt(key));
        // The marker object sits under the slot of the current match, here slot 8.
        Assert.Same(ModeController.instance.list_ButtonCoachs[8].transform, Scenes.Find("character(Clone)").transform.parent);

        PlayerPrefs.SetInt(key, count - 2);
        Visit(button);
        // Near the end the strip scrolls with progress: Star at 14 of 16 puts content at x = -14 *
        // 4.25 = -59.5.
        Assert.Equal(-(count - 2) * 4.25f, ModeController.instance.content.transform.position.x);

        PlayerPrefs.SetInt(key, count);
        Visit(button);
        // Saved progress equal to the slot count reads back as 0, so a finished bracket starts
        // over.
        Assert.Equal(0, PlayerPrefs.GetInt(key));
    }

    [Fact]
    public void DrawIsSavedAndComesBackWithRoundsBeatenSlotsAndTheCurrentOpponent()
    {
        Play.Start();
        Play.Tap("Button Beginer");
        ModeController mode = ModeController.instance;
        int[] draw = mode.listValueCoachBeginer.ToArray();
        // Eight distinct opponents drawn from indices 0 to 31.
        Assert.Equal(8, draw.Distinct().Count(i => i >= 0 && i < 32));
        UICoachs[] slots = mode.list_ButtonCoachs.Select(s => s.GetComponent<UICoachs>()).ToArray();
        Assert.Equal(new[] { "ROUND OF 1", "ROUND OF 2", "ROUND OF 3", "ROUND OF 4", "ROUND OF 5", "ROUND OF 6", "SEMI FINAL", "FINAL" },
            slots.Select(s => s.txt_Round.text));
        // Only the last slot, the final, shows the cup.
        Assert.Equal(new[] { 7 }, Enumerable.Range(0, 8).Where(i => slots[i].cup.activeInHierarchy));

        Play.Tap("Button Back");
        Assert.Equal("Menu", Engine.scene);
        PlayerPrefs.SetInt("MatchBeginer", 2);
        Play.Tap("Button Beginer");
        mode = ModeController.instance;
        slots = mode.list_ButtonCoachs.Select(s => s.GetComponent<UICoachs>()).ToArray();
        Assert.Equal(draw, mode.listValueCoachBeginer);
        // At progress 2 the first two slots show the beaten sprite; slot 2, the next opponent,
        // does not.
        Assert.Equal(new[] { true, true, false }, slots.Take(3).Select(s => s.img_Target.sprite == mode.targetComplete));
        Assert.Same(SpriteGame.instance.coachs[draw[4]], slots[4].img_Coach.sprite);
        Assert.Same(slots[2].transform, Scenes.Find("character(Clone)").transform.parent);
        Assert.Equal(SpriteGame.instance.coachs[draw[2]].name, mode.txt_NameCoach.text);
        Play.Tap("Button Play");
        Assert.Equal("Loadding", Engine.scene);
    }

    [Fact]
    public void LoadingOpensTheMatchAfterThreeSecondsEvenWhenTheGameWasPaused()
    {
        Play.Start();
        Play.Tap("Button Beginer");
        // A zero time scale must not stall loading: the switch lands between 2.9 and 3.1 seconds
        // of waiting.
        Time.timeScale = 0;
        Play.Tap("Button Play");
        Play.Wait(2.9f);
        Assert.Equal("Loadding", Engine.scene);
        Play.Wait(0.2f);
        Assert.Equal("GamePlay", Engine.scene);
        Assert.Same(SpriteGame.instance.coachs[ModeController.instance.listValueCoachBeginer[0]], GameController.instance.img_AI.sprite);
    }
}
