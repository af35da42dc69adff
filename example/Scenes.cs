/*
 * Register hands the two builders to the host, which runs one while its loading flag is set, so
 * the components added here get Awake and OnEnable only after the whole scene exists; that is why
 * fields can still be filled after AddComponent. Obj, Hidden, Enemy and Dummy build on one another
 * to make plain, inactive, enemy and tutorial objects. Pool and Blueprint wrap prefabs in
 * ScriptableObject assets that Manager, WaveManager and the tutorial dummies share.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's two scenes in code, as their scene files would hold them: the objects, their
/// scripts and the links between them. Art and sound are blank placeholders. A prefab is an
/// inactive object of the scene.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Must run before any LoadScene, since the host only loads names found in its Scenes table.
    /// </summary>
    public static void Register()
    {
        Host.Scenes["Menu"] = Menu;
        Host.Scenes["MainGame"] = MainGame;
    }

    static void Menu()
    {
        Common("MenuTrack");
        ImageManager images = Obj("ImageManager").AddComponent<ImageManager>();
        images.l_bgs = new List<Sprite>();
        for (int i = 0; i < 6; i++) images.l_bgs.Add(new Sprite { name = "bg" + i });
        Obj("AdManager").AddComponent<AdmobCode>();
        GameObject ui = Obj("MenuUI");
        ui.AddComponent<BasicUI>();
        ui.AddComponent<TempBuyTest>();
        ui.AddComponent<StoreManager>();
        Hidden("Panel");
    }

    static void MainGame()
    {
        Common("GameTrack");

        // Prefabs
        GameObject xp = Hidden("XP");
        // The XP prefab is inactive, so its burst of particles is emitted only when a clone is
        // activated.
        xp.AddComponent<ParticleSystem>();
        xp.AddComponent<particleAttractorSpherical>();
        GameObject bouncer = Enemy("Bouncer");
        bouncer.AddComponent<Enemy_Bouncer>();
        GameObject flyer = Enemy("Flyer");
        flyer.AddComponent<Enemy_Flyer>();
        // Each pool holds its inactive prefab with a minimum size of 3.
        ObjPool xpPool = Pool(xp), bouncerPool = Pool(bouncer), flyerPool = Pool(flyer);

        Manager manager = Obj("Manager").AddComponent<Manager>();
        // Filled after AddComponent but still before Manager's Awake, which resets these pools,
        // because Awake is held back until the builder returns.
        manager.pools = new List<ObjPool> { xpPool, bouncerPool, flyerPool };

        // HUD
        MainGameUI ui = Obj("MainGameUI").AddComponent<MainGameUI>();
        ui.liveGameUI = Obj("LiveGameUI");
        ui.liveScoreTxt = Obj("LiveScore", ui.liveGameUI).AddComponent<TMP_Text>();
        ui.barra1 = Obj("LifeBar1", ui.liveGameUI).AddComponent<Image>().transform;
        ui.barra2 = Obj("LifeBar2", ui.liveGameUI).AddComponent<Image>().transform;
        ui.pauseScreen = Hidden("PauseScreen");
        ui.deathScreen = Hidden("DeathScreen");
        ui.endScoreTxt = Obj("EndScore", ui.deathScreen).AddComponent<TMP_Text>();
        ui.videoButton = Obj("VideoButton", ui.deathScreen);
        ui.noAdsButton = Obj("NoAdsButton", ui.deathScreen);
        ui.continueButton = Obj("ContinueButton", ui.deathScreen);
        // The continue button starts off under a death screen that is also hidden, so showing that
        // screen still leaves the button off.
        ui.continueButton.SetActive(false);
        ui.input = Obj("NameInput", ui.deathScreen).AddComponent<InputField>();
        ui.c_lb = Obj("Leaderboard").AddComponent<DreamLo>();

        // Player
        GameObject player = Obj("Player");
        player.tag = "Player";
        // A radius of 1 against the enemies' default of 0.5 means they overlap once their centres
        // are less than 1.5 apart.
        player.AddComponent<Collider2D>().radius = 1f;
        // Swipe lives on its own object but drives the player's Dash.
        Obj("Swipe").AddComponent<Swipe>().dash = player.AddComponent<Dash>();

        // Tutorial
        Obj("TutScript").AddComponent<TutScript>().tutObjs = new[] { Hidden("TutText"), Dummy("Dummy", 4, 0, xpPool), Dummy("Target", 4, 4, xpPool) };

        // Waves
        WaveManager waves = Obj("WaveManager").AddComponent<WaveManager>();
        waves.waveText = Obj("WaveText");
        waves.waveText.AddComponent<TMP_Text>();
        // WaveText carries both the text and the WaveIn animation; the hook set below runs only
        // when that animation completes.
        DOTweenAnimation waveIn = waves.waveText.AddComponent<DOTweenAnimation>();
        waveIn.id = "WaveIn";
        waveIn.onComplete = () => waves.PlayCoroutine("StartWave");
        // Both blueprints share this one list of points at x = -6 and x = 6.
        var points = new List<GameObject> { Obj("SpawnLeft", null, -6, 0), Obj("SpawnRight", null, 6, 0) };
        // Difficulty 1 spawns bouncers with randomSpawns on, and difficulty 2 spawns flyers with
        // it off.
        waves.blueprints = new List<SpawnBlueprint> { Blueprint(1, bouncerPool, true, points), Blueprint(2, flyerPool, false, points) };

        // Classic spawner
        Spawner spawner = Obj("Spawner").AddComponent<Spawner>();
        spawner.p_bouncer = bouncer;
        // The Mine and Missile prefabs exist only for this spawner and get no pool; this spawner
        // takes prefabs, not pools.
        spawner.p_mine = Enemy("Mine");
        spawner.p_flyer = flyer;
        spawner.p_particula = xp;
        spawner.p_missile = Enemy("Missile");
        spawner.p_player = player;
        spawner.c_manager = manager;
    }

    // BG, TrackPlayer and AudioManager, in both scenes.
    static void Common(string track)
    {
        Obj("BG").AddComponent<Image>();
        Obj("TrackPlayer").AddComponent<AudioSource>().clip = new AudioClip { name = track };
        // AudioManager looks sounds up by name, so these names are what scripts pass to Play.
        Obj("AudioManager").AddComponent<AudioManager>().sounds = new[] { Sound("Click"), Sound("Hit") };
    }

    /// <summary>
    /// Each clip is named after its sound, and that name is what Show reports while the sound
    /// plays.
    /// </summary>
    static Sound Sound(string name) => new Sound { name = name, clip = new AudioClip { name = name }, volume = 1f, pitch = 1f };

    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        go.transform.position = new Vector3(x, y, 0);
        // Only the parent link is set; the given position stays as it is.
        if (parent != null) go.transform.SetParent(parent.transform);
        return go;
    }

    static GameObject Hidden(string name)
    {
        GameObject go = Obj(name);
        go.SetActive(false);
        return go;
    }

    static GameObject Enemy(string name)
    {
        GameObject go = Hidden(name);
        go.tag = "Enemy";
        go.AddComponent<Collider2D>();
        return go;
    }

    static GameObject Dummy(string name, float x, float y, ObjPool xpPool)
    {
        GameObject go = Hidden(name);
        go.transform.position = new Vector3(x, y, 0);
        go.AddComponent<Collider2D>();
        TutDummy dummy = go.AddComponent<TutDummy>();
        dummy.xpPool = xpPool;
        // Only the object named Target gets Target set.
        dummy.Target = name == "Target";
        return go;
    }

    static ObjPool Pool(GameObject agent)
    {
        ObjPool pool = ScriptableObject.CreateInstance<ObjPool>();
        pool.agent = agent;
        pool.minSize = 3;
        return pool;
    }

    static SpawnBlueprint Blueprint(int dificuldade, ObjPool pool, bool randomSpawns, List<GameObject> points)
    {
        SpawnBlueprint bp = ScriptableObject.CreateInstance<SpawnBlueprint>();
        bp.dificuldade = dificuldade;
        bp.grupos = new List<SpawnBlueprint.SpawnGroup> { new SpawnBlueprint.SpawnGroup { sourcePool = pool, randomSpawns = randomSpawns, pontos = points, delay = 0.5f } };
        return bp;
    }
}
