/*
 * Plays the game scene through Play's helpers and the text commands to check how rounds,
 * requirements, unlocks, events, choices and the ending behave. The scenes and the game's statics
 * carry over between tests, so each test first rebuilds them with Play.Title or Play.Game. It then
 * either types commands as a player would, or sets GameManager's stats and round directly and
 * calls entries from the scene's action and event tables. Results are read back from the manager,
 * the canvas's message stack and displays, sprites on the planet's child objects and the last
 * sound effect played. Some tests cut the manager's live pools down with RemoveAll so that a roll
 * can only draw the entries under test.
 */
using System.Linq;
using System.Threading.Tasks;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Rounds, events, choices and the ending, through the game scene as the start builds it.
/// </summary>
public class RoundTests
{
    [Fact]
    public void ARoundIsPlayedAsAPlayerWould()
    {
        Play.Title();
        // From the title, the start command loads the game scene; round 1 shows age 0 here and
        // round 2 shows 100 below, so the age is (round - 1) * 100.
        Commands.Run("start");
        var game = GameManager.gameManager;
        var canvas = game.canvasManager;
        Assert.Equal("0 A.B.", canvas.roundDisplay.text);

        // Empty commands advance the typing of round 1's event until choices are offered; the cap
        // of 10 makes a stalled round fail at the asserts below instead of looping forever.
        for (int i = 0; i < 10 && game.status != GameStatus.Choice; i++) Commands.Run("");
        var choices = Play.Choices(game.actionManager);
        // Distinct texts show that the three visible buttons hold three different actions.
        Assert.Equal(3, choices.Distinct().Count());
        Assert.Contains(canvas.textDisplay.GetComponentInChildren<Text>().text, canvas.choosingMessages);

        // Command 1 picks the first visible button, so its action is found by matching that
        // button's text against each rollable action's description.
        var picked = game.actionManager.rollableActions.poolVariables.Select(v => v.variable.GetComponent<PlanetActionBase>())
            .First(a => a.actionDescription == choices[0]);
        int wealth = game.wealth;
        string screen = Commands.Run("1");
        // Worked: with wealth W before and a wealthChange of c, the game expects W + c after, the
        // screen's stat line reads wealth W + c, and the action's first choice text is echoed
        // after "> ".
        Assert.Equal(wealth + picked.wealthChange, game.wealth);
        Assert.Contains("wealth " + game.wealth, screen);
        Assert.Contains("> " + picked.textOnChoice[0], screen);

        // One more empty command closes the round: round 2, shown as (2 - 1) * 100 = 100 A.B.
        Commands.Run("");
        Assert.Equal(2, game.roundNumber);
        Assert.Equal("100 A.B.", canvas.roundDisplay.text);
    }

    [Fact]
    public void TheAgeShowsPastRoundOneThousandAsOverOneHundredThousand()
    {
        var game = Play.Game();
        // Worked: round 1000 gives (1000 - 1) * 100 = 99900, the last age shown in full; round
        // 1001 already reads >100K.
        game.roundNumber = 1000;
        game.canvasManager.UpdateAgeDisplay();
        Assert.Equal("99900 A.B.", game.canvasManager.roundDisplay.text);

        game.roundNumber = 1001;
        game.canvasManager.UpdateAgeDisplay();
        Assert.Equal(">100K A.B.", game.canvasManager.roundDisplay.text);
    }

    [Fact]
    public void RequirementsDecideWhatIsOffered()
    {
        var game = Play.Game();
        bool Action(string name) => Play.Entry<IPlanetAction>(Scenes.ActionTable, name).CheckRequirments();
        bool Event(string name) => Play.Entry<IPlanetEvent>(Scenes.EventTable, name).CheckRequirments();

        // Both stats move by one between this check and the next, so the pair sits on the edges:
        // wealth 10 with happiness 2 lets both actions through, wealth 9 with happiness 3 lets
        // neither.
        game.wealth = 10;
        game.happiness = 2;
        Assert.True(Action("Raise golden statues") && Action("Start a revolution"));
        game.wealth = 9;
        game.happiness = 3;
        Assert.False(Action("Raise golden statues") || Action("Start a revolution"));
        // The festival needs happiness above 5: 6 passes and 5 fails; later tests rely on 5 to
        // keep it from being drawn.
        game.happiness = 6;
        Assert.True(Event("The people hold a festival of lights."));
        game.happiness = 5;
        Assert.False(Event("The people hold a festival of lights."));

        // Strict round gates against the inclusive one.
        game.wealth = 8;
        game.happiness = 6;
        // Worked: the dam passes at round 2 and fails at 1, so its gate includes 2; epic poems and
        // the comet fail at 2 and pass at 3, and the bank fails at 3 and passes at 4, so those
        // gates exclude their bound.
        game.roundNumber = 2;
        Assert.True(Action("Build a great dam"));
        Assert.False(Action("Write epic poems") || Event("A comet strikes the far side."));
        game.roundNumber = 3;
        Assert.True(Action("Write epic poems") && Event("A comet strikes the far side."));
        Assert.False(Action("Found a bank"));
        game.roundNumber = 4;
        Assert.True(Action("Found a bank"));
        game.roundNumber = 1;
        Assert.False(Action("Build a great dam"));

        // Declare a golden age needs both unique actions taken: after the dam alone it is still
        // refused, and after the forest too it is offered. UniqueAction takes each action's
        // GameObject, reached here through its Transform.
        var actions = game.actionManager;
        actions.UniqueAction(Play.Entry<Transform>(Scenes.ActionTable, "Build a great dam").gameObject);
        Assert.False(Action("Declare a golden age"));
        actions.UniqueAction(Play.Entry<Transform>(Scenes.ActionTable, "Plant a world forest").gameObject);
        Assert.True(Action("Declare a golden age"));
    }

    [Fact]
    public void UnlockedActionsAndEventsAreAddedOnce()
    {
        var actions = Play.Game().actionManager;
        var stars = Play.Entry<IPlanetEvent>(Scenes.EventTable, "Scholars map the stars.");

        // The stars event is picked twice and Farm the plains is passed to AddActions, yet each
        // unlocked name must appear exactly once in the manager's pools.
        stars.OnPicked();
        stars.OnPicked();
        var farm = new[] { new PoolVariable { name = "Farm the plains", variable = Play.Entry<Transform>(Scenes.ActionTable, "Farm the plains").gameObject, chance = 1 } };
        actions.AddActions(ref farm);

        Assert.Single(actions.rollableActions.poolVariables, v => v.name == "Build a telescope");
        Assert.Single(actions.rollableActions.poolVariables, v => v.name == "Farm the plains");
        Assert.Single(actions.possibleEvents.poolVariables, v => v.name == "Visitors arrive from the stars.");
        // The scene's asset tables keep 16 actions and 6 events: the unlocks change only the
        // manager's pools, not these tables.
        Assert.Equal(16, Scenes.ActionTable.poolVariables.Count);
        Assert.Equal(6, Scenes.EventTable.poolVariables.Count);
    }

    [Fact]
    public void UniqueEntriesLeaveTheirPoolOnceTaken()
    {
        var actions = Play.Game().actionManager;
        var dam = Play.Entry<IPlanetAction>(Scenes.ActionTable, "Build a great dam");
        var comet = Play.Entry<IPlanetEvent>(Scenes.EventTable, "A comet strikes the far side.");

        // Taking a unique action or picking a unique event removes it from the manager's pool.
        dam.OnChoice();
        comet.OnPicked();

        Assert.DoesNotContain(actions.rollableActions.poolVariables, v => v.name == "Build a great dam");
        Assert.DoesNotContain(actions.possibleEvents.poolVariables, v => v.name == "A comet strikes the far side.");
        // CheckForAction and CheckForEvent then report both as taken; the cast to Component
        // reaches the GameObject behind each interface.
        Assert.True(actions.CheckForAction(((Component)dam).gameObject));
        Assert.True(actions.CheckForEvent(((Component)comet).gameObject));
        // Only the manager's pool loses the dam; the asset table still lists it.
        Assert.Contains(Scenes.ActionTable.poolVariables, v => v.name == "Build a great dam");
    }

    [Fact]
    public void AnEventPlaysItsCueSoundStatsAndTexts()
    {
        var game = Play.Game();
        var canvas = game.canvasManager;
        game.happiness = 5;
        // Messages queued by the first frame are counted so that only the festival's own lines are
        // compared at the end.
        int queued = canvas.messageStack.Count;
        var festival = Play.Entry<HappinessEvent>(Scenes.EventTable, "The people hold a festival of lights.");

        ((IPlanetEvent)festival).OnPicked();

        // OnPicked runs at happiness 5, below what the festival needs to be drawn, so picking it
        // does not check requirements; it raises happiness from 5 to 6 and its sprite is expected
        // on the child Event 2 of the planet's fourth child.
        var prop = game.planetObject.transform.GetChild(3).FindChild("Event 2").GetComponent<SpriteRenderer>();
        Assert.Equal(festival.visualCue, prop.sprite);
        Assert.Equal(festival.soundCue, Play.LastEffect());
        Assert.Equal(6, game.happiness);
        Assert.Equal("6", canvas.happinessDisplay.text);
        // The description comes first, then the first line of the default outcome.
        Assert.Equal(new[] { festival.eventDescription, festival.defaultOutcome[0] }, canvas.messageStack.Skip(queued));
    }

    [Fact]
    public void NothingEventRestoresHappinessOnlyBelowItsThreshold()
    {
        var game = Play.Game();
        var canvas = game.canvasManager;
        var gloom = Play.Entry<NothingEvent>(Scenes.EventTable, "A grey century.");

        // Worked: at happiness 3 nothing changes and the default outcome shows; at 2 happiness
        // rises by 2 to 4 and the conditional outcome shows, so 3 is not below the threshold and 2
        // is.
        game.happiness = 3;
        ((IPlanetEvent)gloom).OnPicked();
        Assert.Equal(3, game.happiness);
        Assert.Equal(gloom.defaultOutcome[0], canvas.messageStack.Last());

        game.happiness = 2;
        ((IPlanetEvent)gloom).OnPicked();
        Assert.Equal(4, game.happiness);
        Assert.Equal(gloom.conditionalOutcome[0], canvas.messageStack.Last());
    }

    [Fact]
    public void OneConditionalEventTakesItsOtherOutcomeOnceTheActionWasTaken()
    {
        var game = Play.Game();
        var canvas = game.canvasManager;
        var flood = Play.Entry<OneConditionalEvent>(Scenes.EventTable, "The oceans rise.");
        // Worked: the first pick leaves wealth 2 below the start; once the conditional action is
        // marked taken, a second pick leaves it 1 below the start and uses the conditional outcome
        // and sound.
        int wealth = game.wealth;

        ((IPlanetEvent)flood).OnPicked();
        Assert.Equal(wealth - 2, game.wealth);
        Assert.Equal(flood.defaultOutcome[0], canvas.messageStack.Last());

        game.actionManager.UniqueAction(flood.conditionalAction);
        ((IPlanetEvent)flood).OnPicked();
        Assert.Equal(wealth - 1, game.wealth);
        Assert.Equal(flood.conditionalOutcome[0], canvas.messageStack.Last());
        Assert.Equal(flood.conditionalSoundCue, Play.LastEffect());
    }

    [Fact]
    public void OnlyEventsWhoseRequirementsHoldAreDrawn()
    {
        var game = Play.Game();
        var events = game.actionManager.possibleEvents.poolVariables;
        // Only the festival and the quiet century stay in the pool; at happiness 5 the festival
        // fails its requirement, so in 30 rolls only the quiet century may show.
        events.RemoveAll(v => v.name != "The people hold a festival of lights." && v.name != "A quiet century passes.");
        game.happiness = 5;

        for (int i = 0; i < 30; i++) game.actionManager.RollNewEvent();

        Assert.DoesNotContain("The people hold a festival of lights.", game.canvasManager.messageStack);
        Assert.Contains("A quiet century passes.", game.canvasManager.messageStack);
    }

    [Fact]
    public void ChoicesAreDifferentActionsWhoseRequirementsHold()
    {
        var game = Play.Game();
        // Wealth 0 narrows what can be offered; each visible choice must still pass its own
        // action's requirements.
        game.wealth = 0;
        game.actionManager.RollNewActions();

        var choices = Play.Choices(game.actionManager);
        Assert.Equal(3, choices.Distinct().Count());
        Assert.All(choices, c => Assert.True(game.actionManager.rollableActions.poolVariables
            .Single(v => v.name == c).variable.GetComponent<IPlanetAction>().CheckRequirments()));
        // The roll also switches the game into choosing and leaves one of the choosing messages
        // last.
        Assert.Equal(GameStatus.Choice, game.status);
        Assert.Contains(game.canvasManager.messageStack.Last(), game.canvasManager.choosingMessages);
    }

    [Fact]
    public void PickedActionsApplyTheirEffectsAndTheirClassesOwn()
    {
        var game = Play.Game();
        var actions = game.actionManager;
        IPlanetAction Action(string name) => Play.Entry<IPlanetAction>(Scenes.ActionTable, name);

        // Invent the wheel unlocks Pave roads into the rollable pool.
        Action("Invent the wheel").OnChoice();
        Assert.Contains(actions.rollableActions.poolVariables, v => v.name == "Pave roads");

        var forest = Play.Entry<PlanetActionBase>(Scenes.ActionTable, "Plant a world forest");
        Action("Plant a world forest").OnChoice();
        // The forest's sprite is expected on the child Hat of the planet's fifth child, with its
        // sound as the last effect.
        var hat = game.planetObject.transform.GetChild(4).FindChild("Hat").GetComponent<SpriteRenderer>();
        Assert.Equal(forest.visualCue, hat.sprite);
        Assert.Equal(forest.soundCue, Play.LastEffect());

        int happiness = game.happiness;
        // The face action adds 1 happiness and puts its bishonenSprite on the Image of the text
        // display's second child.
        Action("Give the planet a face").OnChoice();
        Assert.Equal(happiness + 1, game.happiness);
        Assert.Equal(Play.Entry<AnimeAction>(Scenes.ActionTable, "Give the planet a face").bishonenSprite,
            game.canvasManager.textDisplay.transform.GetChild(1).GetComponent<Image>().sprite);

        // Building a moon activates the first child under the Planet component's moonParent.
        Action("Build a moon").OnChoice();
        Assert.True(game.planetObject.GetComponent<Planet>().moonParent.transform.GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void OneMoreChoiceAddsAFourthButtonOnlyOnce()
    {
        var game = Play.Game();
        var council = Play.Entry<IPlanetAction>(Scenes.ActionTable, "Form a council of four");

        // Two OnChoice calls followed by 40 frames still leave four buttons, so the extra button
        // is added once.
        council.OnChoice();
        council.OnChoice();
        Host.Frames(40);

        Assert.Equal(4, game.actionManager.choiceButtons.Count);
        // With four buttons, a roll must fill all four with different actions.
        game.actionManager.RollNewActions();
        Assert.Equal(4, Play.Choices(game.actionManager).Distinct().Count());
    }

    [Fact]
    public void TheEndingShowsAfterItsTextsAndContinuingOffersNoEndingAgain()
    {
        var game = Play.Game();
        for (int i = 0; i < 10 && game.status != GameStatus.Choice; i++) Commands.Run("");
        // Round 3 and a rebound first button make command 1 pick Leave the planet, whatever was
        // rolled.
        game.roundNumber = 3;
        var leave = Play.Entry<IPlanetAction>(Scenes.ActionTable, "Leave the planet");
        game.actionManager.choiceButtons[0].GetComponent<ChoiceButton>().AssociateAction(leave);

        // The ending waits for its texts: after the choice echo the ending canvas is still hidden,
        // and one more command brings status Ending, the ending text and the animator's Ending
        // flag.
        Assert.Contains("> The engines roar.", Commands.Run("1"));
        Assert.False(game.canvasManager.endingCanvas.activeSelf);
        string screen = Commands.Run("");
        Assert.Equal(GameStatus.Ending, game.status);
        Assert.Contains("[Ending] " + Play.Entry<EndingScript>(Scenes.ActionTable, "Leave the planet").endingText, screen);
        Assert.True(game.canvasManager.mainCanvas.GetComponent<Animator>().GetBool("Ending"));

        // Continuing hides the ending, clears the flag and moves to round 4; 50 rolls afterwards
        // never offer Leave the planet again.
        Commands.Run("continue");
        Assert.True(game.decidedContinue);
        Assert.False(game.canvasManager.endingCanvas.activeSelf);
        Assert.False(game.canvasManager.mainCanvas.GetComponent<Animator>().GetBool("Ending"));
        Assert.Equal(4, game.roundNumber);
        for (int i = 0; i < 50; i++)
        {
            game.actionManager.RollNewActions();
            Assert.DoesNotContain("Leave the planet", Play.Choices(game.actionManager));
        }

        // Worked: with the pool cut to Leave and two others, and Leave no longer offered, only 2
        // actions can fill the buttons. The roll runs on a task with a 5 second limit, so a roll
        // that never returns fails the test instead of hanging it, and the two others are expected
        // in any order.
        string[] left = { "Leave the planet", "Farm the plains", "Hold a great feast" };
        game.actionManager.rollableActions.poolVariables.RemoveAll(v => !left.Contains(v.name));
        Assert.True(Task.Run(game.actionManager.RollNewActions).Wait(5000));
        Assert.Equal(left.Skip(1).OrderBy(d => d), Play.Choices(game.actionManager).OrderBy(d => d));
    }
}
