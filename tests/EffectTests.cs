/*
 * Checks visual and sound effects: confetti bursts timed in game seconds, the grow-and-fade press
 * feedback on cards and buttons and when it is allowed, and a single sound manager that persists
 * across scenes and stays silent when sound is off.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EffectTests
{
    static int Confetti() => Engine.objects.Count(o => o.name == "confettiFX(Clone)");

    [Fact]
    public void ConfettiBurstsThreeAtOnceThenThreeEveryTwoSeconds()
    {
        Play.Start();
        Play.ToDealt();
        Play.Game.CreatConfettiFX();
        // Three confetti objects appear at once and three more after just over two seconds, with
        // none removed in that span.
        Assert.Equal(3, Confetti());
        Play.Wait(2.1f);
        Assert.Equal(6, Confetti());
    }

    [Fact]
    public void CardPressGrowsAndFadesOnlyAPlayableCardInThePlayersTurn()
    {
        Play.Start();
        Play.ToDealt();
        GameObject card = Play.Game.listCardPlayer[0];
        PressButton press = card.GetComponent<PressButton>();
        Image face = card.GetComponentInChildren<Image>();
        float scale = card.transform.localScale.x;
        press.MoveDownButton();
        // Pressing adds 0.1 to the scale and halves the face alpha; releasing restores both,
        // compared to four decimals.
        Assert.Equal(scale + 0.1f, card.transform.localScale.x, 4);
        Assert.Equal(0.5f, face.alpha);
        press.MoveUpButton();
        Assert.Equal(scale, card.transform.localScale.x, 4);
        Assert.Equal(1f, face.alpha);
        // Out of the player's turn, a press leaves the scale unchanged.
        GameController.isPlayerUpCard = false;
        press.MoveDownButton();
        Assert.Equal(scale, card.transform.localScale.x, 4);
    }

    [Fact]
    public void ButtonPressGrowsFadesAndClicksAndPassReactsOnlyWhileDoubling()
    {
        Play.Start();
        GameObject help = Scenes.Find("Button Help");
        PressButton2 press = help.GetComponent<PressButton2>();
        press.MoveDownButton();
        Assert.Equal(1.1f, help.transform.localScale.x, 4);
        Assert.Equal(0.5f, help.GetComponent<Image>().alpha);
        press.MoveUpButton();
        Assert.Equal(1f, help.transform.localScale.x, 4);
        // After one press and release, the click is the only sound heard.
        Assert.Equal(new[] { "buttonClick" }, Engine.sounds);

        Play.ToDealt();
        GameObject pass = Play.Game.btn_Pass;
        // Pass reacts to a press only while the player is doubling.
        pass.GetComponent<PressButton2>().MoveDownButtonPass();
        Assert.Equal(1f, pass.transform.localScale.x, 4);
        GameController.doubleCardPlayer = true;
        pass.GetComponent<PressButton2>().MoveDownButtonPass();
        Assert.Equal(1.1f, pass.transform.localScale.x, 4);
        pass.GetComponent<PressButton2>().MoveUpButtonPass();
        Assert.Equal(1f, pass.transform.localScale.x, 4);
    }

    [Fact]
    public void OneSoundManagerIsKeptAcrossScenesAndIsSilentWhenSoundIsOff()
    {
        Play.Start();
        SoundManager sound = SoundManager.Instance;
        Play.Tap("Button Beginer");
        Play.Tap("Button Back");
        Assert.Same(sound, SoundManager.Instance);
        // Going back to the menu must not add a second manager.
        Assert.Single(Engine.objects, o => o.GetComponent<SoundManager>() != null);
        PlayerPrefs.SetInt("Sound", 0);
        Engine.sounds.Clear();
        Play.Tap("Button Beginer");
        Play.Tap("Button Play");
        // With sound set to 0, entering the bracket, loading and four seconds of play produce no
        // sound at all.
        Play.Wait(4);
        Assert.Empty(Engine.sounds);
    }
}
