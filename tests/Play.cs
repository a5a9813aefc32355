using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

// The scenes and the game's statics are shared, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program's own scenes afresh for a test.
/// </summary>
public static class Play
{
    /// <summary>The title, as the start loads it, with no saved settings.</summary>
    public static string Title()
    {
        File.Delete("PlayerPrefs.txt");
        Time.timeScale = 1;
        Host.QuitCalled = false;
        return Commands.Start();
    }

    /// <summary>The game scene, its first frame run: round 1's event is being typed.</summary>
    public static GameManager Game()
    {
        Title();
        Host.LoadScene(1);
        Host.Frame();
        return GameManager.gameManager;
    }

    /// <summary>A pool entry of the scene's assets, by its name.</summary>
    public static T Entry<T>(PoolTable table, string name) =>
        table.poolVariables.Single(v => v.name == name).variable.GetComponent<T>();

    /// <summary>The last sound effect that AudioManager played.</summary>
    public static AudioClip LastEffect() =>
        AudioManager.audioManager.transform.GetChild(0).GetComponent<AudioSource>().PlayedOneShots.Last();

    public static string[] Choices(ActionManager actions) =>
        actions.choiceButtons.Where(b => b.activeSelf).Select(b => b.GetComponentInChildren<UnityEngine.UI.Text>().text).ToArray();
}
