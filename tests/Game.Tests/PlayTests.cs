/*
 * Drives whole rounds of the game through a scripted command host and checks the sound, SDK and
 * screen lines it logs, alongside the live scene objects and the saved player data. Each test
 * starts a fresh game with Game.Start and disposes it at the end. Gestures are sent as text
 * commands such as "drag", "wait" and "tap", and each Run call returns the log those commands
 * produced. The static helpers look up scene components and parse that log. Restart reloads the
 * game from saved data, so checks made after it show what was persisted.
 */
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests
{
    static PlayerControll Ball => Game.Find<PlayerControll>();
    static PlayerData Data => Game.Find<PlayerData>();
    static T[] All<T>() where T : Component => UnityEngine.Object.FindObjectsOfType<T>();
    /// <summary>
    /// Matches on exact float equality, so it relies on level pieces being placed at whole-number
    /// heights.
    /// </summary>
    static T At<T>(float y) where T : Component => All<T>().First(c => c.transform.position.y == y);
    static T Ui<T>(string name) where T : Component =>
        GameObject.Find("/UIRoot").GetComponentsInChildren<T>(true).First(c => c.name == name);
    /// <summary>
    /// Returns the digit after each "Sound: CollectItem" line in log order, so a log containing
    /// CollectItem3 then CollectItem4 gives [3, 4].
    /// </summary>
    static int[] Collects(string log) => Regex.Matches(log, @"Sound: CollectItem(\d)").Select(m => int.Parse(m.Groups[1].Value)).ToArray();

    /// <summary>
    /// Switches level by typing the number into the debug panel's level field and pressing its
    /// switch button, the same path a player of a debug build would take.
    /// </summary>
    static Game Level(int n)
    {
        var g = Game.Start();
        g.Run("type MainUI/Debug/levelid " + n, "click MainUI/Debug/SwitchLevel");
        return g;
    }

    [Fact]
    public void StartBuildsTheSavedLevelAndHangsTheBallInWood()
    {
        using var g = Game.Start();
        Assert.Contains("SDK openBannerADBottom", g.All);
        Assert.Contains("SDK startLevel level_1", g.All);
        var screen = g.Run("screen");
        foreach (var line in new[] { "Progress/left/Text: 01", "Progress/right/Text: 02", "BestScore/score: 0", "Gold/Text: 0", "helptxt: Pull down" })
            Assert.Contains("MainUI/" + line, screen);
        Assert.Contains("Ball: BallState_Start, height 2.00", screen);
        Assert.Equal((9, 4, 2, 1), (All<BaseBlock>().Length, All<CoinControll>().Length, All<branch>().Length, All<EndPoint>().Length));
        Assert.True(GameObject.Find("Chest(Clone)").activeInHierarchy && GameObject.Find("LeftLeg").activeInHierarchy);
        Assert.NotNull(GameObject.Find("Hole(Clone)"));
        Assert.Equal(0f, Ball.transform.parent.position.y);

        // Writes progress straight into player data, then restarts so the next screen shows what
        // was saved: coins 7, best 40 and the following level.
        Data.AddCoin(7);
        Data.SetBestScore(40);
        Data.NextLevel();
        g.Restart();
        screen = g.Run("screen");
        Assert.Contains("SDK startLevel level_2", g.All);
        foreach (var line in new[] { "Progress/left/Text: 02", "Progress/right/Text: 03", "BestScore/score: 40", "Gold/Text: 7" })
            Assert.Contains("MainUI/" + line, screen);
        // The pull-down hint is expected only on the first level.
        Assert.DoesNotContain("helptxt", screen);
    }

    [Fact]
    public void LaunchFliesTheBallUpWithTheCameraAndHidesTheMenu()
    {
        using var g = Game.Start();
        var camera = Game.Find<CameraControll>().transform;
        // A 300-pixel drag releases the ball, and after 0.8 seconds it should be about 10 to 11.5
        // units up with the camera above it.
        Assert.Contains("Sound: release", g.Run("drag 300", "wait 0.8"));
        Assert.Equal(BallState.BallState_Run, Ball.GetBallState());
        Assert.InRange(Ball.GetBallPosition().y, 10f, 11.5f);
        Assert.True(camera.position.y > 12f);
        // The progress bar fill is expected to lie between 0.1 and 0.5 at this height.
        Assert.InRange(Ui<Image>("progress").fillAmount, 0.1f, 0.5f);
        var screen = g.Run("screen");
        Assert.DoesNotContain("BestScore", screen);
        Assert.DoesNotContain("helptxt", screen);
        Assert.False(Ui<Button>("StoreButton").gameObject.activeSelf || Ui<Button>("SettingButton").gameObject.activeSelf);
    }

    [Fact]
    public void APullAtMinForceIsIgnoredWhileTheFingerFollowsThePointer()
    {
        using var g = Game.Start();
        // Presses at the screen centre and then 40 pixels lower, so the finger marker should move
        // down by the same 40 pixels.
        var middle = new Vector3(MainScene.ScreenWidth / 2, MainScene.ScreenHeight / 2, 0);
        var finger = Ui<Image>("finger");
        EngineHost.SetPointer(middle, true);
        g.Wait(0.05f);
        EngineHost.SetPointer(middle + Vector3.down * 40, true);
        g.Wait(0.05f);
        Assert.True(finger.gameObject.activeSelf);
        Assert.Equal(-40f, finger.rectTransform.anchoredPosition.y, 2);
        EngineHost.SetPointer(middle + Vector3.down * 40, false);
        g.Wait(0.05f);
        Assert.False(finger.gameObject.activeSelf);
        // A 40-pixel drag is at or below the launch threshold and leaves the ball at its start
        // height of 2, while 41 pixels launches it, which places the minimum force between the
        // two.
        Assert.DoesNotContain("Sound: release", g.Run("drag 40", "wait 0.5"));
        Assert.Equal(2f, Ball.GetBallPosition().y, 3);
        Assert.Contains("Sound: release", g.Run("drag 41", "wait 0.2"));
        Assert.Equal(BallState.BallState_Run, Ball.GetBallState());
    }

    [Fact]
    public void AStabCatchesTheBallInWoodAndScores()
    {
        using var g = Game.Start();
        // Launch, wait one second for the ball to reach the first wooden piece, then tap to stab
        // it.
        var log = g.Run("drag 300", "wait 1", "tap", "wait 0.2", "screen");
        Assert.Contains("Sound: hiton", log);
        Assert.Contains("Ball: BallState_AddForce, height 12.", log);
        // A second hole appears where the ball sticks, in addition to the one present at the
        // start.
        Assert.Equal(2, All<Transform>().Count(t => t.name == "Hole(Clone)"));
        Assert.Contains("MainUI/CurrentScore: 5", log);
        Assert.Contains("MainUI/GetScore: +5", log);
        Assert.Equal(5, Data.GetBestScore());
    }

    [Fact]
    public void SlowStabsArePerfectWithACombo_AFasterOneIsGreat_TheBestScoreIsKept()
    {
        using var g = Game.Start();
        // Each stab uses a drag strength and a wait before tapping, then captures the screen. Both
        // values decide where the ball meets the wood and therefore the grade it gets.
        string Stab(int drag, float wait) => g.Run("drag " + drag, "wait " + wait, "tap", "wait 0.3", "screen");
        // A gentle 100-pixel stab is graded perfect. Repeating it builds a combo that scales the
        // score by the combo count: 10, then 20 (x2), then 30 (x3).
        Assert.Contains("MainUI/GetScore: +10", Stab(100, 0.5f));
        Assert.Equal("perfect", Ui<Image>("Grade").sprite.name);
        var screen = Stab(100, 0.5f);
        Assert.Contains("MainUI/GetScore: +20", screen);
        Assert.Contains("MainUI/Grade/Text: x2", screen);
        screen = Stab(100, 0.5f);
        Assert.Contains("MainUI/GetScore: +30", screen);
        Assert.Contains("MainUI/Grade/Text: x3", screen);
        // A 200-pixel stab is graded good, scores only 5 and clears the combo text. That makes the
        // total 10 + 20 + 30 + 5 = 65, which becomes the best score.
        screen = Stab(200, 0.5f);
        Assert.Contains("MainUI/GetScore: +5", screen);
        Assert.Contains("MainUI/Grade/Text: \n", screen);
        Assert.Equal("good", Ui<Image>("Grade").sprite.name);
        Assert.Contains("MainUI/CurrentScore: 65", screen);
        Assert.Equal(65, Data.GetBestScore());

        g.Restart();
        Assert.Contains("MainUI/BestScore/score: 65", g.Run("screen"));
        // A new round scores 5, which is below the stored 65, so the best score stays unchanged.
        Assert.Contains("MainUI/CurrentScore: 5", Stab(300, 1f));
        Assert.Equal(65, Data.GetBestScore());
    }

    [Fact]
    public void AStabOnStoneBouncesOffAndTheBallKeepsFalling()
    {
        using var g = Game.Start();
        // The first stab sticks into the wood. Relaunching and tapping 0.2 seconds later strikes
        // the stone piece above it.
        g.Run("drag 300", "wait 1", "tap", "drag 300", "wait 0.2");
        var log = g.Run("tap");
        Assert.Contains("Sound: hit", log);
        Assert.DoesNotContain("hiton", log);
        // The ball should be between 14 and 16 when the stone hit registers, and 0.4 seconds later
        // it must be at least half a unit lower and still in flight. The best score stays at the 5
        // from the first stab.
        var y = Ball.GetBallPosition().y;
        Assert.InRange(y, 14f, 16f);
        g.Wait(0.4f);
        Assert.Equal(BallState.BallState_Run, Ball.GetBallState());
        Assert.True(Ball.GetBallPosition().y < y - 0.5f);
        Assert.Equal(5, Data.GetBestScore());
    }

    [Fact]
    public void AStabOnACrateBreaksIt_OnADeadZoneFailsTheLevel()
    {
        using var g = Level(2);
        // The crate sits at height 4 on level 2. A 160-pixel drag followed by a tap after 0.8
        // seconds lands the stab on it.
        var crate = All<Crate>().First(c => c.transform.position.y == 4);
        Assert.Contains("Sound: broken", g.Run("drag 160", "wait 0.8", "tap"));
        // A broken crate swaps its whole model for the fragment model, and the ball keeps flying.
        Assert.False(crate.WholeBase.activeInHierarchy);
        Assert.True(crate.FragBase.activeInHierarchy);
        Assert.Equal(BallState.BallState_Run, Ball.GetBallState());

        // Rebuilding level 2 gives a fresh attempt. A stronger drag then stabs a dead zone, which
        // fails the level and kills the ball.
        g.Run("click MainUI/Debug/SwitchLevel");
        var log = g.Run("drag 200", "wait 1", "tap", "screen");
        Assert.Contains("SDK failLevel level_2", log);
        Assert.Contains("FailUI/Title", log);
        Assert.Equal(BallState.BallState_Dead, Ball.GetBallState());
    }

    [Fact]
    public void CoinsGlassAndTheScoreRingOnThePathArePickedUp()
    {
        using var g = Game.Start();
        var log = g.Run("drag 300", "wait 1", "tap", "screen");
        var sounds = Collects(log);
        Assert.Equal(2, sounds.Length);
        // The two coins on the path play consecutive CollectItem sounds, the second index being
        // one higher than the first.
        Assert.Equal(sounds[0] + 1, sounds[1]);
        Assert.Contains("MainUI/Gold/Text: 2", log);
        var glass = All<Glass>().Single();
        Assert.Single(All<ScoreRingControll>());
        // The second launch smashes the glass and takes the level's only score ring, so no ring
        // remains.
        Assert.Contains("Sound: glassbroken", g.Run("drag 300", "wait 1"));
        Assert.False(glass.WholeBase.activeInHierarchy);
        Assert.True(glass.FragBase.activeInHierarchy);
        Assert.Empty(All<ScoreRingControll>());

        g.Restart();
        // Collected gold is saved, so it survives the restart.
        Assert.Contains("MainUI/Gold/Text: 2", g.Run("screen"));
    }

    [Fact]
    public void ACoinIsCollectedOnceWhenTheBallPassesItTwice()
    {
        using var g = Game.Start();
        // A 182-pixel drag carries the ball up past a coin and back down past it again. Only one
        // collect sound and one coin are expected.
        Assert.Single(Collects(g.Run("drag 182", "wait 1.2")));
        Assert.Equal(1, Data.GetCoin());
    }

    [Fact]
    public void MovingPiecesSlide_ATakenCoinStops_TheCheckpointActivates()
    {
        using var g = Level(2);
        var coin = At<CoinControll>(14).transform;
        // Holds one block, two coins and a score ring from level 2. Their starting x values are
        // recorded so the test can check that each of them has slid sideways.
        var movers = new[] { At<BaseBlock>(16).transform, coin, At<CoinControll>(17).transform, At<ScoreRingControll>(25).transform };
        var x0 = movers.Select(t => t.position.x).ToArray();
        var checkpoint = Game.Find<CheckPoint>();
        g.Run("drag 300", "wait 1", "tap");
        Assert.All(movers.Zip(x0), m => Assert.NotEqual(m.Second, m.First.position.x));
        Assert.False(checkpoint.box.enabled);

        // The second launch collects the moving coin at height 14. Its x position must stay fixed
        // afterwards, and the checkpoint collider turns on later.
        Assert.NotEmpty(Collects(g.Run("drag 300", "wait 0.4")));
        var x = coin.position.x;
        g.Wait(0.3f);
        Assert.Equal(x, coin.position.x);
        g.Wait(0.3f);
        Assert.True(checkpoint.box.enabled);
    }

    [Fact]
    public void OnlyInATypeTwoLevelDoPiecesFarBelowTheBallBreakOrFall()
    {
        using var g = Game.Start();
        g.Run("drag 300", "wait 1");
        // On level 1 a launch leaves the block at height 0 intact, and every branch stays
        // kinematic.
        Assert.False(At<BaseBlock>(0).FragBase.activeSelf);
        Assert.True(All<branch>().All(b => b.GetComponent<Rigidbody>().isKinematic));

        // Level 3 has level type 2. The test expects the notice text to be set when it loads.
        var screen = g.Run("type MainUI/Debug/levelid 3", "click MainUI/Debug/SwitchLevel", "screen");
        Assert.Contains("MainUI/Notice: ", screen);
        g.Run("drag 300", "wait 1");
        // After a launch on level 3, the pieces at heights 0, 4 and 6 have broken while the block
        // at 9 is still whole, and the branch right of centre becomes a physics body that falls.
        Assert.True(At<BaseBlock>(0).FragBase.activeSelf && At<Metal>(4).FragBase.activeSelf && At<TargetBlock>(6).FragBase.activeSelf);
        Assert.False(At<BaseBlock>(9).FragBase.activeSelf);
        Assert.False(All<branch>().First(b => b.transform.position.x > 0).GetComponent<Rigidbody>().isKinematic);
        var metal = At<Metal>(4);
        g.Wait(3f);
        // Unity's overloaded == reports a destroyed component as null, so this checks that the
        // fallen metal piece was destroyed within three seconds.
        Assert.True(metal == null);
    }

    [Fact]
    public void ReachingTheEndRingWins_TheChestPays_LevelTwoIsBuiltAndSaved()
    {
        using var g = Game.Start();
        // Four launch-and-stab cycles climb level 1 up to the end ring.
        var log = g.Run(Enumerable.Repeat(new[] { "drag 300", "wait 1", "tap" }, 4).SelectMany(c => c).ToArray());
        Assert.Contains("Sound: victory", log);
        g.Wait(3f);
        Assert.Equal(BallState.BallState_GetBonus, Ball.GetBallState());
        var coins = Data.GetCoin();
        log = g.Run("tap", "wait 5", "screen");
        // Tapping at the bonus stage opens the chest, which pays 5 coins and plays CollectItem8
        // once per coin. The game then finishes level 1, then builds and saves level 2.
        Assert.Equal(coins + 5, Data.GetCoin());
        Assert.Equal(5, Regex.Matches(log, "Sound: CollectItem8").Count);
        Assert.Contains("SDK finishLevel level_1", log);
        Assert.Contains("SDK startLevel level_2", log);
        Assert.Contains("MainUI/Progress/left/Text: 02", log);
        Assert.Contains("MainUI/Progress/right/Text: 03", log);
        Assert.Contains("Ball: BallState_Start, height 2.00", log);

        g.Restart();
        Assert.Contains("MainUI/Progress/left/Text: 02", g.Run("screen"));
    }

    [Fact]
    public void EveryTenthLevelPassedPlaysAnAdAndChangesTheBackground_AChestPaysAtLeastOne()
    {
        using var g = Game.Start();
        var background = Game.Find<GameData>().BGRoot.transform;
        var before = background.GetChild(0).name;
        // Jumping to level 9 and passing it twice covers levels 9 and 10. Only passing the tenth
        // level plays an interstitial ad and replaces the single background child.
        Data.DebugSwithLevel(9);
        Game.Find<MyGameManager>().OnLevelPassed();
        g.Wait(0.1f);
        var log = g.Since();
        Assert.Contains("SDK finishLevel level_9", log);
        Assert.DoesNotContain("showInterstitialVideoAd", log);
        Assert.Equal(before, background.GetChild(0).name);
        Game.Find<MyGameManager>().OnLevelPassed();
        g.Wait(0.1f);
        log = g.Since();
        Assert.Contains("SDK finishLevel level_10", log);
        Assert.Contains("SDK showInterstitialVideoAd success", log);
        Assert.Equal(1, background.childCount);
        Assert.NotEqual(before, background.GetChild(0).name);

        var maker = Game.Find<LevelMaker>();
        // The bonus gold count is private, so it is set to zero through reflection. Writing the
        // copy back makes the change reach the maker even if LevelInfo is a value type.
        var field = typeof(LevelMaker).GetField("currentLevelInfo", BindingFlags.NonPublic | BindingFlags.Instance);
        var info = (LevelInfo)field.GetValue(maker);
        info.LevelBonusGoldNum = 0;
        field.SetValue(maker, info);
        var coins = Data.GetCoin();
        // Even with zero bonus gold, the chest pays one coin.
        Ball.ShowCoin();
        g.Wait(0.5f);
        Assert.Equal(coins + 1, Data.GetCoin());
    }

    [Fact]
    public void FallingToTheFloorFails_RestartRebuildsTheLevelWithScoreZero()
    {
        using var g = Game.Start();
        // After one stab, a second launch with no stab lets the ball fall to the floor within five
        // seconds. This fails the level, and the interstitial ad reports failure.
        var log = g.Run("drag 300", "wait 1", "tap", "drag 300", "wait 5", "screen");
        Assert.Contains("SDK failLevel level_1", log);
        Assert.Contains("SDK showInterstitialVideoAd failed", log);
        Assert.Contains("Sound: defeat", log);
        Assert.Contains("FailUI/Title: Failed", log);
        // The restart button starts level 1 again with the score back to 0 and the ball at its
        // start height.
        Assert.Contains("SDK startLevel level_1", g.Run("click FailUI/Restart"));
        log = g.Run("screen");
        Assert.Contains("MainUI/CurrentScore: 0", log);
        Assert.Contains("Ball: BallState_Start, height 2.00", log);
        Assert.DoesNotContain("FailUI/", log);
    }
}
