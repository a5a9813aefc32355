/*
 * Builds the two scenes in code. Register gives BuildTitle and BuildGame to the host by build
 * index, and the host runs one each time that scene loads. Each builder creates its objects, fills
 * the scripts' public fields, and keeps in static fields the objects that Commands clicks on.
 * Dialog is set by both builders, so it follows the loaded scene; Menu and the game-scene fields
 * keep their last values after the other scene loads. BuildGame fills the action and event tables
 * through BuildPools, whose Action and Event helpers turn each entry into a prefab.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Object = UnityEngine.Object;

/// <summary>
/// Builds scene 0 (the title) and scene 1 (the game) as their scene files would, with the game's
/// content in its plainest form. Art and sounds are blank placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>The mixer is an asset, shared by both scenes.</summary>
    public static readonly AudioMixer Mixer = new AudioMixer { name = "Mixer" };

    // The loaded scene's objects that the commands click on.
    public static MainMenu Menu;
    /// <summary>
    /// Rebuilt on every load. On the title it sits under the canvas; in the game it sits inside the
    /// pause menu.
    /// </summary>
    public static GameObject Dialog;
    public static CameraScreenshot Camera;
    public static SpawnObjects Spawner;
    public static PoolTable ActionTable, EventTable;

    public static void Register()
    {
        // Index 1 is also the scene that FadeLoader loads after the fade.
        Host.RegisterScene(0, BuildTitle);
        Host.RegisterScene(1, BuildGame);
    }

    private static void BuildTitle()
    {
        var canvas = new GameObject("Canvas", typeof(RectTransform));
        Menu = Make("Main Menu", canvas, typeof(AudioSource), typeof(MainMenu)).GetComponent<MainMenu>();
        Menu.gameLogo = Make("Logo", canvas, typeof(Animator));
        Menu.logoAnimator = Menu.gameLogo.GetComponent<Animator>();
        Menu.logoAnimator.enabled = false;
        Menu.menuSection = Make("Menu", canvas);
        // Both start hidden. Commands reads the title as at rest while Fade is inactive, and the
        // host starts only active behaviours, so FadeLoader waits until Fade is shown.
        Menu.creditsSection = Hidden(Make("Credits", canvas));
        Menu.fadeObject = Hidden(Make("Fade", canvas, typeof(FadeLoader)));
        Dialog = Hidden(Make("Options Dialog", canvas));
        // Each scene builds its own audio object, with its mute buttons inside that scene's
        // dialog.
        BuildAudio(Dialog);
    }

    private static void BuildGame()
    {
        var planet = new GameObject("Planet");
        foreach (var part in new[] { "Base", "Land", "Clouds" }) Make(part, planet, typeof(SpriteRenderer));
        var events = Make("Events", planet);
        foreach (var prop in new[] { "Event 1", "Event 2", "Event 3" }) Make(prop, events, typeof(SpriteRenderer));
        var cosmetics = Make("Cosmetics", planet);
        foreach (var prop in new[] { "Hat", "Hat Accessory", "Wings", "Accessory", "Second Accessory", "Mouth" })
            Make(prop, cosmetics, typeof(SpriteRenderer));
        var moons = new GameObject("Moons");
        // Each moon is a hidden "Moon n" object under Moons with a sprite child; moonParent points
        // at their common parent.
        for (int i = 1; i <= 3; i++) Make("Sprite", Hidden(Make("Moon " + i, moons)), typeof(SpriteRenderer));
        var planetScript = planet.AddComponent<Planet>();
        planetScript.landSprites = Blanks("Land", 3);
        planetScript.cloudSprites = Blanks("Clouds", 3);
        planetScript.moonParent = moons;

        var canvas = new GameObject("Main Canvas", typeof(RectTransform), typeof(Animator), typeof(CanvasGroup));
        var canvasManager = canvas.AddComponent<CanvasManager>();
        canvasManager.mainCanvas = canvas;
        // Starts empty. Waiting and Screen read its Count and the text display.
        canvasManager.messageStack = new List<string>();
        canvasManager.carretSound = new AudioClip { name = "Caret" };
        canvasManager.choosingMessages = new List<string>
            { "The people await your word.", "What shall the planet do?", "The stars watch, waiting." };
        canvasManager.textDisplay = Hidden(Make("Text Display", canvas));
        // Screen reads the message from the first Text found under the display, which is this
        // child.
        Make("Story Text", canvasManager.textDisplay, typeof(Text), typeof(AudioSource), typeof(NicerOutline));
        Make("Planet Image", canvasManager.textDisplay, typeof(Image));
        Hidden(Make("Next Indicator", canvasManager.textDisplay));
        canvasManager.roundDisplay = Label("Age", canvas);
        canvasManager.wealthDisplay = Label("Wealth", canvas);
        canvasManager.happinessDisplay = Label("Happiness", canvas);
        canvasManager.displayStatName = Label("Stat Name", canvas);
        canvasManager.logMenu = Hidden(Make("Log", canvas));
        canvasManager.logText = Label("Log Text", canvasManager.logMenu);
        // Hidden at start. Its activeSelf is what Commands takes as paused.
        canvasManager.pauseMenu = Hidden(Make("Pause Menu", canvas, typeof(AudioSource), typeof(PauseMenu)));
        Dialog = Hidden(Make("Options Dialog", canvasManager.pauseMenu));
        BuildAudio(Dialog);
        // A root object rather than a child of the main canvas, so its CanvasGroup can be handed
        // to the camera separately.
        canvasManager.endingCanvas = Hidden(new GameObject("Ending Canvas", typeof(RectTransform), typeof(CanvasGroup), typeof(EndingManager)));
        canvasManager.endingCanvas.GetComponent<EndingManager>().endingDisplay = Label("Ending Text", canvasManager.endingCanvas);

        Camera = new GameObject("Main Camera").AddComponent<CameraScreenshot>();
        Camera.normalCanvas = canvas.GetComponent<CanvasGroup>();
        Camera.endingCanvas = canvasManager.endingCanvas.GetComponent<CanvasGroup>();
        Camera.cursorCanvas = new GameObject("Cursor Canvas").AddComponent<CanvasGroup>();
        Camera.pauseButton = Make("Pause Button", canvas, typeof(CanvasGroup)).GetComponent<CanvasGroup>();
        Camera.oneHundredYears = Make("One Hundred Years", canvas, typeof(Image)).GetComponent<Image>();
        Camera.cameraClip = new AudioClip { name = "Camera" };
        Camera.waterMark = Hidden(Make("Watermark", canvas));
        Camera.flashAnimation = Hidden(Make("Flash", canvas, typeof(Animator)));
        Camera.warningText = Label("Warning", canvas);

        var actionManager = new GameObject("Action Manager").AddComponent<ActionManager>();
        actionManager.chosenUniqueActions = new List<GameObject>();
        actionManager.chosenUniqueEvents = new List<GameObject>();
        actionManager.choiceParent = Make("Choices", canvas, typeof(RectTransform), typeof(Animator));
        actionManager.choicePrefab = new GameObject("Choice", typeof(RectTransform), typeof(ChoiceButton));
        actionManager.choicePrefab.GetComponent<ChoiceButton>().choiceSound = new AudioClip { name = "Choice" };
        // Added before the prefab is copied, so each copied button gets its own Description text,
        // which Screen lists.
        Label("Description", actionManager.choicePrefab);
        // Taking the prefab out of the scene means the template itself gets no Awake, Start or
        // Update; only the copies below take part.
        Prefab(actionManager.choicePrefab);
        // Three copies are parented under Choices. Commands reads choiceButtons.Count rather than
        // assuming three.
        actionManager.choiceButtons = Enumerable.Range(0, 3)
            .Select(_ => Object.Instantiate(actionManager.choicePrefab, actionManager.choiceParent.transform)).ToList();
        BuildPools(actionManager);

        var gameManager = new GameObject("Game Manager").AddComponent<GameManager>();
        gameManager.canvasManager = canvasManager;
        gameManager.actionManager = actionManager;
        gameManager.planetObject = planet;
        gameManager.wealth = 5;
        gameManager.happiness = 5;

        Spawner = new GameObject("Spawner").AddComponent<SpawnObjects>();
        // Indices 0 to 5 give six Meteorite props, 6 gives a Ship and 7 a Satellite: eight in all.
        Spawner.spawnableObjects = Enumerable.Range(0, 8).Select(i => Prop(i < 6 ? "Meteorite" : i == 6 ? "Ship" : "Satellite")).ToArray();
        Spawner.meteoriteSprites = Blanks("Meteorite", 3);
        Spawner.intervalOfTime = new Vector2(2, 6);
    }

    /// <summary>
    /// The two pools: every event and action class, unlocks, unique entries, cosmetic and sound
    /// cues, a moon, the planet's new face, one more choice and an ending.
    /// </summary>
    private static void BuildPools(ActionManager actionManager)
    {
        // The arguments are description, type, wealth change, happiness change, then any number of
        // texts.
        var farm = Action<PlanetActionBase>("Farm the plains", ActionType.Repeatable, 2, 0, "Fields of grain cover the land.");
        var feast = Action<PlanetActionBase>("Hold a great feast", ActionType.Repeatable, -1, 2, "The feast lasts a whole decade.");
        var rest = Action<PlanetActionBase>("Let the people rest", ActionType.Repeatable, 0, 1, "Everyone sleeps in.");
        var trade = Action<PlanetActionBase>("Trade with the nomads", ActionType.Repeatable, 3, -1, "Caravans cross the deserts.");
        var roads = Action<PlanetActionBase>("Pave roads", ActionType.Repeatable, 1, 1, "Roads link every town.");
        var wheel = Action<PlanetActionBase>("Invent the wheel", ActionType.Unique, 1, 0, "Everything starts rolling.");
        // Roads is in no table, so it only enters the pool through this unlock, with chance 8.
        wheel.unlocksActions = new[] { Entry(roads, 8) };
        var statues = Action<WealthAction>("Raise golden statues", ActionType.Repeatable, -4, 2, "Golden faces smile at the sky.");
        statues.necessaryWealth = 10;
        statues.visualCue = Blank("Golden Grin");
        statues.visualType = CosmeticType.Mouth;
        var revolt = Action<HappinessAction>("Start a revolution", ActionType.Repeatable, -2, 3, "The old kings fall.");
        revolt.needLessThan = true;
        revolt.necessaryHappiness = 2;
        var bank = Action<WealthRoundAction>("Found a bank", ActionType.Repeatable, 4, -1, "Coins are counted day and night.");
        bank.necessaryWealth = 8;
        bank.necessaryRound = 3;
        var poems = Action<HappinessRoundAction>("Write epic poems", ActionType.Repeatable, 0, 2, "Every child learns a verse.");
        poems.necessaryHappiness = 6;
        poems.necessaryRound = 2;
        var dam = Action<RoundUnlockingAction>("Build a great dam", ActionType.Unique, -2, 0, "The rivers are tamed.");
        dam.necessaryRound = 2;
        var forest = Action<PlanetActionBase>("Plant a world forest", ActionType.Unique, 0, 2, "The planet wears a leafy crown.");
        forest.visualCue = Blank("Forest Hat");
        forest.visualType = CosmeticType.Hat;
        forest.randomVisualHue = true;
        forest.soundCue = new AudioClip { name = "Leaves" };
        var goldenAge = Action<MultipleRequirmentAction>("Declare a golden age", ActionType.Unique, 3, 3, "Dams and forests: the age of plenty.");
        // These are the same GameObjects that the dam and forest table entries hold, so they are
        // one object by reference.
        goldenAge.requiredAction1 = dam.gameObject;
        goldenAge.requiredAction2 = forest.gameObject;
        var face = Action<AnimeAction>("Give the planet a face", ActionType.Unique, 0, 1, "The planet looks back at you.");
        face.bishonenSprite = Blank("Planet Face");
        var moon = Action<DoMoonAction>("Build a moon", ActionType.Unique, -3, 1, "A small moon now circles the planet.");
        moon.moonNumber = 1;
        var council = Action<OneMoreChoiceAction>("Form a council of four", ActionType.Unique, 0, 0, "The council asks for one more voice.");
        council.necessaryRound = 2;
        var leave = Action<RoundUnlockingAction>("Leave the planet", ActionType.Ending, 0, 0, "The engines roar.");
        leave.necessaryRound = 3;
        leave.gameObject.AddComponent<EndingScript>().endingText = "The people board their ships and leave the planet behind.";
        // Sixteen entries. Roads and the telescope are left out and come only through unlocks.
        ActionTable = Table(Entry(farm, 10), Entry(feast, 10), Entry(rest, 10), Entry(trade, 10), Entry(wheel, 4),
            Entry(statues, 4), Entry(revolt, 4), Entry(bank, 4), Entry(poems, 4), Entry(dam, 4), Entry(forest, 4),
            Entry(goldenAge, 4), Entry(face, 3), Entry(moon, 3), Entry(council, 3), Entry(leave, 3));

        var calm = Event<PlanetEventBase>("A quiet century passes.", 1, 0, "Nothing much happens.");
        var festival = Event<HappinessEvent>("The people hold a festival of lights.", 0, 1, "The sky glows for a year.");
        festival.necessaryHappiness = 6;
        festival.visualCue = Blank("Lanterns");
        festival.visualType = CosmeticType.Event2;
        festival.randomVisualHue = true;
        festival.soundCue = new AudioClip { name = "Fireworks" };
        var comet = Event<RoundUnlockingEvent>("A comet strikes the far side.", -1, -1, "A crater remains.");
        comet.necessaryRound = 2;
        comet.isUnique = true;
        comet.visualCue = Blank("Crater");
        comet.visualType = CosmeticType.Event1;
        var visitors = Event<PlanetEventBase>("Visitors arrive from the stars.", 2, 0, "They trade strange gifts.");
        // Built here only so that the stars event can unlock it. The same holds for visitors,
        // which is missing from EventTable.
        var telescope = Action<PlanetActionBase>("Build a telescope", ActionType.Repeatable, 0, 1, "Night after night, the sky is watched.");
        var stars = Event<EventUnlockingEvent>("Scholars map the stars.", 0, 1, "They dream of other worlds.");
        stars.unlocksActions = new[] { Entry(telescope, 6) };
        stars.unlocksEvents = new[] { Entry(visitors, 4) };
        var gloom = Event<NothingEvent>("A grey century.", 0, 0, "It passes without a song.");
        gloom.conditionalOutcome = new[] { "Bards cheer up the gloomy people." };
        gloom.lessHappinessConditional = 3;
        gloom.happinessRestored = 2;
        var flood = Event<OneConditionalEvent>("The oceans rise.", -2, 0, "Coastal towns are flooded.");
        // Points at the same GameObject as the dam's table entry.
        flood.conditionalAction = dam.gameObject;
        flood.conditionalOutcome = new[] { "The great dam holds back the water." };
        flood.conditionalWealth = 1;
        flood.conditionalSoundCue = new AudioClip { name = "Splash" };
        EventTable = Table(Entry(calm, 10), Entry(festival, 4), Entry(comet, 3), Entry(stars, 3), Entry(gloom, 4), Entry(flood, 4));

        actionManager.rollableActions = ActionTable;
        actionManager.possibleEvents = EventTable;
    }

    private static T Action<T>(string description, ActionType type, int wealth, int happiness, params string[] texts) where T : PlanetActionBase
    {
        // The object is made a prefab before the component is added, so the entry never joins the
        // scene's frame loop.
        var action = Prefab(new GameObject(description)).AddComponent<T>();
        action.actionDescription = description;
        action.actionType = type;
        action.wealthChange = wealth;
        action.happinessChange = happiness;
        action.textOnChoice = texts;
        // The unlock arrays start empty rather than null; the wheel and the stars overwrite
        // theirs.
        action.unlocksActions = new PoolVariable[0];
        action.unlocksEvents = new PoolVariable[0];
        return action;
    }

    private static T Event<T>(string description, int wealth, int happiness, params string[] outcome) where T : PlanetEventBase
    {
        var planetEvent = Prefab(new GameObject(description)).AddComponent<T>();
        planetEvent.eventDescription = description;
        planetEvent.wealthChange = wealth;
        planetEvent.happinessChange = happiness;
        planetEvent.defaultOutcome = outcome;
        return planetEvent;
    }

    /// <summary>
    /// The entry's name is the object's name, which is the description given to Action or Event.
    /// </summary>
    private static PoolVariable Entry(Component entry, int chance) =>
        new PoolVariable { name = entry.gameObject.name, variable = entry.gameObject, chance = chance };

    private static PoolTable Table(params PoolVariable[] entries) =>
        new PoolTable { poolVariables = entries.ToList() };

    /// <summary>
    /// Builds a root "Audio Manager" with an "Effects" child holding a second AudioSource. Its two
    /// mute buttons go under buttonParent, each with four blank sprites.
    /// </summary>
    private static void BuildAudio(GameObject buttonParent)
    {
        var audio = new GameObject("Audio Manager", typeof(AudioSource));
        Make("Effects", audio, typeof(AudioSource));
        var manager = audio.AddComponent<AudioManager>();
        manager.audioMixer = Mixer;
        manager.musicMute = MuteButton("Music", buttonParent);
        manager.musicSprites = Blanks("Music", 4);
        manager.soundMute = MuteButton("Sound", buttonParent);
        manager.soundSprites = Blanks("Sound", 4);
        manager.buttonSound = new AudioClip { name = "Button" };
        manager.closeSound = new AudioClip { name = "Close" };
    }

    private static Button MuteButton(string name, GameObject parent)
    {
        var button = Make(name + " Mute", parent, typeof(Image), typeof(Button)).GetComponent<Button>();
        // The button's image is pointed at the Image on its own object.
        button.image = button.GetComponent<Image>();
        return button;
    }

    private static GameObject Prop(string name)
    {
        var prop = new GameObject(name, typeof(PropMovement));
        Make("Sprite", prop, typeof(SpriteRenderer));
        return Prefab(prop);
    }

    private static GameObject Make(string name, GameObject parent, params Type[] components)
    {
        // While a scene is being built, the host skips Awake, so components added here wake only
        // after the whole scene exists.
        var made = new GameObject(name, components);
        made.transform.SetParent(parent.transform);
        return made;
    }

    private static Text Label(string name, GameObject parent) => Make(name, parent, typeof(Text)).GetComponent<Text>();

    /// <summary>
    /// Returns the same object so that calls can nest inside Make.
    /// </summary>
    private static GameObject Hidden(GameObject gameObject)
    {
        gameObject.SetActive(false);
        return gameObject;
    }

    private static GameObject Prefab(GameObject gameObject)
    {
        // MakePrefab also takes every child out of the scene's objects, recursively.
        Host.MakePrefab(gameObject);
        return gameObject;
    }

    private static Sprite Blank(string name) => new Sprite { name = name };

    /// <summary>
    /// Names run from 1 to count: Blanks("Land", 3) gives Land 1, Land 2 and Land 3.
    /// </summary>
    private static Sprite[] Blanks(string name, int count) => Enumerable.Range(1, count).Select(i => Blank(name + " " + i)).ToArray();
}
