/*
 * Drives the title scene through Play.Title and the text commands, checking menu objects, the
 * one-shot sounds recorded on the menu's AudioSource, the URLs recorded by Host, and the audio
 * mixer and PlayerPrefs. The start and audio tests cross into the game scene, so they read
 * AudioManager.audioManager and GameManager.gameManager again afterwards to reach the new scene's
 * instances.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// The title screen, through the commands that the start reads.
/// </summary>
public class TitleTests
{
    [Fact]
    public void StartPlaysTheClickShowsTheFadeThenBeginsTheFirstRound()
    {
        Play.Title();
        var menu = Scenes.Menu;
        // The click and the fade happen at once; the scene changes only after the frames below.
        menu.StartGame();
        Assert.Equal(AudioManager.audioManager.buttonSound, menu.GetComponent<AudioSource>().PlayedOneShots.Last());
        Assert.True(menu.fadeObject.activeSelf);

        Host.Frames(60);
        // Commands.Run returns the rendered screen, where the current event shows as "> text
        // [Enter]".
        string screen = Commands.Run("skip");

        Assert.Equal(1, Host.Scene);
        Assert.Equal(1, GameManager.gameManager.roundNumber);
        string eventText = GameManager.gameManager.canvasManager.textDisplay.GetComponentInChildren<UnityEngine.UI.Text>().text;
        Assert.Contains("> " + eventText + " [Enter]", screen);
        // The shown text must be the description of one of the event table's pool entries.
        Assert.Contains(Scenes.EventTable.poolVariables, v => v.variable.GetComponent<IPlanetEvent>().GetDescription() == eventText);
    }

    [Fact]
    public void CreditsHideTheLogoAndMenuAndBack()
    {
        Play.Title();
        var menu = Scenes.Menu;

        Commands.Run("credits");
        Assert.True(menu.creditsSection.activeSelf);
        Assert.False(menu.gameLogo.activeSelf || menu.menuSection.activeSelf);

        Commands.Run("back");
        Assert.False(menu.creditsSection.activeSelf);
        Assert.True(menu.gameLogo.activeSelf && menu.menuSection.activeSelf);
    }

    [Fact]
    public void TheDialogOpensAndClosesWithItsSounds()
    {
        Play.Title();
        // The same list is read after each command, so Last() gives the sound that command played.
        var clicks = Scenes.Menu.GetComponent<AudioSource>().PlayedOneShots;

        Commands.Run("dialog");
        Assert.True(Scenes.Dialog.activeSelf);
        Assert.Equal(AudioManager.audioManager.buttonSound, clicks.Last());

        Commands.Run("close");
        Assert.False(Scenes.Dialog.activeSelf);
        Assert.Equal(AudioManager.audioManager.closeSound, clicks.Last());
    }

    [Fact]
    public void EachCreatorsLinkOpensItsOwnAddress()
    {
        Play.Title();
        // Cleared so that only these four links are counted; each must open a distinct https
        // address.
        Host.OpenedUrls.Clear();

        foreach (var link in new[] { "link 1", "link 2", "link 3", "link 4" }) Commands.Run(link);

        Assert.Equal(4, Host.OpenedUrls.Distinct().Count());
        Assert.All(Host.OpenedUrls, url => Assert.StartsWith("https://", url));
    }

    [Fact]
    public void TheLogoAnimatorIsSwitchedOn()
    {
        Play.Title();
        // The logo animator stays off until TurnOnLogoAnimator is called.
        Assert.False(Scenes.Menu.logoAnimator.enabled);

        Scenes.Menu.TurnOnLogoAnimator();

        Assert.True(Scenes.Menu.logoAnimator.enabled);
    }

    [Fact]
    public void QuitEndsTheProgramFromTheTitleAndFromThePauseMenu()
    {
        Play.Title();
        Commands.Run("quit");
        Assert.True(Host.QuitCalled);

        // Quitting is checked again from the game's pause menu.
        Play.Game();
        Commands.Run("pause");
        Commands.Run("quit");
        Assert.True(Host.QuitCalled);
    }

    [Fact]
    public void AudioTogglesSetTheMixerAndSpritesAndAreAppliedAtTheNextStart()
    {
        Play.Title();
        var title = AudioManager.audioManager;
        Assert.True(title.GetComponent<AudioSource>().isPlaying);

        Commands.Run("music");
        Commands.Run("sound");

        // Muting sets both mixer parameters to -80, swaps the button sprites and saves MusicMute
        // as 1.
        Assert.True(Scenes.Mixer.GetFloat("MusicVolume", out float music) && music == -80);
        Assert.True(Scenes.Mixer.GetFloat("SoundVolume", out float sound) && sound == -80);
        Assert.Equal(title.musicSprites[2], title.musicMute.image.sprite);
        Assert.Equal(title.soundSprites[3], title.soundMute.spriteState.pressedSprite);
        Assert.Equal(1, PlayerPrefs.GetInt("MusicMute"));

        // The game scene has its own AudioManager, which must start with music playing and show
        // both muted sprites from the saved state.
        Commands.Run("start");
        var game = AudioManager.audioManager;
        Assert.NotSame(title, game);
        Assert.True(game.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(game.musicSprites[2], game.musicMute.image.sprite);
        Assert.Equal(game.soundSprites[2], game.soundMute.image.sprite);

        // Unmuting sets the volume back to 0, shows sprite 0 and saves MusicMute as 0.
        Commands.Run("music");
        Assert.True(Scenes.Mixer.GetFloat("MusicVolume", out music) && music == 0);
        Assert.Equal(game.musicSprites[0], game.musicMute.image.sprite);
        Assert.Equal(0, PlayerPrefs.GetInt("MusicMute"));
    }
}
