/*
 * Base class for the game's xUnit tests: each test builds on a reset host, a temporary PlayerPrefs
 * file, cleared static Instance fields, registered scene builders and a console log it can read.
 * Tests drive the game only by advancing fixed 1/60 frames, either directly with Tick or through
 * Load, Touch and Swipe, which each end with a frame. Parallel runs are switched off because the
 * host, those Instance fields and Console.Out are process-wide and are shared by every test.
 * Dispose restores the console and deletes the prefs file.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test gets a clean engine, its own PlayerPrefs file, the start's scene builders and the log.
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// Frame step handed to Host.Frame, so Tick(60) is one second of frames, the clock the tests
    /// count in.
    /// </summary>
    const float F = 1f / 60f;
    readonly string prefs = Path.GetTempFileName();
    readonly StringWriter log = new StringWriter();
    /// <summary>
    /// Saved so Dispose can put it back, since Console.SetOut changes output for the whole process.
    /// </summary>
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Host.Reset(prefs, 1);
        // Static Instance fields outlive a test, so they are cleared before scenes are registered
        // and loaded.
        ImageManager.Instance = null;
        AdmobCode.Instance = null;
        Scenes.Register();
        // Redirected last, so Log holds only what the test itself produces.
        Console.SetOut(log);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(prefs);
    }

    protected string Log => log.ToString();

    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        // One frame after loading, so the new scene's objects have run before a test inspects
        // them.
        Tick();
    }

    // Menu first, as the start does, so that the kept AdManager exists.
    protected static void Game(int tut = 1)
    {
        // Set before the Menu loads so both scenes read it; the tests show 1 skips the tutorial
        // and 0 starts it.
        PlayerPrefs.SetInt("Tut", tut);
        Load("Menu");
        Load("MainGame");
    }

    protected static void Tick(int frames = 1)
    {
        for (int i = 0; i < frames; i++) Host.Frame(F);
    }

    protected static void Touch(TouchPhase phase, float x, float y)
    {
        Host.touch = new Touch { phase = phase, position = new Vector2(x, y) };
        Tick();
    }

    protected static void Swipe(float x, float y)
    {
        // Three frames starting from the origin, so (x, y) is the swipe's offset.
        Touch(TouchPhase.Began, 0, 0);
        Touch(TouchPhase.Moved, x, y);
        Touch(TouchPhase.Ended, x, y);
    }

    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
    /// <summary>
    /// Not filtered on active state, so hidden panels are found too; First throws when no object
    /// has the name.
    /// </summary>
    protected static GameObject Named(string name) => Host.Objects.First(o => o.name == name);
    protected static GameObject Player => GameObject.FindWithTag("Player");
    protected static bool Playing(string name) => Named(name).GetComponents<AudioSource>().Any(a => a.isPlaying);
    /// <summary>
    /// Single throws unless exactly one AudioManager source has that clip.
    /// </summary>
    protected static bool Plays(string clip) => Named("AudioManager").GetComponents<AudioSource>().Single(a => a.clip.name == clip).isPlaying;

    protected static GameObject[] Active(string prefix) =>
        Host.Objects.Where(o => o.activeInHierarchy && o.name.StartsWith(prefix)).ToArray();
}
