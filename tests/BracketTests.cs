using System.Linq;
using UnityEngine;
using Xunit;

public class BracketTests
{
    /// <summary>Back to the menu, which reads the saved progress again, and into the bracket of that mode.</summary>
    static void Visit(string button)
    {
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
        for (int i = 0; i < 3; i++) PlayerPrefs.SetInt("championMode" + i, 1);
        PlayerPrefs.SetInt(key, 8);
        Visit(button);
        Assert.Equal(8, PlayerPrefs.GetInt(key));
        Assert.Same(ModeController.instance.list_ButtonCoachs[8].transform, Scenes.Find("character(Clone)").transform.parent);

        PlayerPrefs.SetInt(key, count - 2);
        Visit(button);
        Assert.Equal(-(count - 2) * 4.25f, ModeController.instance.content.transform.position.x);

        PlayerPrefs.SetInt(key, count);
        Visit(button);
        Assert.Equal(0, PlayerPrefs.GetInt(key));
    }
}
