/*
 * Drives the Level host by hand, through Frame, Wait and its text Command method, and checks the
 * boss's state, the waypoints it walks, its animation clip, the screens it watches, its vision
 * cone and what the level prints. Console output goes to a StringWriter so that tests can search
 * it for sounds, notifications and warnings. xUnit builds a new instance for each test, so each
 * test starts from its own Level. Parallel runs are disabled because Console.SetOut affects the
 * whole process and the stub scene is one static list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using State = Boss2.Boss2State;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test runs a fresh Boss2 level, started as README's start command starts it.
/// </summary>
public class LevelTests
{
    /// <summary>
    /// Collects everything written to the console during one test, including the "Sound ..." and
    /// notification lines the tests look for.
    /// </summary>
    private readonly StringWriter m_Output = new StringWriter();
    private readonly Level m_Level;

    public LevelTests()
    {
        // Redirected before the level is built, so output written while it is constructed is
        // captured too.
        Console.SetOut(m_Output);
        m_Level = new Level();
    }

    private Boss2 Boss { get { return m_Level.m_Boss; } }

    // Runs frames until done holds, and gives the waypoints that the boss reached meanwhile.
    private List<int> RunUntil(Func<bool> done)
    {
        List<int> reached = new List<int>();
        // The condition is checked before each frame, so if it already holds, no frame runs and
        // the list is empty.
        for (int frame = 0; !done(); ++frame)
        {
            // The 3000-frame cap turns a state that is never reached into a failing assert instead
            // of an endless loop.
            Assert.True(frame < 3000, "the level never got there");
            // Comparing the waypoint before and after each frame records only the value it ends
            // that frame on, so a waypoint passed and left within one frame would not appear.
            int waypoint = m_Level.m_Waypoint;
            m_Level.Frame();
            if (m_Level.m_Waypoint != waypoint)
            {
                reached.Add(m_Level.m_Waypoint);
            }
        }
        return reached;
    }

    private List<int> RunUntil(State state)
    {
        return RunUntil(() => Boss.GetState() == state);
    }

    private string Clip()
    {
        // This reads clipNames at clipId, which still names the clip last played after that clip
        // has finished.
        tk2dAnimatedSprite sprite = Boss.GetComponent<tk2dAnimatedSprite>();
        return sprite.clipNames[sprite.clipId];
    }

    private void KnockOut()
    {
        // A "ko" counts only with the player 80 below the boss, as the first "ko" in the knock-out
        // test shows when it changes nothing. The player is then moved to (100, 900), so every
        // knock-out leaves it at the same spot.
        m_Level.m_Player.transform.position = Boss.transform.position + new Vector3(0, -80, 0);
        m_Level.Command("ko");
        m_Level.m_Player.transform.position = new Vector3(100, 900, 0);
    }

    [Fact]
    public void PatrolWatchesTheScreensInOrderOverShortestPaths()
    {
        m_Level.Command("intro");
        Assert.Equal("2", m_Level.ScreensOn());
        Assert.Equal(180, Boss.GetAngle());
        Assert.Equal("Action_180", Clip());
        string watched = "";
        List<int> walked = new List<int>();
        // Each pass waits for the boss to leave its screen, then to reach the next one, and
        // appends the screens that are on at that point.
        for (int screen = 0; screen < 6; ++screen)
        {
            walked.AddRange(RunUntil(State.BOSS2_GOTOSCREEN));
            walked.AddRange(RunUntil(State.BOSS2_CHECKSCREEN));
            watched += m_Level.ScreensOn();
        }
        Assert.Equal("312132", watched);
        // Screen n is watched from waypoint n: after starting at 2, it goes to 3 [3], to 1 through
        // 2 [2, 1], to 2 [2], to 1 [1], to 3 through 2 [2, 3] and to 2 [2].
        Assert.Equal(new[] { 3, 2, 1, 2, 1, 2, 3, 2 }, walked);

        RunUntil(State.BOSS2_GOTOSCREEN);
        m_Level.Wait(0.5f);
        Transform boss = Boss.transform;
        // Heading 270 has no clip of its own: it plays Walk_090 with the sprite mirrored by a
        // scale x of -1.
        Assert.Equal(-1, boss.localScale.x);
        Assert.Equal(270, Boss.GetAngle());
        Assert.Equal("Walk_090", Clip());
        // While it walks, the boss's depth z is kept equal to its y.
        Assert.Equal(boss.position.y, boss.position.z);
    }

    [Fact]
    public void ServerHitSendsTheBossToTheServerAndBack()
    {
        m_Level.Command("intro");
        m_Level.Command("server 0");
        // A server hit switches the screens off and starts the hit cutscene. The boss only sets
        // off after "goto".
        Assert.Equal("", m_Level.ScreensOn());
        Assert.True(Boss.m_CutsceneServerHit.IsPlaying);
        m_Level.Command("goto");
        // Waypoint 0 is the last one on the walk to server 0, and reaching it prints
        // c_ArrivalName.
        Assert.Equal(0, RunUntil(State.BOSS2_CHECKSERVER).Last());
        Assert.Contains(Level.c_ArrivalName, m_Output.ToString());
        float arrival = m_Level.m_Time;
        RunUntil(State.BOSS2_GOTOSCREENAFTERSERVER);
        // The boss stays at the server for m_CheckServerTime, with up to 0.1 s of slack for the
        // frame step.
        Assert.InRange(m_Level.m_Time - arrival, Boss.m_CheckServerTime, Boss.m_CheckServerTime + 0.1f);
        // The walk back from waypoint 0 to screen 2 goes through 8, 10, 7 and 6.
        Assert.Equal(new[] { 8, 10, 7, 6, 2 }, RunUntil(State.BOSS2_CHECKSCREEN));
        Assert.Equal("2", m_Level.ScreensOn());
    }

    [Fact]
    public void DestroyedServerWinsOverAHitOne()
    {
        m_Level.Command("intro");
        for (int hit = 0; hit < 3; ++hit)
        {
            m_Level.Command("server 1");
        }
        m_Level.Command("server 0");
        // Three hits destroy server 1, and a later hit on server 0 does not undo that.
        Assert.True(m_Level.m_Servers[1].IsDestroyed());
        m_Level.Command("goto");
        List<int> walked = RunUntil(State.BOSS2_CHECKSERVER);
        walked.AddRange(RunUntil(State.BOSS2_CHECKSCREEN));
        // The walk never reaches waypoint 0, where server 0 was checked in the server-hit test, so
        // the boss went to the destroyed server instead.
        Assert.Equal(new[] { 4, 10, 8, 5, 6, 2 }, walked);
    }

    [Fact]
    public void KnockOutStunsTheBossUntilItRecovers()
    {
        m_Level.Command("intro");
        m_Level.Command("ko");
        Assert.Equal(State.BOSS2_CHECKSCREEN, Boss.GetState());

        KnockOut();
        // The knock-out changes the state at once, without a frame, and plays Hit_000, which turns
        // into Stun_000 one second later.
        Assert.Equal(State.BOSS2_DIZZY, Boss.GetState());
        Assert.Equal("Hit_000", Clip());
        Assert.True(m_Level.IsShown("Pop_Dizzy"));
        Assert.False(m_Level.m_Cone.enabled);
        Assert.Equal("", m_Level.ScreensOn());
        m_Level.Wait(1);
        Assert.Equal("Stun_000", Clip());

        RunUntil(() => Boss.GetState() != State.BOSS2_DIZZY);
        // The knock-out happened before any frame ran, so the level time itself measures how long
        // the boss stayed dizzy: m_DizzyTime plus up to 0.2 s of frame slack.
        Assert.InRange(m_Level.m_Time, Boss.m_DizzyTime, Boss.m_DizzyTime + 0.2f);
        Assert.Contains("Sound FX_IG_RECOVER_KO", m_Output.ToString());
        Assert.Equal(State.BOSS2_CHECKSCREEN, Boss.GetState());
        Assert.Equal("2", m_Level.ScreensOn());
        Assert.True(m_Level.m_Cone.enabled);
        Assert.False(m_Level.IsShown("Pop_Dizzy"));

        // Knocked out on the way to the next screen, the boss stops there.
        RunUntil(State.BOSS2_GOTOSCREEN);
        m_Level.Wait(0.2f);
        KnockOut();
        Vector3 stunned = Boss.transform.position;
        m_Level.Wait(1);
        Assert.Equal(stunned, Boss.transform.position);
        Assert.Equal("Stun_000", Clip());
    }

    [Fact]
    public void SpottedPlayerEndsTheGame()
    {
        // Probe sits on the boss's own object, so it also receives the messages sent to that
        // object, such as OnPlayerDetected, as well as the three notifications.
        Probe probe = Boss.gameObject.AddComponent<Probe>();
        foreach (string name in new[] { "OnDisableInteractions", "OnDisableInventory", "OnPauseGame" })
        {
            NotificationCenter.DefaultCenter.AddObserver(probe, name);
        }
        m_Level.Command("intro");
        RunUntil(State.BOSS2_GOTOSCREEN);
        m_Level.Wait(0.2f);
        // By this point the boss is walking, and this spot lies inside its cone, so a single frame
        // is enough to spot the player.
        m_Level.m_Player.transform.position = new Vector3(1000, 750, 0);
        m_Level.Frame();
        Assert.True(m_Level.IsShown("Pop_GameOver"));
        Assert.True(m_Level.IsShown("VisionConeBoss2"));
        // The order matters: the detection message comes first, then the three notifications in
        // the order they are posted.
        Assert.Equal(" OnPlayerDetected OnDisableInteractions OnDisableInventory OnPauseGame", probe.m_Received);
        Assert.Contains("Sound FX_IG_PNJ_GAMEOVER", m_Output.ToString());
        Assert.Contains("OnGameOver", m_Output.ToString());

        Vector3 boss = Boss.transform.position;
        m_Level.Command("player 100 100");
        // Waiting one second past the delay before game over shows that neither the boss nor the
        // player moves. The player ignores the "player" command, and GameOverGUI is displayed only
        // once.
        m_Level.Wait(GameParameters.Params.m_VCDelayBeforeGameOver + 1);
        Assert.Equal(boss, Boss.transform.position);
        Assert.Equal(new Vector3(1000, 750, 0), m_Level.m_Player.transform.position);
        Assert.Single(Regex.Matches(m_Output.ToString(), "OnDisplayScreen GameOverGUI"));
    }

    [Fact]
    public void ConeIsDrawnOnlyWhenDisplayed()
    {
        LineRenderer line = (LineRenderer)Object.FindObjectOfType(typeof(LineRenderer));
        Assert.Equal(11, line.positions.Length);
        Assert.All(line.positions, position => Assert.Equal(-100, position.z));
        // The boss looks down from (600, 800) and the apex is 40 behind it: the arc's middle lies
        // m_Radius ahead of the apex.
        Assert.Equal(600, line.positions[7].x, 3);
        Assert.Equal(440, line.positions[7].y, 3);
        m_Level.m_Cone.m_DisplayCone = false;
        m_Level.Frame();
        // With m_DisplayCone off, the next frame leaves the line with no points at all.
        Assert.Empty(line.positions);
    }

    [Fact]
    public void CheckpointResetPutsTheLevelBack()
    {
        m_Level.Command("intro");
        m_Level.Command("server 0");
        KnockOut();
        // Resetting to the initial state clears, in one call, the server-hit cutscene, the
        // knock-out, the screens and the dizzy pop-up.
        m_Level.m_DynamicSave.ResetToInitialState();
        Assert.Equal(State.BOSS2_CHECKSCREEN, Boss.GetState());
        Assert.Equal(new Vector3(600, 800, 800), Boss.transform.position);
        Assert.Equal("", m_Level.ScreensOn());
        Assert.False(m_Level.IsShown("Pop_Dizzy"));
        Assert.True(m_Level.m_Cone.enabled);
        Assert.False(Boss.m_CutsceneServerHit.IsPlaying);
        Assert.Equal(0, Boss.m_CutsceneServerHit.RunningTime);

        // A knock-out after the reset still leads to dizziness and then recovery.
        KnockOut();
        RunUntil(() => Boss.GetState() != State.BOSS2_DIZZY);
        Assert.Equal(State.BOSS2_CHECKSCREEN, Boss.GetState());

        m_Level.m_Player.transform.position = new Vector3(600, 900, 0);
        m_Level.Frame();
        Assert.True(m_Level.IsShown("Pop_GameOver"));
        KnockOut();
        // After the "reset" command, the game-over pop-up and the drawn cone are hidden, and the
        // next line shows that the player can be spotted again.
        m_Level.Command("reset");
        Assert.False(m_Level.IsShown("Pop_GameOver"));
        Assert.False(m_Level.IsShown("VisionConeBoss2"));
        m_Level.m_Player.transform.position = new Vector3(600, 600, 0);
        m_Level.Frame();
        Assert.True(m_Level.IsShown("Pop_GameOver"));
    }

    [Fact]
    public void UnlockEventsAreHandedOnToTheNavPaths()
    {
        m_Level.Command("post OnUnlockPNJ1");
        m_Level.Command("post OnUnlockPNJ2");
        Assert.Contains("OnNavPathReceiveEvent Start_Loop_1", m_Output.ToString());
        Assert.Contains("OnNavPathReceiveEvent Start_Loop_2", m_Output.ToString());
    }

    [Theory]
    [InlineData(1, 3, new[] { 1, 2, 3 })]
    [InlineData(3, 0, new[] { 3, 2, 4, 10, 8, 0 })]
    public void ShortestPathCostsTheSquaredLengthOfItsLinks(int start, int end, int[] expected)
    {
        // From 1 to 3, the straight link is as long as the two through 2, but costs twice as much.
        // A point with no links is left unreached.
        GraphPoint[] points = m_Level.m_Points.Append(new GameObject("Point_Unlinked").AddComponent<GraphPoint>()).ToArray();
        // The unlinked point is appended to the end of the level's points, so their indexes stay
        // the same and the expected lists can use them.
        Boss2Path path = new DijkstraGraph().ComputePath(ref points, points[start], points[end]);
        Assert.Equal(expected, path.m_Points.Select(point => Array.IndexOf(points, point)));
    }

    [Theory]
    [InlineData(600, 820, false)]
    [InlineData(600, 430, false)]
    [InlineData(830, 647, false)]
    [InlineData(420, 520, false)]
    [InlineData(600, 600, true)]
    public void ConeMissesAPlayerBehindOutOfReachOrSightOrInGodMode(float x, float y, bool godMode)
    {
        // The boss looks down from (600, 800); the apex is at (600, 840). In turn: behind the boss
        // though ahead of the apex, beyond m_Radius from the apex, 50 degrees off, behind the wall,
        // and in plain sight but in god mode.
        m_Level.m_GameManager.m_GodMode = godMode;
        m_Level.m_Player.transform.position = new Vector3(x, y, 0);
        // One frame is enough for a spotted player to show the game-over pop-up, so checking for
        // its absence after one frame is meaningful.
        m_Level.Frame();
        Assert.False(m_Level.IsShown("Pop_GameOver"));
    }

    [Fact]
    public void GameOverStopsTheWalk()
    {
        m_Level.Command("intro");
        RunUntil(State.BOSS2_GOTOSCREEN);
        m_Level.Wait(0.2f);
        Vector3 boss = Boss.transform.position;
        m_Level.Command("post OnGameOver");
        m_Level.Wait(1);
        // After OnGameOver, the boss stays where it was, even though it was walking.
        Assert.Equal(boss, Boss.transform.position);
    }

    [Fact]
    public void HitAfterDizzyCutscenePlaysOncePerReset()
    {
        List<bool> played = new List<bool>();
        m_Level.Command("intro");
        for (int server = 0; server < 3; ++server)
        {
            // The reset comes before the third knock-out, so that hit shows whether the cutscene
            // has been re-armed.
            if (server == 2)
            {
                m_Level.Command("reset");
            }
            KnockOut();
            m_Level.Command("server " + server);
            RunUntil(State.BOSS2_CHECKSERVER);
            played.Add(Boss.m_CutsceneServerHitAfterDizzy.IsPlaying);
            // The cutscene is stopped by hand so the next pass checks a fresh start and not one
            // still playing.
            Boss.m_CutsceneServerHitAfterDizzy.Stop();
            RunUntil(State.BOSS2_CHECKSCREEN);
        }
        // The hit-after-dizzy cutscene plays on the first such hit, not on the second, and again
        // after a reset.
        Assert.Equal(new[] { true, false, true }, played);
    }

    [Fact]
    public void DestroyedServersCountChoosesTheCutsceneAfterDizzy()
    {
        m_Level.Command("intro");
        KnockOut();
        for (int hit = 0; hit < 6; ++hit)
        {
            // Integer division gives 0, 0, 0, 1, 1, 1, so both servers get three hits and both are
            // destroyed.
            m_Level.Command("server " + hit / 3);
        }
        RunUntil(State.BOSS2_CHECKSERVER);
        // With two servers destroyed, only the entry at index 1 plays, and the plain
        // hit-after-dizzy cutscene stays off.
        Assert.Equal(new[] { false, true, false }, Boss.m_CutsceneServerDestroyedAfterDizzy.Select(cutscene => cutscene.IsPlaying));
        Assert.False(Boss.m_CutsceneServerHitAfterDizzy.IsPlaying);
    }

    [Fact]
    public void MissingServerCutsceneIsWarnedOf()
    {
        Boss.m_CutsceneServerHit = null;
        m_Level.Command("server 0");
        Assert.Contains("Warning: No Attached Cutscene for server hit", m_Output.ToString());
    }
}
