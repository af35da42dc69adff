/*
 * Drives the Player through swipes and held touches and checks dashing, the tutorial dummy and
 * target, and XP particles that feed score and life back to Manager.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : GameTest
{
    [Fact]
    public void QuickSwipeDashesOnceAndLongerHoldMovesByTheFingersSideUntilRelease()
    {
        Game();
        Dash dash = Player.GetComponent<Dash>();
        // A quick right swipe dashes the player to x = 4.
        Swipe(100, 0);
        Assert.Equal(4f, Player.transform.position.x, 3);
        Assert.False(dash.dashAllow);
        // dashAllow is still false, so the left swipe leaves x at 4.
        Swipe(-100, 0);
        Assert.Equal(4f, Player.transform.position.x, 3);
        Tick(20);

        Touch(TouchPhase.Began, 0, 0);
        Touch(TouchPhase.Moved, -50, 0);
        // Nine frames after Moved the player has not moved yet; by thirty-nine more it has, so
        // holding takes effect in between.
        Tick(9);
        Assert.Equal(4f, Player.transform.position.x, 3);
        Tick(30);
        Touch(TouchPhase.Ended, -50, 0);
        float x = Player.transform.position.x;
        // The hold drifts left toward the finger's side, ending between 1 and 3.
        Assert.InRange(x, 1f, 3f);
        Tick(30);
        // After release the position stays exactly put.
        Assert.Equal(x, Player.transform.position.x);
    }

    [Fact]
    public void TutorialDummyHitPlaysHitReallowsDashAndBurstsXpThenTheTargetEndsIt()
    {
        Game(tut: 0);
        Tick();
        Assert.True(Named("TutText").activeSelf);
        Swipe(100, 0);
        Assert.True(Plays("Hit"));
        Assert.True(Player.GetComponent<Dash>().dashAllow);
        Assert.False(Named("Dummy").activeSelf);
        Assert.Single(Active("XP(Clone)"));
        Swipe(0, 100);
        Assert.Equal(1, PlayerPrefs.GetInt("Tut"));
        Assert.False(Named("TutText").activeSelf);
        Assert.False(Named("Target").activeSelf);
    }

    [Theory]
    [InlineData(0, true)]
    [InlineData(1, false)]
    public void PlainDummyComesBackAfterTwoSecondsOnlyWhileTheTutorialIsUnfinished(int tut, bool back)
    {
        Game(tut: 0);
        Swipe(100, 0);
        Player.transform.position = Vector3.zero;
        PlayerPrefs.SetInt("Tut", tut);
        // 115 frames (about 1.92 s) the dummy is still away; by 125 (about 2.08 s) it is back only
        // when Tut is 0.
        Tick(115);
        Assert.False(Named("Dummy").activeSelf);
        Tick(10);
        Assert.Equal(back, Named("Dummy").activeSelf);
    }

    [Fact]
    public void XpScattersThenReachesThePlayerAddingLifeAndScoreAndReturnsToItsPool()
    {
        Game(tut: 0);
        Manager m = Find<Manager>();
        // Drain is zeroed so every point of life gained comes from the XP.
        m.drainRate = 0;
        m.playerLife = 50;
        m.scoreMulti = 2;
        Swipe(100, 0);
        Player.transform.position = Vector3.zero;
        GameObject xp = Active("XP(Clone)")[0];
        Tick(15);
        Assert.Equal(0, m.score);
        // After 15 frames the burst holds 10 particles and has added no score.
        Assert.Equal(10, xp.GetComponent<ParticleSystem>().particleCount);
        Tick(240);
        // 10 points of score times multiplier 2 gives 20, and life rises 50 to 60.
        Assert.Equal(20, m.score);
        Assert.Equal(60, m.playerLife);
        Assert.False(xp.activeSelf);
        Assert.Contains(xp, m.pools[0].pool);
    }
}
