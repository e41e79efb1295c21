using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void BeginnerButtonOpensTheBracketWithEightSlots()
    {
        Play.Start();
        Play.Tap("Button Beginer");
        Assert.Equal("Mode", Engine.scene);
        Assert.Equal(0, MenuController.mode);
        Assert.Equal(8, ModeController.instance.list_ButtonCoachs.Count);
    }
}
