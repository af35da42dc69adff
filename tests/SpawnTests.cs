/*
 * Covers both enemy sources: WaveManager waves spawning blueprints through Manager's ObjPools, and
 * the classic Spawner, which raises dificuldade and speed as it spawns, plus pool reuse and
 * contact with the player. Timing is counted in 60-frame seconds after Game loads the scene.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SpawnTests : GameTest
{
    // Enemies that the waves spawned (Spawner keeps its own under Manager).
    static GameObject[] FromPools() => Host.Objects.Where(o => o.activeInHierarchy && o.transform.parent != null
        && (o.transform.parent.gameObject.name == "BouncerPool" || o.transform.parent.gameObject.name == "FlyerPool")).ToArray();

    [Fact]
    public void AfterTheTutorialWavesAnnounceThemselvesSpawnTheirBlueprintsAndSpaceSkips()
    {
        Game();
        Manager m = Find<Manager>();
        TMPro.TMP_Text text = Named("WaveText").GetComponent<TMPro.TMP_Text>();
        Assert.Equal("Wave 1", text.text);
        // Wave 1 sets speed 4; skipping to wave 2 raises it to 5.
        Assert.Equal(4f, m.savedSpeed);
        Assert.Empty(FromPools());
        // About a second in, wave 1's single bouncer appears at x = ±6.
        Tick(61);
        GameObject bouncer = Assert.Single(FromPools());
        Assert.NotNull(bouncer.GetComponent<Enemy_Bouncer>());
        Assert.Equal(6f, System.Math.Abs(bouncer.transform.position.x));
        Host.Press(KeyCode.Space);
        Tick();
        Assert.Equal("Wave 2", text.text);
        Assert.Equal(5f, m.savedSpeed);
    }

    [Fact]
    public void AWavesBlueprintsAddUpToItsNumber()
    {
        Game(tut: 0);
        for (int i = 0; i < 3; i++) { Host.Press(KeyCode.Space); Tick(); }
        // Three Space presses, then 300 frames for the wave to finish spawning; its enemies total
        // 3.
        Tick(300);
        Assert.Equal(3, FromPools().Length);
    }

    [Theory]
    [InlineData(0, 1, 1)]
    [InlineData(1, 2, 2)]
    public void ARandomGroupSpawnsOneAgentAtOnePointAnotherOneAtEachPoint(int blueprint, int wave, int spawned)
    {
        Game(tut: 0);
        WaveManager waves = Find<WaveManager>();
        // Removing index 1 - blueprint keeps only the blueprint under test: 0 removes index 1, 1
        // removes index 0.
        waves.blueprints.RemoveAt(1 - blueprint);
        for (int i = 0; i < wave; i++) { Host.Press(KeyCode.Space); Tick(); }
        Tick(180);
        GameObject[] enemies = FromPools();
        Assert.Equal(spawned, enemies.Length);
        // Distinct x values show each enemy took a different spawn point.
        Assert.Equal(spawned, enemies.Select(e => e.transform.position.x).Distinct().Count());
        Assert.All(enemies, e => Assert.Equal(6f, System.Math.Abs(e.transform.position.x)));
    }

    [Fact]
    public void PoolPrefillsInactiveClonesAndGrowsOnlyWhenAllAreBusy()
    {
        Game(tut: 0);
        ObjPool pool = Find<Manager>().pools[1];
        // Three inactive clones are prefilled under BouncerPool.
        Assert.Equal(3, pool.pool.Count);
        Assert.All(pool.pool, a => Assert.False(a.activeSelf));
        Assert.All(pool.pool, a => Assert.Equal("BouncerPool", a.transform.parent.gameObject.name));
        for (int i = 0; i < 3; i++) pool.SpawnAgent(new Vector3(i, 1, 0));
        Assert.Equal(3, pool.pool.Count);
        // Clones are reused in list order, so the third spawn moved pool[2].
        Assert.Equal(new Vector3(2, 1, 0), pool.pool[2].transform.position);
        pool.SpawnAgent(Vector3.zero);
        // With all three busy, a fourth spawn grows the list.
        Assert.Equal(4, pool.pool.Count);
        pool.pool[1].SetActive(false);
        // Freeing pool[1] lets the next spawn reuse it without growing.
        pool.SpawnAgent(new Vector3(5, 5, 0));
        Assert.Equal(4, pool.pool.Count);
        Assert.True(pool.pool[1].activeSelf);
        Assert.Equal(5f, pool.pool[1].transform.position.x);
    }

    [Fact]
    public void ClassicSpawnerSpawnsDificuldadePlusOneEnemiesAtTheEdgesThenSpeedsUp()
    {
        Game(tut: 0);
        Spawner spawner = Find<Spawner>();
        Tick(61);
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        // Starting at dificuldade 1, the first batch is 1 + 1 = 2 enemies placed off the sides or
        // at the top; dificuldade then reaches 2 and speed 5.
        Assert.Equal(2, enemies.Length);
        Assert.All(enemies, e => Assert.True(System.Math.Abs(e.transform.position.x) >= 10 || e.transform.position.y == 5.5f));
        Assert.Equal(2, spawner.dificuldade);
        Assert.Equal(5f, Find<Manager>().speed);

        spawner.SpawnMissile(new Vector2(1, 2), new Quaternion { z = 1 });
        GameObject missile = Assert.Single(Active("Missile(Clone)"));
        // A 2D position is placed at z = 1, as the XP burst below is too.
        Assert.Equal(new Vector3(1, 2, 1), missile.transform.position);
        Assert.Equal(1f, missile.transform.rotation.z);
        spawner.SpawnDeathParticles(new Vector2(3, 4));
        Assert.Contains(Active("XP(Clone)"), x => x.transform.position.Equals(new Vector3(3, 4, 1)));
    }

    [Theory]
    [InlineData(3, 0, 0)]
    [InlineData(4, 1, 1)]
    [InlineData(7, 1, 2)]
    public void SpawnerLevelsFollowTheDifficultyBands(int dificuldade, int bouncerTop, int flyerTop)
    {
        Game(tut: 0);
        Spawner spawner = Find<Spawner>();
        Tick();
        // Set after one frame so the Spawner has started before the change.
        spawner.dificuldade = dificuldade;
        Tick(60);
        // The next wave, dificuldade + 2 enemies, spawns at dificuldade + 1.
        foreach (GameObject e in GameObject.FindGameObjectsWithTag("Enemy")) e.SetActive(false);
        // Waits dificuldade + 2 seconds so that batch has spawned.
        Tick(60 * (dificuldade + 2));
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        Assert.Equal(dificuldade + 2, enemies.Length);
        // Bands seen: dificuldade 3 gives both level 0, 4 gives both level 1, 7 gives bouncer 1
        // and flyer 2.
        Assert.Equal(bouncerTop, enemies.Select(e => e.GetComponent<Enemy_Bouncer>()).Where(b => b != null).Max(b => (int)b.level));
        Assert.Equal(flyerTop, enemies.Select(e => e.GetComponent<Enemy_Flyer>()).Where(f => f != null).Max(f => (int)f.level));
    }

    [Fact]
    public void PlayerTouchingAnEnemyPlaysHitReallowsDashBurstsXpAndPoolsIt()
    {
        Game(tut: 0);
        // The 60th frame spawns the first enemies, so one more frame after placing the player
        // checks contact.
        Tick(59);
        GameObject enemy = GameObject.FindGameObjectsWithTag("Enemy")[0];
        // Cleared first so the assertion shows the hit reallowed dashing.
        Player.GetComponent<Dash>().dashAllow = false;
        Player.transform.position = enemy.transform.position;
        Tick();
        Assert.False(enemy.activeSelf);
        Assert.True(Plays("Hit"));
        Assert.True(Player.GetComponent<Dash>().dashAllow);
        Assert.Contains(Active("XP(Clone)"), x => x.transform.position.Equals(enemy.transform.position));
    }
}
