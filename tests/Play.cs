using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the game as the example does: scenes from Scenes, taps by name, game time let pass.</summary>
static class Play
{
    public static void Start(int seed = 1)
    {
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(seed);
        Scenes.Start();
        Engine.sounds.Clear();
    }

    public static void Tap(string name)
    {
        GameObject target = Scenes.Find(name);
        Assert.True(target != null, "nothing called " + name);
        Scenes.Tap(target);
    }

    public static void Wait(float seconds) => Engine.Run(seconds);

    /// <summary>Lets time pass until the condition holds; false if it does not within the limit.</summary>
    public static bool Until(Func<bool> condition, float seconds = 60)
    {
        for (float t = 0; t < seconds; t += Engine.step)
        {
            if (condition()) return true;
            Engine.Step();
        }
        return condition();
    }

    /// <summary>From the menu through the bracket and the loading screen into the match.</summary>
    public static void ToMatch(string modeButton = "Button Beginer")
    {
        Tap(modeButton);
        Tap("Button Play");
        Wait(3.1f);
    }

    public static GameController Game => GameController.instance;

    /// <summary>Past the tutorial into a match, dealt, with the lead given to the player (0) or the AI (1).</summary>
    public static void ToDealt(string modeButton = "Button Beginer", int lead = 0)
    {
        PlayerPrefs.SetInt("toturial", 1);
        ToMatch(modeButton);
        Assert.True(Until(() => GameController.isPlayerUpCard || GameController.isAIUpCard));
        GameController.playUpBefore = lead;
        GameController.isPlayerUpCard = lead == 0;
        GameController.isAIUpCard = lead == 1;
    }

    /// <summary>Makes a card read as a card of that country and score.</summary>
    public static UICart Set(GameObject card, string country, int score)
    {
        UICart ui = card.GetComponent<UICart>();
        ui.txt_Country.text = country;
        ui.scoreCard = score;
        return ui;
    }

    public static void TapCard(GameObject card) => Tap(card.GetComponent<UICart>().txt_NamePlayer.text);

    /// <summary>Plays the player's side, its first playable card whenever it may play, until full time is shown.</summary>
    public static void ToFullTime()
    {
        Assert.True(Until(() =>
        {
            GameObject card = Game.listCardPlayer.FirstOrDefault(c => c.GetComponent<UICart>().isUpCard);
            if (GameController.isPlayerUpCard && card != null) TapCard(card);
            return Game.btn_Home.activeInHierarchy;
        }, 900));
    }

    /// <summary>Gives each side eleven won cards of one score, then lets full time come.</summary>
    public static void EndWith(int playerScore, int aiScore)
    {
        Won(Game.listScorePlayer, 11, playerScore);
        Won(Game.listScoreAI, 11, aiScore);
        Game.turn = 19;
        Assert.True(Until(() => Game.btn_Home.activeInHierarchy));
    }

    /// <summary>Moves count cards from the deck to a side's won cards, each set to that score.</summary>
    public static void Won(List<GameObject> pile, int count, int score)
    {
        for (int i = 0; i < count; i++)
        {
            Game.listCard[0].GetComponent<UICart>().scoreCard = score;
            pile.Add(Game.listCard[0]);
            Game.listCard.RemoveAt(0);
        }
    }

    /// <summary>Every card reads as a 70 of one country per place: deck, player's hand, AI's hand.</summary>
    public static void Neutral()
    {
        foreach (GameObject card in Game.listCard) Set(card, "Deck", 70);
        foreach (GameObject card in Game.listCardPlayer) Set(card, "Togo", 70);
        foreach (GameObject card in Game.listCardAI) Set(card, "Mali", 70);
    }

    /// <summary>Lets the exchange run until it is settled, goes to penalties or offers the player a double.</summary>
    public static string Outcome()
    {
        Assert.True(Until(() => Game.gob_Penati.activeSelf || GameController.isHideButtonPass ||
            Game.listUpCards.Count == 0 && Game.listScorePlayer.Count + Game.listScoreAI.Count > 0));
        if (Game.gob_Penati.activeSelf) return "penalty";
        if (GameController.isHideButtonPass) return "double";
        return Game.listScorePlayer.Count > 0 ? "player" : "ai";
    }

    /// <summary>Taps the first card of the hand that may be played.</summary>
    public static void TapPlayable() => TapCard(Game.listCardPlayer.First(c => c.GetComponent<UICart>().isUpCard));
}
