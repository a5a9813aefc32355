/*
 * Drives the game scene through the StandIn harness: every test begins with Play.Game, advances
 * simulated frames with Host, and sends the text commands a player would give through
 * Commands.Run, then checks component state. The tests cover the generated planet and its moons,
 * the typing text box, the stat displays, the message log, the pause menu, the screenshot
 * sequence, drifting props and the outline mesh effect. Time.timeScale and GameManager.gameManager
 * are static state that the tests read after commands.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

/// <summary>
/// The game scene's own parts: the planet, the text box, the stats, the menus, the screenshot, the
/// props and the outline.
/// </summary>
public class SceneTests
{
    /// <summary>
    /// Keeps only the S channel of HSV, so a tint's strength can be checked whatever its hue; a
    /// pure grey gives 0.
    /// </summary>
    private static float Saturation(Color color)
    {
        Color.RGBToHSV(color, out _, out float saturation, out _);
        return saturation;
    }

    [Fact]
    public void ANewPlanetIsMadeAtStartAndItsMoonsComeOneByOne()
    {
        var planet = Play.Game().planetObject.GetComponent<Planet>();
        // Children by index are 0 the base disc, 1 the land, 2 the clouds and 3 the events layer,
        // as the asserts below show.
        SpriteRenderer Part(int index) => planet.transform.GetChild(index).GetComponent<SpriteRenderer>();
        var land = planet.transform.GetChild(1);
        var events = planet.transform.GetChild(3);
        var moons = Enumerable.Range(0, 3).Select(i => planet.moonParent.transform.GetChild(i).gameObject).ToArray();

        // Compared to two decimal places: the base starts at 0.76 saturation and the clouds at
        // alpha 0.66.
        Assert.Equal(0.76f, Saturation(Part(0).color), 2);
        Assert.Contains(Part(1).sprite, planet.landSprites);
        Assert.Contains(Part(2).sprite, planet.cloudSprites);
        Assert.Equal(0.66f, Part(2).color.a);
        // The events layer must match the land's rotation and scale exactly.
        Assert.Equal(land.rotation, events.rotation);
        Assert.Equal(land.localScale, events.localScale);
        // All three moons start hidden and tinted to 0.15 saturation, and the first sits at an x
        // between 6 and 14.
        Assert.All(moons, m => Assert.False(m.activeSelf));
        Assert.All(moons, m => Assert.Equal(0.15f, Saturation(m.GetComponentInChildren<SpriteRenderer>().color), 2));
        Assert.InRange(moons[0].transform.position.x, 6, 14);

        // SetMoonActive takes a 1-based number, so moon n switches on moons[n - 1].
        for (int moon = 1; moon <= 3; moon++)
        {
            planet.SetMoonActive(moon);
            Assert.True(moons[moon - 1].activeSelf);
        }
        // Number 4 is past the three moons and must wash the base and land out to 0.15 saturation
        // and hide the clouds.
        planet.SetMoonActive(4);
        Assert.Equal(0.15f, Saturation(Part(0).color), 2);
        Assert.Equal(0.15f, Saturation(Part(1).color), 2);
        Assert.False(planet.transform.GetChild(2).gameObject.activeSelf);
    }

    [Fact]
    public void TheTextBoxTypesSkipsAndAdvances()
    {
        var canvas = Play.Game().canvasManager;
        var box = canvas.textDisplay.GetComponentInChildren<Text>();
        string message = canvas.messageStack[0], next = canvas.messageStack[1];

        // After three frames the message is only partly typed: non-empty, shorter than the message
        // and a prefix of it.
        Host.Frames(3);
        Assert.InRange(box.text.Length, 1, message.Length - 1);
        Assert.StartsWith(box.text, message);
        Assert.Contains(canvas.carretSound, canvas.textDisplay.GetComponentInChildren<AudioSource>().PlayedOneShots);

        // "skip" finishes the message at once and leaves the box waiting, and an empty command,
        // like Enter, then shows the next queued message.
        Commands.Run("skip");
        Assert.Equal(message, box.text);
        Assert.True(canvas.isWaitingForInput);

        Commands.Run("");
        Assert.Equal(next, box.text);
    }

    [Fact]
    public void StatsAndAHoveredStatNameAreShown()
    {
        var game = Play.Game();
        game.wealth = 5;
        game.happiness = 5;
        // From 5 and 5, adding 3 and -2 must give displays of "8" and "3".
        game.ChangeStats(3, -2);
        Assert.Equal("8", game.canvasManager.wealthDisplay.text);
        Assert.Equal("3", game.canvasManager.happinessDisplay.text);

        // The "happiness" command returns screen text naming the stat.
        Assert.Contains("Happiness", Commands.Run("happiness"));
    }

    [Fact]
    public void TheLogKeepsTheLastFifteenMessagesAndFreezesTheGame()
    {
        var game = Play.Game();
        var canvas = game.canvasManager;
        for (int i = 0; i < 20; i++) canvas.AddMessage("Message " + i);
        // 25 empty commands are more than enough to step through all twenty messages.
        for (int i = 0; i < 25; i++) Commands.Run("");

        Commands.Run("log");
        // The log splits into 16 lines, from "Message 6" through "Message 19" at index 13 and
        // "..." last, so earlier messages are dropped.
        var lines = canvas.logText.text.Split('\n');
        Assert.Equal(16, lines.Length);
        Assert.Equal("Message 6", lines[0]);
        Assert.Equal("Message 19", lines[13]);
        Assert.Equal("...", lines[15]);
        Assert.Equal(0, Time.timeScale);

        // A message added while the log is open still reaches messageStack after Enter.
        canvas.AddMessage("Later");
        Commands.Run("");
        Assert.Contains("Later", canvas.messageStack);

        // "close" returns a screen showing the new message and sets timeScale back to 1.
        Assert.Contains("> Later", Commands.Run("close"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void PauseResumesByButtonOrKeyAndRestartsOrLeavesForTheTitle()
    {
        var game = Play.Game();
        var pauseMenu = game.canvasManager.pauseMenu;

        Commands.Run("pause");
        Assert.True(pauseMenu.activeSelf && game.isPaused);
        Assert.Equal(0, Time.timeScale);
        // Three ways out are checked: the resume command; esc while the dialog is open, which
        // closes dialog, menu and pause together; and restart.
        Commands.Run("resume");
        Assert.False(pauseMenu.activeSelf || game.isPaused);

        Commands.Run("pause");
        Commands.Run("dialog");
        Assert.True(Scenes.Dialog.activeSelf);
        Commands.Run("esc");
        Assert.False(Scenes.Dialog.activeSelf || pauseMenu.activeSelf || game.isPaused);
        Assert.Equal(1, Time.timeScale);

        Commands.Run("pause");
        Commands.Run("restart");
        // Restart replaces the static GameManager with a new instance at round 1.
        Assert.NotSame(game, GameManager.gameManager);
        Assert.Equal(1, GameManager.gameManager.roundNumber);
        Assert.Equal(1, Time.timeScale);

        Commands.Run("pause");
        // "title" returns a screen starting with "[Title]" and loads scene 0.
        Assert.StartsWith("[Title]", Commands.Run("title"));
        Assert.Equal(0, Host.Scene);
    }

    [Fact]
    public void AScreenshotHidesTheInterfaceSavesItsFileAndRestoresAll()
    {
        var game = Play.Game();
        var camera = Scenes.Camera;
        // Old files with this pattern are deleted so that Assert.Single counts only this shot.
        foreach (var old in Directory.GetFiles(".", "Screenshot *.png")) File.Delete(old);

        // The watermark, pause and hidden canvas take effect at once, and the file is written
        // after one frame.
        camera.TakeScreenshot();
        Assert.True(camera.waterMark.activeSelf && game.isPaused);
        Assert.Equal(0, camera.normalCanvas.alpha);
        Host.Frame();
        Assert.Single(Directory.GetFiles(".", "Screenshot *.png"));

        // After 25 more frames the flash plays with its sound while the watermark stays; after
        // another 25 everything is restored.
        Host.Frames(25);
        Assert.True(camera.flashAnimation.activeSelf);
        Assert.Equal("Camera Flash", camera.flashAnimation.GetComponent<Animator>().LastPlayed);
        Assert.Equal(camera.cameraClip, Play.LastEffect());
        Assert.True(camera.waterMark.activeSelf);

        Host.Frames(25);
        Assert.False(camera.waterMark.activeSelf || game.isPaused);
        Assert.True(camera.oneHundredYears.enabled);
        Assert.Equal(1, camera.normalCanvas.alpha);
    }

    [Fact]
    public void PropsSpawnDriftAndAreDestroyedOffScreen()
    {
        Play.Game();
        // Exactly one prop exists at start, and after one frame it has moved without a second one
        // spawning.
        var first = Host.Find<PropMovement>().Single();
        var start = first.transform.position;

        Host.Frame();
        Assert.NotEqual(start, first.transform.position);
        Assert.Single(Host.Find<PropMovement>());
        if (first.name == "Meteorite")
            Assert.Contains(first.GetComponentInChildren<SpriteRenderer>().sprite, Scenes.Spawner.meteoriteSprites);

        Host.Frames(2000);
        // Unity's overloaded equality reports a destroyed object as null, so this checks the prop
        // was removed.
        Assert.True(first == null);
    }

    [Fact]
    public void TheOutlineDrawsEightShadowsBeneathTheText()
    {
        var canvas = Play.Game().canvasManager;
        Host.Frame();
        var outline = canvas.textDisplay.GetComponentInChildren<NicerOutline>();
        // Two opaque white vertices stand for the text.
        var text = new List<UIVertex>
        {
            new UIVertex { position = new Vector3(0, 0, 0), color = new Color32(255, 255, 255, 255) },
            new UIVertex { position = new Vector3(4, 2, 0), color = new Color32(255, 255, 255, 255) },
        };
        var mesh = new VertexHelper(text);

        outline.ModifyMesh(mesh);
        var drawn = new List<UIVertex>();
        mesh.GetUIVertexStream(drawn);

        // 18 vertices are eight shadow copies of the two (16) followed by the originals,
        // unchanged.
        Assert.Equal(18, drawn.Count);
        Assert.Equal(text, drawn.Skip(16));
        // The first shadow is offset by (1, -1) at alpha 128.
        Assert.Equal(new Vector3(1, -1, 0), drawn[0].position);
        Assert.Equal(128, drawn[0].color.a);
        // Shadows with x below 2 come from the vertex at the origin and must fall on eight
        // distinct points.
        Assert.Equal(8, drawn.Take(16).Select(v => (v.position.x, v.position.y)).Where(p => p.Item1 < 2).Distinct().Count());
    }
}
