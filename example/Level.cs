/*
 * Builds a Boss2 test scene in code and then drives it frame by frame from text commands. The
 * constructor destroys each GameObject already present and registers hidden prefabs and one clip
 * per FXSoundType in Resources. It then lays out an 11-point waypoint graph, three servers, a
 * control screen with six TV children, the managers, the player, and the boss with its cutscenes
 * and vision cone. Last, it subscribes a LevelLog and runs one frame. Frame imitates Unity's loop,
 * and Command turns one input line into a call on the boss, a server, the player, the save or the
 * notification center. Report prints a summary whenever it differs from the previous one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The engine's part for the Boss2 level: builds its scene as the inspector would set it, runs the
/// frames as Unity does, and carries out the commands that stand for the player's input and the
/// cutscenes' events.
/// </summary>
public class Level
{
    /// <summary>
    /// Fixed step: Time.deltaTime is set to it once and m_Time grows by it each Frame, so Wait(1)
    /// runs 30 frames.
    /// </summary>
    public const float  c_FrameTime     = 1.0f / 30.0f;
    /// <summary>
    /// Passed to MoveBossToServerHit by the goto command and also observed by LevelLog, so the
    /// boss's arrival gets printed.
    /// </summary>
    public const string c_ArrivalName   = "OnBossAtServer";

    /// <summary>
    /// Row i holds the x, y of Point_i; the row count must equal the length of m_Points, because
    /// the constructor indexes both with the same i.
    /// </summary>
    private static readonly float[,] c_PointPositions = { { 400, 0 }, { 200, 800 }, { 600, 800 }, { 1000, 800 },
        { 800, 600 }, { 400, 300 }, { 400, 600 }, { 600, 500 }, { 600, 150 }, { 800, 0 }, { 800, 320 } };
    /// <summary>
    /// Each row is an undirected edge: row {0, 8} makes Point_8 a neighbour of Point_0 and Point_0
    /// a neighbour of Point_8, and a repeated row would list a neighbour twice.
    /// </summary>
    private static readonly int[,] c_Links = { { 0, 8 }, { 8, 10 }, { 10, 7 }, { 7, 6 }, { 6, 2 }, { 4, 10 }, { 8, 5 },
        { 5, 6 }, { 9, 8 }, { 5, 7 }, { 7, 4 }, { 4, 2 }, { 1, 2 }, { 2, 3 }, { 1, 3 } };

    public Boss2                m_Boss;
    public BossVisionCone       m_Cone;
    public GraphPoint[]         m_Points        = new GraphPoint[11];
    public ControlScreen        m_ControlScreen;
    public ServerInteraction[]  m_Servers       = new ServerInteraction[3];
    public MovingObject         m_Player;
    public GameManager          m_GameManager;
    public DynamicSave          m_DynamicSave;
    public float                m_Time          = 0.0f;
    /// <summary>
    /// Starts at 2 because the boss is placed on Point_2; Report keeps the old value while the boss
    /// is between points.
    /// </summary>
    public int                  m_Waypoint      = 2;
    /// <summary>
    /// Behaviours already given Start, so Frame calls Start once for each and calls Update only
    /// after it.
    /// </summary>
    private HashSet<MonoBehaviour> m_Started    = new HashSet<MonoBehaviour>();
    /// <summary>
    /// Null at first, so the first Report always prints.
    /// </summary>
    private string              m_LastReport    = null;

    /// <summary>
    /// Unloads the scene that was running, builds the level's and runs its first frame.
    /// </summary>
    public Level()
    {
        foreach (Object old in Object.FindObjectsOfType(typeof(GameObject)))
        {
            Object.Destroy(old);
        }
        // Set before any behaviour runs, so every Update sees exactly c_FrameTime.
        Time.deltaTime = c_FrameTime;
        Prefab<IconDizzy>("Pop_Dizzy");
        Prefab<IconAlarm>("Pop_GameOver");
        // Prefab names the object after the path's last part, so this one is VisionConeBoss2,
        // which IsShown later looks for.
        Prefab<Flash>("Prefabs/VisionConeBoss2");
        // Uses the same "Sounds/" path that SoundHelper loads, so every sound finds a clip named
        // after its value.
        foreach (SoundType.FXSoundType sound in Enum.GetValues(typeof(SoundType.FXSoundType)))
        {
            Resources.Add("Sounds/" + sound, new AudioClip { name = sound.ToString() });
        }

        GameObject root = new GameObject("Level");
        Grid grid = Child(root, "GroundLayer").AddComponent<Grid>();
        // 12 by 10 cells with one wall at (4, 6); at the default cell size of 100, and with the
        // ground object at the origin, that covers x 400..500 and y 600..700.
        grid.m_Walls = new bool[12, 10];
        grid.m_Walls[4, 6] = true;
        GameObject characters = Child(root, "Characters");

        // Neighbours go into lists first because a point's edge count is only known once all links
        // are walked.
        List<GraphPoint>[] neighbours = new List<GraphPoint>[m_Points.Length];
        for (int i = 0; i < m_Points.Length; ++i)
        {
            m_Points[i] = Child(root, "Point_" + i).AddComponent<GraphPoint>();
            m_Points[i].transform.position = new Vector3(c_PointPositions[i, 0], c_PointPositions[i, 1], 0);
            neighbours[i] = new List<GraphPoint>();
        }
        for (int link = 0; link < c_Links.GetLength(0); ++link)
        {
            neighbours[c_Links[link, 0]].Add(m_Points[c_Links[link, 1]]);
            neighbours[c_Links[link, 1]].Add(m_Points[c_Links[link, 0]]);
        }
        for (int i = 0; i < m_Points.Length; ++i)
        {
            m_Points[i].m_Neighbours = neighbours[i].ToArray();
        }

        // ScreensOn finds the TV_0iOn children by these exact names.
        m_ControlScreen = Child(root, "ControlScreen").AddComponent<ControlScreen>();
        for (int i = 1; i <= 3; ++i)
        {
            Child(m_ControlScreen.gameObject, "TV_0" + i + "On");
            Child(m_ControlScreen.gameObject, "TV_0" + i + "Off");
        }
        for (int i = 0; i < 3; ++i)
        {
            // Ids 0..2 match both the index in m_Servers and the range the server command accepts.
            m_Servers[i] = Child(root, "Server_" + i).AddComponent<ServerInteraction>();
            m_Servers[i].m_ServerID = i;
        }

        GameObject managers = Child(root, "Managers");
        managers.AddComponent<TimeManager>();
        m_DynamicSave = managers.AddComponent<DynamicSave>();
        managers.AddComponent<IconLoader>();
        m_GameManager = managers.AddComponent<GameManager>();
        managers.AddComponent<GUIManager>();

        GameObject perso = Child(characters, "Perso");
        perso.transform.position = new Vector3(100, 100, 0);
        m_Player = perso.AddComponent<MovingObject>();
        m_Player.m_Grid = grid;

        GameObject boss = Child(characters, "Boss2");
        boss.transform.position = m_Points[2].transform.position;
        tk2dAnimatedSprite sprite = boss.AddComponent<tk2dAnimatedSprite>();
        // Parallel arrays indexed by the same clip; only Hit_000 has a nonzero length, 0.5 s.
        sprite.clipNames = new string[] { "Stand_000", "Walk_000", "Walk_090", "Walk_180", "Action_180", "Hit_000", "Stun_000" };
        sprite.clipLengths = new float[] { 0, 0, 0, 0, 0, 0.5f, 0 };
        boss.AddComponent<Item>();
        m_Boss = boss.AddComponent<Boss2>();
        m_Boss.m_Points = m_Points;
        m_Boss.m_ControlScreen = m_ControlScreen;
        m_Boss.m_Servers = m_Servers;
        m_Boss.m_CutsceneServerHit = Cutscene(root, "Cutscene_ServerHit");
        m_Boss.m_CutsceneServerHitAfterDizzy = Cutscene(root, "Cutscene_ServerHitAfterDizzy");
        for (int i = 0; i < 3; ++i)
        {
            // Indices 0..2 take the cutscenes named _1.._3.
            m_Boss.m_CutsceneServerDestroyedAfterDizzy[i] = Cutscene(root, "Cutscene_ServerDestroyedAfterDizzy_" + (i + 1));
        }
        m_Cone = boss.AddComponent<BossVisionCone>();
        m_Cone.m_Boss = m_Boss;
        m_Cone.m_Radius = 400.0f;
        m_Cone.m_Angle = 90.0f;
        m_Cone.m_Offset = -40.0f;
        m_Cone.m_DisplayCone = true;

        // Observers are registered before the first Frame, so notifications posted by any Start
        // are printed too.
        LevelLog log = new GameObject("Log").AddComponent<LevelLog>();
        log.m_Level = this;
        foreach (string name in LevelLog.c_Names)
        {
            NotificationCenter.DefaultCenter.AddObserver(log, name);
        }
        Frame();
    }

    private static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    private static USSequencer Cutscene(GameObject parent, string name)
    {
        return Child(parent, name).AddComponent<USSequencer>();
    }

    // Prefabs are hidden until their instance is shown; the name is the path's last part.
    private static void Prefab<T>(string path) where T : Component, new()
    {
        GameObject prefab = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
        prefab.AddComponent<T>();
        // Inactive, so IsRunning skips it; Resources.Add also takes it out of the scene.
        prefab.SetActive(false);
        Resources.Add(path, prefab);
    }

    /// <summary>
    /// One frame: Start on each new behaviour of an active object, then Update on each enabled one.
    /// </summary>
    public void Frame()
    {
        // One snapshot serves both passes, so a behaviour created during this frame waits until
        // the next frame for its Start.
        Object[] behaviours = Object.FindObjectsOfType(typeof(MonoBehaviour));
        foreach (MonoBehaviour behaviour in behaviours)
        {
            // HashSet.Add is false for a behaviour already started; one that is disabled or
            // inactive is not marked, so it gets Start whenever it first runs.
            if (IsRunning(behaviour) && m_Started.Add(behaviour))
            {
                Call(behaviour, "Start");
            }
        }
        foreach (MonoBehaviour behaviour in behaviours)
        {
            // Includes behaviours started in this same frame, so Start precedes their first
            // Update, as in Unity.
            if (IsRunning(behaviour) && m_Started.Contains(behaviour))
            {
                Call(behaviour, "Update");
            }
        }
        // Messages printed during the updates show the time before this step, and the report shows
        // the time after it: the first frame logs at 0.00s and reports at 0.03s.
        m_Time += c_FrameTime;
        Report();
    }

    private static bool IsRunning(MonoBehaviour behaviour)
    {
        // activeSelf, not the hierarchy, is checked, so a child of an inactive parent still runs
        // here.
        return behaviour && behaviour.enabled && behaviour.gameObject.activeSelf;
    }

    private static void Call(MonoBehaviour behaviour, string method)
    {
        // NonPublic finds private methods declared on the type itself but not private ones on a
        // base class; with no match, nothing is called.
        MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (info != null)
        {
            // An exception thrown in Start or Update surfaces as itself rather than wrapped in
            // TargetInvocationException.
            info.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    public void Wait(float seconds)
    {
        // Rounds to the nearest frame count: 0.1 s gives 3 frames, 0.01 s gives 0, and a negative
        // time runs none.
        for (int frame = (int)Math.Round(seconds / c_FrameTime); frame > 0; --frame)
        {
            Frame();
        }
    }

    public void Command(string line)
    {
        // Runs of spaces are dropped, so "wait   2" has two words; tabs do not separate.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float x = 0.0f;
        float y = 0.0f;
        int server = -1;
        if (words.Length == 0)
        {
            return;
        }
        switch (words[0])
        {
            // Returns without a Report because each Frame inside Wait has already reported.
            case "wait" when words.Length == 2 && TryNumber(words[1], out x):
                Wait(x);
                return;
            case "intro" when words.Length == 1:
                m_Boss.Boss2CheckScreen();
                break;
            // "server 3" or "server x" fails this guard and falls to default.
            case "server" when words.Length == 2 && int.TryParse(words[1], out server) && server >= 0 && server < 3:
                m_Servers[server].Hit();
                break;
            case "goto" when words.Length == 1:
                // Goto acts only while the server-hit cutscene plays; it stops the cutscene before
                // moving the boss.
                if (!m_Boss.m_CutsceneServerHit.IsPlaying)
                {
                    Print("no server cutscene plays");
                    return;
                }
                m_Boss.m_CutsceneServerHit.Stop();
                m_Boss.MoveBossToServerHit(c_ArrivalName);
                break;
            case "player" when words.Length == 3 && TryNumber(words[1], out x) && TryNumber(words[2], out y):
                m_Player.MoveTo(new Vector3(x, y, 0));
                break;
            case "ko" when words.Length == 1:
                Vector3 pos = m_Player.transform.position;
                pos.z = 0;
                // The player's z is set to 0, the plane of the graph points, before the distance
                // test.
                if (!m_Boss.IsClose(pos))
                {
                    Print("the knock-out misses");
                    return;
                }
                m_Boss.Hit();
                break;
            case "reset" when words.Length == 1:
                m_DynamicSave.ResetToPreviousState();
                break;
            case "post" when words.Length == 2:
                // No sender and null data, so only names whose observers read no data fit here,
                // such as OnPauseGame for TimeManager.
                NotificationCenter.DefaultCenter.PostNotification(null, words[1]);
                break;
            // An unknown word or a wrong word count prints and skips the line, with no report.
            default:
                Print("wrong command, skipped: " + line);
                return;
        }
        // Commands that act report at once, so their effect shows before the next wait.
        Report();
    }

    private static bool TryNumber(string word, out float value)
    {
        // The invariant culture makes "0.5" parse the same on every machine; Float allows a sign
        // and an exponent but no thousands separators.
        return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }

    public void Print(string text)
    {
        // Time right-aligned in 7 characters with two decimals: 1.0 prints as "   1.00s".
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0,7:F2}s {1}", m_Time, text));
    }

    public string ScreensOn()
    {
        string screens = "";
        for (int i = 1; i <= 3; ++i)
        {
            // Yields the digits of the lit TVs, e.g. "13" when TVs 1 and 3 are on, or "" when
            // none.
            screens += m_ControlScreen.transform.Find("TV_0" + i + "On").gameObject.activeSelf ? i.ToString() : "";
        }
        return screens;
    }

    public bool IsShown(string name)
    {
        // Only instantiated copies carry "(Clone)", so the hidden prefab in Resources never
        // matches.
        return GameObject.Find(name + "(Clone)") != null;
    }

    // Prints the boss's state, waypoint, screens and what shows when one of them changes.
    private void Report()
    {
        // The boss is on a point when within 0.1 in x and y (squared distance under 0.01),
        // whatever its z.
        int point = Array.FindIndex(m_Points, p => ((Vector2)p.transform.position - (Vector2)m_Boss.transform.position).sqrMagnitude < 0.01f);
        m_Waypoint = point >= 0 ? point : m_Waypoint;
        tk2dAnimatedSprite sprite = m_Boss.GetComponent<tk2dAnimatedSprite>();
        // Takes the first LineRenderer found; when there is none, the report gives 0 cone points.
        LineRenderer cone = (LineRenderer)Object.FindObjectOfType(typeof(LineRenderer));
        string report = string.Format("{0} point {1} angle {2} {3} screens on [{4}]{5}{6}{7} cone {8}", m_Boss.GetState(),
            m_Waypoint, m_Boss.GetAngle(), sprite.clipNames[sprite.clipId], ScreensOn(), IsShown("Pop_Dizzy") ? " dizzy" : "",
            IsShown("Pop_GameOver") ? " alarm" : "", IsShown("VisionConeBoss2") ? " flash" : "", cone == null ? 0 : cone.positions.Length);
        // The position is inserted after the comparison, so a boss walking in the same state does
        // not print every frame.
        if (report != m_LastReport)
        {
            m_LastReport = report;
            Print(report.Replace(" angle", " " + m_Boss.transform.position + " angle"));
        }
    }
}
