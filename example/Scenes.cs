// Placeholders for the game's four Unity scenes and its art: each scene is built in code with just the objects that
// its scripts reference, wired as the Unity scene wires them. Sprites are blank; only their names matter.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The host calls Start once, then Find, Tap or Background for each input line. The builders below
/// run inside Engine.Load while it counts as building, so no Awake fires until the whole scene
/// exists with every reference assigned; then the new behaviours on active objects wake in creation
/// order.
/// </summary>
public static class Scenes
{
    /// <summary>Registers the scenes in build order, clears the world and opens "Menu".</summary>
    public static void Start()
    {
        // SceneAt takes the first scene with a given index, so each index must name one scene for
        // LoadSceneAsync to reach it.
        Engine.Register("Menu", 0, Menu);
        Engine.Register("Mode", 1, Mode);
        Engine.Register("Loadding", 2, () => new GameObject("Loadding").AddComponent<Loadding>());
        Engine.Register("GamePlay", 3, GamePlay);
        Engine.Reset();
        Engine.Load("Menu");
        // Load only runs Awake; this frame adds Start and one Update before the host first prints
        // the screen.
        Engine.Step();
    }

    /// <summary>The active object of that name, else the active card showing that player name.</summary>
    public static GameObject Find(string name)
    {
        GameObject[] active = Engine.objects.Where(o => o.activeInHierarchy).ToArray();
        // Only active objects count, searched in creation order; an object's own name wins over a
        // card's player name, and an object without UICart never matches.
        return active.FirstOrDefault(o => o.name == name) ?? active.FirstOrDefault(o => o.GetComponent<UICart>()?.txt_NamePlayer.text == name);
    }

    /// <summary>Pointer down, pointer up, then the click, which a button that is not interactable ignores; then one frame.</summary>
    public static void Tap(GameObject target)
    {
        PressButton card = target.GetComponent<PressButton>();
        PressButton2 button = target.GetComponent<PressButton2>();
        bool pass = target.name == "btn_Pass";
        // The press handlers run even on a button that is not interactable; only the click checks
        // it.
        card?.MoveDownButton();
        if (button != null && pass) button.MoveDownButtonPass();
        else button?.MoveDownButton();
        card?.MoveUpButton();
        if (button != null && pass) button.MoveUpButtonPass();
        else button?.MoveUpButton();
        Button click = target.GetComponent<Button>();
        if (click != null && click.interactable) click.onClick.Invoke();
        // This frame also takes any scene load the click requested, so the host prints the new
        // scene right after the tap.
        Engine.Step();
    }

    /// <summary>What a phone sends when the game goes to the background, or comes back from it.</summary>
    public static void Background(bool away)
    {
        Engine.Send(away ? "OnApplicationFocus" : "OnApplicationPause", !away);
        Engine.Send(away ? "OnApplicationPause" : "OnApplicationFocus", away);
    }

    static void Menu()
    {
        // Fill gives each unset component field an object named after the field, so an AudioSource
        // made this way is recorded under that field name when played.
        SoundManager sound = new GameObject("SoundManager").AddComponent<SoundManager>();
        Fill(sound, sound.transform);
        Transform canvas = Obj("Canvas", null).transform;
        MenuController menu = canvas.gameObject.AddComponent<MenuController>();
        // Fill leaves unsized arrays alone and cannot make ints, so this array of four zeros is
        // set here.
        menu.championMode = new int[4];
        GameObject ModeButton(string name)
        {
            Button b = null;
            // The lambda reads b only when clicked, after Btn has returned, so each mode button
            // passes its own object.
            b = Btn(name, canvas, () => menu.ButtonModeGame(b.gameObject));
            return b.gameObject;
        }
        ModeButton("Button Beginer");
        menu.listBtnMode = new[] { "Button Amautuer", "Button Star", "Button Champion" }.Select(ModeButton).ToArray();
        menu.listLock = menu.listBtnMode.Select(b => Img("Lock", b.transform).gameObject).ToArray();
        menu.img_Sound = Btn("Button Sound", canvas, menu.ButtonSound).GetComponent<Image>();
        Btn("Button Help", canvas, menu.ButtonHelp);
        menu.pn_Help = Img("pn_Help", canvas, false).gameObject;
        Btn("Button Close", menu.pn_Help.transform, menu.ExitButtonHelp);
        Fill(menu, canvas);
    }

    static void Mode()
    {
        // SpriteGame is created before the scene's other behaviours, so its Awake, which sets
        // instance, runs before theirs.
        Art();
        // An inactive root: nothing under it is active in the hierarchy, so its behaviours stay
        // asleep and Find and the host skip it, while Instantiate copies keep their own active
        // flag and show.
        Transform prefabs = Obj("Prefabs", null, false).transform;
        Transform canvas = Obj("Canvas", null).transform;
        ModeController mode = canvas.gameObject.AddComponent<ModeController>();
        mode.AI1 = Slot("AI1", prefabs);
        mode.AI2 = Slot("AI2", prefabs);
        mode.character = Img("character", prefabs).gameObject;
        Fill(mode, canvas);
        Btn("Button Play", canvas, mode.ButtonPlay);
        Btn("Button Back", canvas, mode.ButtonBack);
    }

    static GameObject Slot(string name, Transform parent)
    {
        UICoachs slot = Obj(name, parent).AddComponent<UICoachs>();
        slot.cup = Img("cup", slot.transform, false).gameObject;
        Fill(slot, slot.transform);
        return slot.gameObject;
    }

    static void GamePlay()
    {
        Art();
        Transform prefabs = Obj("Prefabs", null, false).transform;
        Transform canvas = Obj("Canvas", null).transform;
        GameController game = canvas.gameObject.AddComponent<GameController>();
        Toturial toturial = canvas.gameObject.AddComponent<Toturial>();

        // Clicking the card calls this UpCard's UpCards; Engine.Clone points a copy's listener at
        // the copy's own UpCard.
        Image card = Img("cards", prefabs);
        UICart ui = card.gameObject.AddComponent<UICart>();
        UpCard up = card.gameObject.AddComponent<UpCard>();
        card.gameObject.AddComponent<PressButton>();
        card.gameObject.AddComponent<Button>().onClick.AddListener(up.UpCards);
        // notUpCard starts active, so the host lists each new card as a card back until it is
        // hidden.
        ui.notUpCard = Img("notUpCard", card.transform).gameObject;
        ui.gob_Legend = Obj("gob_Legend", card.transform, false);
        // img_BoxLegend is filled under gob_Legend first; the next Fill then skips it as set and
        // puts the card's other fields under the card.
        Fill(ui, ui.gob_Legend.transform, "img_BoxLegend");
        Fill(ui, card.transform);
        game.cards = card.gameObject;
        game.confettiFX = Img("confettiFX", prefabs).gameObject;
        toturial.arr_Toturial = Img("arr_Toturial", prefabs).gameObject;
        // FindGameObjectWithTag needs an object active in the hierarchy, so only an active copy is
        // found, never this prefab.
        toturial.arr_Toturial.tag = "arrowToturial";

        Transform play = (game.gob_GamePlay = Obj("gob_GamePlay", canvas)).transform;
        Transform end = (game.gob_EndGame = Obj("gob_EndGame", canvas, false)).transform;
        // The name btn_Pass is what makes Tap use the Pass press handlers.
        game.btn_Pass = Btn("btn_Pass", play, game.ButtonPass).gameObject;
        game.btn_Next = Btn("btn_Next", end, game.ButtonNext).gameObject;
        game.btn_Replay = Btn("btn_Replay", end, game.ButtonReplay).gameObject;
        game.btn_Home = Btn("btn_Home", end, game.ButtonHome).gameObject;
        game.gob_Resuft = Img("gob_Resuft", play, false).gameObject;
        game.gob_Penati = Img("gob_Penati", play, false).gameObject;
        game.gob_Doubling = Img("gob_Doubling", play, false).gameObject;
        game.gob_PanelBlack = Img("gob_PanelBlack", canvas, false).gameObject;
        // These go under the inactive gob_EndGame; they must be filled before the unrestricted
        // Fill below would put them under gob_GamePlay.
        Fill(game, end, "endGamePlayer endGameAI txt_ScorePlayer txt_ScoreAI img_Resuft img_AI2 txt_NotEnoughCards");
        Fill(game, end, "arrTranformScoreEndGamePlayer arrTranformScoreEndGameAI", 11);
        Fill(game, play, "arr_Tf_CardPlayer", 9);
        Fill(game, play, "arr_Tf_Penalty", 6);
        Fill(game, play, "tf_Score", 2);
        Fill(game, play);
        // Disabled, so Walk leaves them out.
        game.txt_NotEnoughCards.enabled = game.img_SquadPlayer.enabled = game.img_SquadAI.enabled = game.img_CardsAI.enabled = false;
        toturial.pn_BlackToturial = Img("pn_BlackToturial", canvas, false).gameObject;
        toturial.tf_Toturial = Obj("tf_Toturial", canvas);
    }

    /// <summary>SpriteGame with the placeholder roster; see README.</summary>
    static void Art()
    {
        SpriteGame art = new GameObject("SpriteGame").AddComponent<SpriteGame>();
        // Coach names use n from 1000 to 1031, above the players' 0 to 236, so no coach shares a
        // player's name.
        art.coachs = Enumerable.Range(0, 32).Select(i => Blank("Coach " + Name(1000 + i))).ToArray();
        int n = 0;
        // Each public spr_ field is one country, 37 in all; c follows the order reflection returns
        // them in, and that order decides the scores.
        FieldInfo[] countries = typeof(SpriteGame).GetFields().Where(f => f.Name.StartsWith("spr_")).ToArray();
        for (int c = 0; c < countries.Length; c++)
        {
            string country = countries[c].Name.Substring(4);
            // 26 + 1 + 35 × 6 = 237 players, so n runs from 0 to 236.
            int count = country == "Italia" ? 26 : country == "Angola" ? 1 : 6;
            var players = Enumerable.Range(0, count).Select(p => Score(country, c, p) + "_" + Name(n++)).ToList();
            if (country == "Sweden") players.Add("92_Abrahimovec");
            if (country == "Portugal") players.Add("93_C.Ronalvo");
            if (country == "Argentina") players.Add("94_L.Messio");
            countries[c].SetValue(art, players.Prepend(country).Select(Blank).ToArray());
        }
    }

    /// <summary>Italia all 91, Angola one card below 85, the rest 70 to 90 but never 85.</summary>
    static int Score(string country, int c, int p)
    {
        if (country == "Italia") return 91;
        if (country == "Angola") return 80;
        // Example: c = 1, p = 2 gives 70 + (7 + 8) % 21 = 85, returned as 84.
        int score = 70 + (c * 7 + p * 4) % 21;
        return score == 85 ? 84 : score;
    }

    /// <summary>An invented name, different for each n below 1728.</summary>
    static string Name(int n)
    {
        string[] syllables = { "ba", "ri", "lo", "ve", "tu", "ma", "ne", "ko", "sa", "di", "fe", "go" };
        // 7 shares no factor with 1728 = 12³, so n * 7 % 1728 differs for each n below 1728, and
        // its three base-12 digits pick the syllables. Example: n = 1 gives 7, digits 0, 0, 7, so
        // Babako.
        n = n * 7 % 1728;
        string name = syllables[n / 144] + syllables[n / 12 % 12] + syllables[n % 12];
        return char.ToUpper(name[0]) + name.Substring(1);
    }

    static Sprite Blank(string name) => new Sprite { name = name };

    static GameObject Obj(string name, Transform parent, bool active = true)
    {
        var o = new GameObject(name);
        o.transform.SetParent(parent, false);
        o.SetActive(active);
        return o;
    }

    static Image Img(string name, Transform parent, bool active = true)
    {
        Image image = Obj(name, parent, active).AddComponent<Image>();
        image.sprite = Blank(name);
        return image;
    }

    static Button Btn(string name, Transform parent, UnityAction click)
    {
        GameObject o = Img(name, parent).gameObject;
        o.AddComponent<PressButton2>();
        Button button = o.AddComponent<Button>();
        button.onClick.AddListener(click);
        return button;
    }

    /// <summary>
    /// Gives each unassigned reference field of c (or only the fields named) a new object named after the field, under
    /// parent; an array field gets size of them.
    /// </summary>
    static void Fill(Component c, Transform parent, string only = null, int size = 0)
    {
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            // Skips fields already set and, when only is given, those not in its space-separated
            // list; a value-type field is never null, so it is never filled.
            if (f.GetValue(c) != null || only != null && !only.Split(' ').Contains(f.Name)) continue;
            Type type = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
            // Elements are named after the field plus their index, as tf_Score0 and tf_Score1;
            // with size 0 the array stays unset.
            if (f.FieldType.IsArray && size > 0)
            {
                Array items = Array.CreateInstance(type, size);
                for (int i = 0; i < size; i++) items.SetValue(Make(f.Name + i, type, parent), i);
                f.SetValue(c, items);
            }
            else if (!f.FieldType.IsArray) f.SetValue(c, Make(f.Name, type, parent));
        }
    }

    static object Make(string name, Type type, Transform parent)
    {
        if (type == typeof(Sprite)) return Blank(name);
        if (type == typeof(GameObject)) return Obj(name, parent);
        if (type == typeof(Transform)) return Obj(name, parent).transform;
        if (type == typeof(Image)) return Img(name, parent);
        // A type that is not a component gets null, leaving the field unset.
        return typeof(Component).IsAssignableFrom(type) ? Obj(name, parent).AddComponent(type) : null;
    }
}
