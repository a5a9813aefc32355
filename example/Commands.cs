/*
 * Drives the game from typed text. Start registers the scenes and loads the title. Run maps one
 * trimmed, lower-cased line to the button handler it stands for: Title in scene 0, Game in scene
 * 1. After any known command, Settle steps the host's frames, at least LeastFrames of them, until
 * Waiting sees the game idle for the player. Screen then turns what is visible into text. The
 * music and sound toggles are handled before the scene split, so they work in both scenes.
 */
using System.Text;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A player's clicks and keys, one typed command each. After each, frames run until the game waits
/// for the player, and what the screen shows is told.
/// </summary>
public static class Commands
{
    public const string Help =
        "Title: start, credits, back, dialog, close, music, sound, link 1 to link 4, quit\n" +
        "Game: Enter (an empty line: advance), skip, 1 to 4 (a choice), log, close, pause, resume, esc (the Pause key),\n" +
        "      dialog, restart, title, quit, screenshot, continue (on the ending), wealth, happiness, music, sound";

    /// <summary>Frames run after each command at least: a little more than a second.</summary>
    private const int LeastFrames = 60;

    public static string Start()
    {
        Scenes.Register();
        // Register has to come first, because LoadScene runs the builder registered for that
        // index.
        Host.LoadScene(0);
        return Settle();
    }

    public static string Run(string command)
    {
        // Trimming and lower-casing make "Skip " and "SKIP" match "skip". A bare Enter becomes "",
        // which Game treats as advancing the text.
        command = command.Trim().ToLowerInvariant();
        if (command == "help") return Help;
        // Both scenes have the audio toggles.
        if (command == "music") AudioManager.audioManager.ChangeMusic();
        if (command == "sound") AudioManager.audioManager.ChangeSFX();
        // Because of the short-circuit, music and sound count as known without asking either scene
        // handler.
        bool known = command == "music" || command == "sound"
            || (Host.Scene == 0 ? Title(Scenes.Menu, command) : Game(GameManager.gameManager, command));
        // An unknown command runs no frames, so the game stays exactly where it was.
        return known ? Settle() : "Unknown command: " + command + " (help lists them)";
    }

    private static bool Title(MainMenu menu, string command)
    {
        switch (command)
        {
            case "start": menu.StartGame(); break;
            case "credits": menu.OpenCredits(); break;
            case "back": menu.CloseCredits(); break;
            case "dialog": menu.OpenDialog(Scenes.Dialog); break;
            case "close": menu.CloseDialog(Scenes.Dialog); break;
            case "link 1": menu.OpenZalvonorTwitter(); break;
            case "link 2": menu.OpenValladorTwitter(); break;
            case "link 3": menu.OpenWelnedexTwitter(); break;
            case "link 4": menu.OpenWAGTwitter(); break;
            case "quit": menu.QuitGame(); break;
            default: return false;
        }
        return true;
    }

    private static bool Game(GameManager game, string command)
    {
        var canvas = game.canvasManager;
        var pause = canvas.pauseMenu.GetComponent<PauseMenu>();
        bool paused = canvas.pauseMenu.activeSelf;
        // A single character minus '1' gives a button index: "2" gives 1, the second button. "0"
        // gives -1, and "a" gives 97 - 49 = 48; the range check rejects both.
        int choice = command.Length == 1 ? command[0] - '1' : -1;
        // The digit picks a choice only while choosing and only if that button is shown. Otherwise
        // it falls to the switch, has no case there, and is reported as unknown.
        if (choice >= 0 && choice < game.actionManager.choiceButtons.Count && game.status == GameStatus.Choice
            && game.actionManager.choiceButtons[choice].activeSelf)
        {
            game.actionManager.choiceButtons[choice].GetComponent<ChoiceButton>().PickedChoice();
            return true;
        }
        switch (command)
        {
            case "": canvas.PopText(); break;
            case "skip": canvas.SkipMessage(); break;
            case "log": canvas.OpenLogMenu(); break;
            // The guarded cases are tried in order, so "close" shuts the log before the options
            // dialog. With neither open it reaches default and is unknown.
            case "close" when canvas.logMenu.activeSelf: canvas.CloseLogMenu(); break;
            case "close" when Scenes.Dialog.activeSelf: pause.CloseDialog(Scenes.Dialog); break;
            case "pause": canvas.OpenPauseMenu(); break;
            // This only marks the Pause button as down for the next frame; whichever script reads
            // that input does so during Settle.
            case "esc": Host.Press("Pause"); break;
            // These use paused as read before the command ran, so "resume" is unknown unless the
            // pause menu was already open.
            case "resume" when paused: pause.ResumeGame(); break;
            case "dialog" when paused: pause.OpenDialog(Scenes.Dialog); break;
            case "restart" when paused: pause.RestartGame(); break;
            case "title" when paused: pause.ReturnToTittle(); break;
            case "quit" when paused: pause.QuitGame(); break;
            case "screenshot": Scenes.Camera.TakeScreenshot(); break;
            case "continue" when canvas.endingCanvas.activeSelf: canvas.endingCanvas.GetComponent<EndingManager>().ContinueGame(); break;
            case "wealth": canvas.DisplayStatName("Wealth"); break;
            case "happiness": canvas.DisplayStatName("Happiness"); break;
            default: return false;
        }
        return true;
    }

    /// <summary>
    /// Runs frames until the game waits for the player: a message on screen, the choices, the
    /// ending, a frozen menu, or the title at rest.
    /// </summary>
    private static string Settle()
    {
        int scene = Host.Scene;
        // The cap stops a game that never settles; a quit ends the loop at once.
        for (int frame = 1; frame < 100000 && !Host.QuitCalled; frame++)
        {
            Host.Frame();
            // A newly loaded scene gets its own first second.
            if (scene != Host.Scene)
            {
                scene = Host.Scene;
                // Set to 0 and then incremented by the loop, the count restarts at 1. The new
                // scene therefore runs 60 frames of its own before Waiting is consulted.
                frame = 0;
            }
            if (frame >= LeastFrames && Waiting()) break;
        }
        return Screen();
    }

    private static bool Waiting()
    {
        // The title is at rest while Fade is hidden. After start, Fade shows until its loader
        // switches to scene 1.
        if (Host.Scene == 0) return !Scenes.Menu.fadeObject.activeSelf;
        var game = GameManager.gameManager;
        var canvas = game.canvasManager;
        // Any one of these suffices: time frozen by a menu, the ending, a message on screen, or
        // choices up with no message left to show.
        return Time.timeScale == 0 || game.status == GameStatus.Ending || canvas.isDisplaying
            || (game.status == GameStatus.Choice && canvas.messageStack.Count == 0);
    }

    private static string Screen()
    {
        var screen = new StringBuilder();
        // A name never set reads as 0, because the out value defaults when GetFloat finds nothing.
        Scenes.Mixer.GetFloat("MusicVolume", out float music);
        Scenes.Mixer.GetFloat("SoundVolume", out float sound);
        if (Host.Scene == 0)
        {
            screen.AppendLine(Scenes.Menu.creditsSection.activeSelf ? "[Credits] back" : "[Title]");
        }
        else
        {
            var game = GameManager.gameManager;
            var canvas = game.canvasManager;
            screen.AppendLine($"{canvas.roundDisplay.text} | wealth {canvas.wealthDisplay.text} | happiness {canvas.happinessDisplay.text} {canvas.displayStatName.text}");
            if (canvas.textDisplay.activeSelf)
            {
                string state = canvas.isWaitingForInput ? " [Enter]" : canvas.isDisplaying ? " ..." : "";
                screen.AppendLine("> " + canvas.textDisplay.GetComponentInChildren<Text>().text + state);
            }
            if (game.status == GameStatus.Choice)
            {
                // Numbers are 1-based, matching the digits that Game accepts.
                for (int i = 0; i < game.actionManager.choiceButtons.Count; i++)
                    if (game.actionManager.choiceButtons[i].activeSelf)
                        screen.AppendLine($"  {i + 1}. {game.actionManager.choiceButtons[i].GetComponentInChildren<Text>().text}");
            }
            if (canvas.logMenu.activeSelf) screen.AppendLine("[Log]\n" + canvas.logText.text);
            if (canvas.pauseMenu.activeSelf) screen.AppendLine("[Paused] resume, dialog, restart, title, quit");
            if (canvas.endingCanvas.activeSelf)
                screen.AppendLine("[Ending] " + canvas.endingCanvas.GetComponent<EndingManager>().endingDisplay.text + " (continue)");
        }
        // Both scenes have an options dialog, so this sits outside the scene branch.
        if (Scenes.Dialog.activeSelf) screen.AppendLine("[Dialog] music, sound, close");
        screen.Append($"(music {music} dB, sound {sound} dB)");
        return screen.ToString();
    }
}
