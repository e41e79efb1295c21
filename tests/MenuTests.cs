/*
 * Checks the menu: the beginner bracket opening with eight slots, saved progress unlocking only
 * the next mode, the help panel, and the sound toggle with its icon and click.
 */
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

    [Fact]
    public void SavedProgressOpensTheNextModeOnlyAndALockedButtonDoesNothing()
    {
        Play.Start();
        PlayerPrefs.SetInt("championMode0", 1);
        Scenes.Start();
        MenuController menu = MenuController.instance;
        // With only championMode0 set, the first of the three locked modes opens; the other two
        // stay disabled and show their locks.
        Assert.Equal(new[] { true, false, false }, menu.listBtnMode.Select(b => b.GetComponent<Button>().interactable));
        Assert.Equal(new[] { false, true, true }, menu.listLock.Select(l => l.activeSelf));
        // Tapping a locked mode leaves the menu in place.
        Play.Tap("Button Star");
        Assert.Equal("Menu", Engine.scene);
        Play.Tap("Button Amautuer");
        Assert.Equal("Mode", Engine.scene);
        Assert.Equal(1, MenuController.mode);
        // The second mode has twelve slots.
        Assert.Equal(12, ModeController.instance.list_ButtonCoachs.Count);
    }

    [Fact]
    public void HelpOpensAndCloses()
    {
        Play.Start();
        Play.Tap("Button Help");
        Assert.True(MenuController.instance.pn_Help.activeSelf);
        Play.Tap("Button Close");
        Assert.False(MenuController.instance.pn_Help.activeSelf);
    }

    [Fact]
    public void SoundTogglesTheSettingAndTheIconAndTheClickIsHeardOnlyWhileSoundWasOn()
    {
        Play.Start();
        MenuController menu = MenuController.instance;
        Assert.Same(menu.soundON, menu.img_Sound.sprite);
        Play.Tap("Button Sound");
        Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
        Assert.Same(menu.soundOFF, menu.img_Sound.sprite);
        // Turning sound off still plays the click, since sound was on when tapped; turning it back
        // on plays none.
        Assert.Contains("buttonClick", Engine.sounds);
        Engine.sounds.Clear();
        Play.Tap("Button Sound");
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
        Assert.Same(menu.soundON, menu.img_Sound.sprite);
        Assert.Empty(Engine.sounds);
    }
}
