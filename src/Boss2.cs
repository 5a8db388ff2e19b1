/*
 * Runs a boss character as a state machine: it walks between three control screens in
 * m_ScreenOrder, watches each for m_CheckScreenTime, and breaks off to walk to a server when a
 * server hit or destroyed notification arrives. Update runs the timed states (watching, dizzy,
 * waiting at a server) and, separately, moves the boss along m_Path whenever one is set. Reaching
 * a path's end calls ChangeStateAtPathEnd, which picks the next state from the current one.
 * Screen-to-screen routes come from DijkstraGraph, while the route back from a server is a fixed
 * row of m_PathAfterServer. While dizzy after Hit, server events are only recorded and are handled
 * once the dizziness ends.
 */
using UnityEngine;
using System.Collections;
using Type = SoundType.FXSoundType;


public class Boss2 : MonoBehaviour,IStateObject
{
    public enum Boss2State
    {
        BOSS2_INTRO,
        BOSS2_CHECKSCREEN,
        BOSS2_GOTOSCREEN,
        BOSS2_GOTOSCREENAFTERSERVER,
        BOSS2_GOTOSERVERHIT,
        BOSS2_GOTOSERVERDESTROYED,
        BOSS2_DIZZY,
        BOSS2_CHECKSERVER,
    };

    public USSequencer  m_CutsceneServerHit                     = null;
    public USSequencer  m_CutsceneServerHitAfterDizzy           = null;
	/// <summary>
	/// One cutscene per count of destroyed servers: index 0 plays when one server is destroyed,
	/// index 2 when all three are.
	/// </summary>
	public USSequencer[]   m_CutsceneServerDestroyedAfterDizzy      = new USSequencer[3];
    public ControlScreen m_ControlScreen                        = null;
	public float        m_Speed                                 = 300;
    private tk2dAnimatedSprite  m_Animation                     = null;
    private Item                m_Item                          = null;
    /// <summary>
    /// Navigation nodes. Indices 1 to 3 are where screens are watched, 0, 4 and 9 are the servers,
    /// and 2 is the start and reset node.
    /// </summary>
    public GraphPoint[]         m_Points                        = new GraphPoint[11];
    public float                m_CheckScreenTime               = 5;
    public float                m_CheckServerTime               = 3;
    public ServerInteraction[]  m_Servers                       = new ServerInteraction[3];
    public float               m_DizzyTime                     = 10.0f;

    public TimeManager          m_TimeManager                   = null;
    public DynamicSave          m_DynamicSave                   = null;
    public IconLoader           m_IconLoader                   = null;
	
	private Boss2Path           m_Path                          = null;
	private GraphPoint          m_CurrentPoint                  = null;
	/// <summary>
	/// Facing angle read by BossVisionCone through GetAngle: 0 faces down, 90 left, 180 up and 270
	/// right.
	/// </summary>
	private float               m_CurrentAngle                  = 0;
    private Boss2State          m_CurrentState                  = Boss2State.BOSS2_INTRO;
    /// <summary>
    /// Index into m_ScreenOrder, not a screen number.
    /// </summary>
    private int                 m_CurrentScreen                 = 0;
    private DijkstraGraph       m_Graph                         = new DijkstraGraph();
    /// <summary>
    /// Time accumulated in the timed states; the -1 set by a reset makes the first watch last one
    /// unit longer than m_CheckScreenTime.
    /// </summary>
    private float               m_Timer                         = -1.0f;
    /// <summary>
    /// Each entry is both a node index into m_Points and a 1-based screen number, so entry 3 means
    /// node m_Points[3] and ControlScreen index 2. The cycle visits 2, 3, 1, 2, 1, 3 and then
    /// wraps.
    /// </summary>
    private int[]               m_ScreenOrder                   = {2, 3, 1, 2, 1, 3};
    /// <summary>
    /// Maps a server ID to its node: server 1 stands at m_Points[4].
    /// </summary>
    private int[]               m_ServerPoints                  = {0, 4, 9};
    /// <summary>
    /// One 5-node route per server ID, taken after the wait at that server. Every row ends on node
    /// 2, which is m_ScreenOrder[0], so CheckServer resets m_CurrentScreen to 0.
    /// </summary>
    private int[,]              m_PathAfterServer               = {{8, 10, 7, 6, 2},
                                                                    {10, 8, 5, 6, 2},
                                                                    {8, 5, 7, 4, 2}};
    /// <summary>
    /// Server IDs from the last hit or destroyed notification, -1 when none. Wherever both are
    /// read, the destroyed ID takes precedence.
    /// </summary>
    private int                 m_ServerHitID                   = -1;
    private int                 m_ServerDestroyedID             = -1;
    private int                 m_PathID                        = -1;
    /// <summary>
    /// Either "HitAfterDizzy", which chooses a cutscene on arrival at the server, or a notification
    /// name that is posted on arrival.
    /// </summary>
    private string              m_CutsceneOnFinished            = null;
    private IconDizzy           m_DizzyIcon                     = null;
    /// <summary>
    /// Cleared by the first post-dizzy arrival, so m_CutsceneServerHitAfterDizzy plays at most once
    /// until a reset.
    /// </summary>
    private bool                m_FirstServerHit                = true;

	// Use this for initialization
	void Start () 
    {
        m_Animation = GetComponent<tk2dAnimatedSprite>();
        m_Item = GetComponent<Item>();
        // Assigned references are kept; a scene search runs only for the ones left empty.
        if (m_TimeManager == null)
        {
            m_TimeManager = (TimeManager)FindObjectOfType(typeof(TimeManager));
        }
        if (m_DynamicSave == null)
        {
            m_DynamicSave = (DynamicSave)FindObjectOfType(typeof(DynamicSave));
        }
        if (m_IconLoader == null)
        {
            m_IconLoader = (IconLoader)FindObjectOfType(typeof(IconLoader));
        }
        // The dizzy icon sits 75 units above the boss and gets the same m_DizzyTime that Dizzy
        // waits for.
        m_DizzyIcon = m_IconLoader.InstantiateIcon("Pop_Dizzy").GetComponent<IconDizzy>();
        m_DizzyIcon.Initialize(gameObject, new Vector2(0.0f, 75.0f));
        m_DizzyIcon.SetTotalTime(m_DizzyTime);
		m_CurrentState = Boss2State.BOSS2_INTRO;
		m_CurrentScreen = 0;
        // Only the graph start node is set here, not the transform position. In BOSS2_INTRO,
        // Update runs no state, so the boss stays idle until Boss2CheckScreen or
        // MoveBossToServerHit is called.
        m_CurrentPoint = m_Points[m_ScreenOrder[m_CurrentScreen]];
        m_CurrentAngle = 0;
        NotificationCenter.DefaultCenter.AddObserver(this, "OnServerHit");
        NotificationCenter.DefaultCenter.AddObserver(this , "OnServerDestroyed");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnUnlockPNJ1");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnUnlockPNJ2");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnGameOver");
        SaveInitialState();
	}
	
	// Update is called once per frame
	void Update () 
    {
        // The GOTO states have no case here; they advance only when FollowPath reaches the end of
        // m_Path. BOSS2_INTRO does nothing.
        switch (m_CurrentState)
        {
            case Boss2State.BOSS2_CHECKSCREEN:
                CheckScreen();
                break;
            case Boss2State.BOSS2_DIZZY:
                Dizzy();
                break;
            case Boss2State.BOSS2_CHECKSERVER:
                CheckServer();
                break;
        }

        // Movement does not depend on the state, so clearing m_Path (in Hit, OnGameOver or the
        // resets) is what stops the boss.
        if (m_Path != null)
        {
		    FollowPath ();	
        }
	}
	
	public Boss2State GetState()
	{
		return m_CurrentState;	
	}
	
	public float GetAngle()
	{
		return m_CurrentAngle;	
	}
	
	public bool IsClose(Vector3 pos)
	{
        Vector3 myPos = transform.position;
        // Only the boss's z is cleared; pos keeps its own z, which then counts in the distance.
        // Squared values are compared: with m_KORadius 50, a point 40 away gives 1600 ≤ 2500 and
        // is close.
        myPos.z = 0;
        float distFromBossSqr = (myPos - pos).sqrMagnitude;
        return distFromBossSqr <= GameParameters.Params.m_KORadius * GameParameters.Params.m_KORadius;
	}
	
	/// <summary>
	/// Knocks the boss out. It sets the dizzy state, stops movement at once, and switches off the
	/// screen being watched without advancing m_CurrentScreen, so Dizzy can resume that same
	/// screen.
	/// </summary>
	public void Hit()
	{
		m_CurrentState = Boss2State.BOSS2_DIZZY;
        m_Timer = 0.0f;
        m_Path = null;
        SetAnimation("Hit_000");
        // Chains the stun clip after the hit clip; OnHitAnimationEnd then clears this delegate.
        GetComponent<tk2dAnimatedSprite>().animationCompleteDelegate = OnHitAnimationEnd;
		m_CurrentAngle = 0;
        m_DizzyIcon.Activate();
        // A disabled component gets no Update, so the vision cone cannot spot the player while the
        // boss is dizzy.
        GetComponent<BossVisionCone>().enabled = false;
        m_ControlScreen.DeActivateScreen(m_ScreenOrder[m_CurrentScreen] - 1);
	}
	
	private void ComputePath(GraphPoint point)
	{
		m_Path = m_Graph.ComputePath(ref m_Points, m_CurrentPoint, point);
		// Element 0 of a computed path is the start node, which is the current point itself.
		m_CurrentPoint = m_Path.m_Points[0];
        SoundHelper.PlayFXSound(this, Type.FX_IG_BOSS2_START_MOVE, false);
	}
	
	private void FollowPath()
	{
		Vector3 movement = Vector3.zero;
		// m_Step indexes the node being walked toward.
		Vector3 dir = m_Path.m_Points[m_Path.m_Step].transform.position - transform.position;
		dir.z = 0;
		movement = dir.normalized * m_Speed * m_TimeManager.GetSmoothDeltaTime();
		
		// If this frame's step would reach or pass the node, the boss moves exactly onto it
		// instead. For example, speed 300 and a smooth delta of 0.02 give 6 units, so with 4 units
		// left the boss moves 4 and targets the next node.
		if (movement.sqrMagnitude >= dir.sqrMagnitude)
		{
			movement = dir;
			Orient(movement);	
			m_CurrentPoint = m_Path.m_Points[m_Path.m_Step];
			m_Path.m_Step++;
			if (m_Path.m_Step == m_Path.m_Points.Count)
			{
				// The path is cleared first so following stops, and ChangeStateAtPathEnd then
				// picks the next state.
				m_Path = null;
 				ChangeStateAtPathEnd();
			}
		}
		else
		{
			Orient (movement);
		}
		
		transform.position += movement;
        m_Item.ChangeHeight(0.0f);
	}
	
	/// <summary>
	/// The sprite is mirrored through scale.x (-1 when moving right), but any vertical component
	/// decides the clip and angle, so (5, 0.1) gives Walk_180 and angle 180. Only zero vertical
	/// movement uses Walk_090, with 90 when facing left and 270 when facing right. A zero vector
	/// keeps scale.x and falls into that last case.
	/// </summary>
	private void Orient(Vector3 movement)
	{
		Vector3 scale = transform.localScale;
			
		if (movement.x > 0)
		{
			scale.x = -1;	
		}
		else if (movement.x < 0)
		{
			scale.x = 1;
		}
		
		transform.localScale = scale;
		
		if (movement.y > 0)
		{
			SetAnimation("Walk_180");
			m_CurrentAngle = 180;
		}
		else if (movement.y < 0)
		{
			SetAnimation("Walk_000");
			m_CurrentAngle = 0;
		}
		else
		{
			SetAnimation("Walk_090");
			if (transform.localScale.x == 1)
			{
            	m_CurrentAngle = 90;
			}
			else
			{
				m_CurrentAngle = 270;	
			}

		}
		
	}
	
	private void SetAnimation(string animationName)
	{
        int newclipID = m_Animation.GetClipIdByName(animationName);
        // Playback restarts only when the clip changes, so calling this every frame leaves the
        // current clip running.
        if (newclipID != m_Animation.clipId)
        {
		    m_Animation.Play(newclipID, 0.0f);	
        }
	}
	
	private void ChangeStateAtPathEnd()
	{
		switch (m_CurrentState)
		{
            // On arrival at a screen the boss faces up (180), the watch timer is reset, and that
            // screen is switched on.
            case Boss2State.BOSS2_GOTOSCREEN:
                m_CurrentState = Boss2State.BOSS2_CHECKSCREEN;
                m_Timer = 0.0f;
                SetAnimation("Action_180");
                m_CurrentAngle = 180;
                m_ControlScreen.ActivateScreen(m_ScreenOrder[m_CurrentScreen] - 1);
                break;
            case Boss2State.BOSS2_GOTOSERVERHIT:
                // Only the post-dizzy route chooses a cutscene here; any other
                // m_CutsceneOnFinished value is posted as a notification name.
                if (m_CutsceneOnFinished == "HitAfterDizzy")
                {
                    SetAnimation("Action_180");
                    m_CurrentAngle = 180;
                    // For a destroyed server, the cutscene depends on how many servers are now
                    // destroyed: two destroyed plays element 1. This branch also uses up
                    // m_FirstServerHit.
                    if (m_ServerDestroyedID != -1)
                    {
                        m_FirstServerHit = false;
                        int serverDestroyed = GetDestroyedServersCount();
                        if (m_CutsceneServerDestroyedAfterDizzy[serverDestroyed - 1] != null)
                        {
                            LaunchCutscene(m_CutsceneServerDestroyedAfterDizzy[serverDestroyed - 1]);
                        }
                        else
                        {
                            Debug.LogWarning("No Cutsene Server Destroyed After Dizzy set");
                        }
                    }
                    else if (m_ServerHitID != -1 && m_FirstServerHit)
                    {
                        m_FirstServerHit = false;
                        if (m_CutsceneServerHitAfterDizzy != null)
                        {
                            LaunchCutscene(m_CutsceneServerHitAfterDizzy);
                        }
                        else
                        {
                            Debug.LogWarning("No Cutsene Server Hit After Dizzy set");
                        }
                    }
                }
                else
                {
                    NotificationCenter.DefaultCenter.PostNotification(this, m_CutsceneOnFinished);
                }
                // Keeps the server whose return route CheckServer will use, preferring the
                // destroyed ID. Both IDs are then cleared so later notifications start fresh.
                m_PathID = m_ServerDestroyedID;
                if (m_PathID == -1)
                {
                    m_PathID = m_ServerHitID;
                }
                m_ServerDestroyedID = -1;
                m_ServerHitID = -1;
                m_CurrentState = Boss2State.BOSS2_CHECKSERVER;
                m_Timer = 0.0f;
			break;
			
			// The boss is back on node 2 after a server, which is order index 0 as set by
			// CheckServer.
			case Boss2State.BOSS2_GOTOSCREENAFTERSERVER:
                m_CurrentState = Boss2State.BOSS2_CHECKSCREEN;
				SetAnimation("Action_180");
            	m_CurrentAngle = 180;
				m_Timer = 0.0f;
				m_ControlScreen.ActivateScreen(m_ScreenOrder[m_CurrentScreen] - 1);
			break;
		}
	}

    /// <summary>
    /// Counts destroyed entries among the three m_Servers; every entry must be assigned.
    /// </summary>
    private int GetDestroyedServersCount()
    {
        int serverDestroyed = 0;
        for (int server = 0; server < 3; ++server)
        {
            if (m_Servers[server].IsDestroyed())
            {
                ++serverDestroyed;
            }
        }
        return serverDestroyed;
    }
	
	/// <summary>
	/// Public entry for cutscene events: resumes watching without resetting
	/// m_Timer.
	/// </summary>
	public void Boss2CheckScreen()
	{
		// Does not move the boss or change m_CurrentScreen.
		m_CurrentState = Boss2State.BOSS2_CHECKSCREEN;
		SetAnimation("Action_180");
		m_CurrentAngle = 180;
		m_ControlScreen.ActivateScreen(m_ScreenOrder[m_CurrentScreen] - 1);	
	}
	
	private void CheckScreen()
	{
        m_Timer += m_TimeManager.GetDeltaTime();
            
		if (m_Timer >= m_CheckScreenTime)
		{
            // When time is up, the current screen is switched off, the order advances with
            // wrap-around (index 5 goes back to 0), and a route is computed to the next screen's
            // node. m_Timer is not reset here; arrival resets it.
            m_ControlScreen.DeActivateScreen(m_ScreenOrder[m_CurrentScreen] - 1);
			m_CurrentScreen = (m_CurrentScreen + 1) % m_ScreenOrder.Length;
			ComputePath(m_Points[m_ScreenOrder[m_CurrentScreen]]);
			m_CurrentState = Boss2State.BOSS2_GOTOSCREEN;
		}		
	}
    private void CheckServer()
    {
        m_Timer += m_TimeManager.GetDeltaTime();

        if (m_Timer >= m_CheckServerTime)
        {
            // After the wait, the fixed route for m_PathID is used instead of a graph search; for
            // example, m_PathID 1 walks nodes 10, 8, 5, 6, 2.
            m_Path = new Boss2Path();
            for (int step = 0; step < 5; ++step)
            {
                m_Path.m_Points.Add(m_Points[m_PathAfterServer[m_PathID, step]]);
            }
            // Set now because every fixed route ends on node 2, the node for order index 0.
            m_CurrentScreen = 0;
            m_CurrentState = Boss2State.BOSS2_GOTOSCREENAFTERSERVER;
            SoundHelper.PlayFXSound(this, Type.FX_IG_BOSS2_START_MOVE, false);
        }
    }
    private void Dizzy()
    {
        m_Timer += m_TimeManager.GetDeltaTime();

        // Once m_DizzyTime has passed, the cone is re-enabled and the timer is reset for whichever
        // state follows.
        if (m_Timer >= m_DizzyTime)
        {
            m_DizzyIcon.DeActivate();
            GetComponent<BossVisionCone>().enabled = true;
            m_Timer = 0.0f;
            // Server notifications received while dizzy only set these IDs, so they are handled
            // now by walking to that server.
            if (m_ServerDestroyedID != -1 || m_ServerHitID != -1)
            {
                MoveBossToServerHit("HitAfterDizzy");
            }
            else
            {
                // Otherwise the boss resumes the same screen that Hit switched off.
                m_CurrentState = Boss2State.BOSS2_CHECKSCREEN;
                SetAnimation("Action_180");
                m_CurrentAngle = 180;
                m_ControlScreen.ActivateScreen(m_ScreenOrder[m_CurrentScreen] - 1);
            }
            SoundHelper.PlayFXSound(this, Type.FX_IG_RECOVER_KO, false);
        }
    }
    /// <summary>
    /// Always records the server ID. Outside the dizzy state it also switches off the screen being
    /// watched and plays the server-hit cutscene. The boss's state is not changed here.
    /// </summary>
    void OnServerHit(NotificationCenter.Notification notif)
    {
        m_ServerHitID = (int)notif.data["serverID"];
        if (m_CurrentState != Boss2State.BOSS2_DIZZY)
        {
            if(m_CurrentState == Boss2State.BOSS2_CHECKSCREEN)
            {
                m_ControlScreen.DeActivateScreen(m_ScreenOrder[m_CurrentScreen] - 1);
            }
            if (m_CutsceneServerHit != null)
            {
                LaunchCutscene(m_CutsceneServerHit);
            }
            else
            {
                Debug.LogWarning("No Attached Cutscene for server hit");
            }
        }
    }
    /// <summary>
    /// Works like OnServerHit but records a destroyed server, and it plays the same
    /// m_CutsceneServerHit cutscene.
    /// </summary>
    void OnServerDestroyed(NotificationCenter.Notification notif)
    {
        m_ServerDestroyedID = (int)notif.data["serverID"];
        if (m_CurrentState != Boss2State.BOSS2_DIZZY)
        {
            if (m_CurrentState == Boss2State.BOSS2_CHECKSCREEN)
            {
                m_ControlScreen.DeActivateScreen(m_ScreenOrder[m_CurrentScreen] - 1);
            }
            if (m_CutsceneServerHit != null)
            {
                LaunchCutscene(m_CutsceneServerHit);
            }
            else
            {
                Debug.LogWarning("No Attached Cutscene for server hit");
            }
        }
    }
    /// <summary>
    /// Relays the unlock as OnNavPathReceiveEvent with event Start_Loop_1; OnUnlockPNJ2 does the
    /// same with Start_Loop_2.
    /// </summary>
    void OnUnlockPNJ1()
    {
        Hashtable param = new Hashtable();
        param.Add("event", "Start_Loop_1");
        NotificationCenter.DefaultCenter.PostNotification(this, "OnNavPathReceiveEvent", param);
    }
    void OnUnlockPNJ2()
    {
        Hashtable param = new Hashtable();
        param.Add("event", "Start_Loop_2");
        NotificationCenter.DefaultCenter.PostNotification(this, "OnNavPathReceiveEvent", param);
    }

    private void OnHitAnimationEnd(tk2dAnimatedSprite sprite, int clipId)
    {
        // Cleared so that only the end of the hit clip triggers this.
        GetComponent<tk2dAnimatedSprite>().animationCompleteDelegate = null;
        SetAnimation("Stun_000");
    }

    private void OnGameOver()
    {
        // Clearing m_Path halts walking; the state is left unchanged.
        m_Path = null;
    }


    /// <summary>
    /// Walks the boss to the recorded server. A destroyed ID is preferred over a hit ID and is
    /// mapped through m_ServerPoints, so server 2 sends the boss to node 9. At least one ID must be
    /// set, since -1 would index out of range. onFinished is kept for ChangeStateAtPathEnd.
    /// </summary>
    public void MoveBossToServerHit(string onFinished)
    {
        m_CutsceneOnFinished = onFinished;
        int serverID = m_ServerDestroyedID;
        if (serverID == -1)
        {
            serverID = m_ServerHitID;
        }
        GraphPoint point = m_Points[m_ServerPoints[serverID]];

        ComputePath(point);
        m_CurrentState = Boss2State.BOSS2_GOTOSERVERHIT;
    }

    private void LaunchCutscene(USSequencer cutscene)
    {
        // Announces the cutscene, then rewinds it to 0 before playing, so a cutscene that already
        // ran starts again from the beginning.
        NotificationCenter.DefaultCenter.PostNotification(this, "OnStartCutscene");
		cutscene.SetPlaybackTime (0.0f);
        cutscene.Play();
    }

    #region Dynamic Save
    public void SaveInitialState()
    {
        m_DynamicSave.AddStateObject(this);
    }

    /// <summary>
    /// Records nothing, so both reset methods restore the same fixed state.
    /// </summary>
    public void SaveState(Vector3 playerPos, Vector3 cameraPos)
    {

    }
    //reset position
    public void ResetToInitialState()
    {
        // Puts the boss back on node 2, watching order index 0, with m_Timer at -1. The first
        // watch then lasts m_CheckScreenTime plus one (6 with the default 5).
        m_CurrentPoint = m_Points[2];
        transform.position = m_CurrentPoint.transform.position;
        m_Item.ChangeHeight(0.0f);
        m_CurrentState = Boss2State.BOSS2_CHECKSCREEN;
        m_CurrentScreen = 0;
        m_Path = null;
        m_Timer = -1.0f;
        SetAnimation("Stand_000");
        m_CurrentAngle = 0;
        m_ServerHitID = -1;
        m_ServerDestroyedID = -1;
        m_FirstServerHit = true;
        m_DizzyIcon.DeActivate();
        GetComponent<BossVisionCone>().enabled = true;
        // Every cutscene field, including all three array entries, must be assigned here.
        m_CutsceneServerHit.SetPlaybackTime(0.0f);
        m_CutsceneServerHit.Stop();
        m_CutsceneServerHitAfterDizzy.SetPlaybackTime(0.0f);
        m_CutsceneServerHitAfterDizzy.Stop();
        for (int server = 0; server < 3; ++server)
        {
            m_CutsceneServerDestroyedAfterDizzy[server].SetPlaybackTime(0.0f);
            m_CutsceneServerDestroyedAfterDizzy[server].Stop();
        }
        // All screens are shown off.
        m_ControlScreen.Reset();
    }
    //reset position
    public void ResetToPreviousState()
    {
        // Identical to ResetToInitialState.
        m_CurrentPoint = m_Points[2];
        transform.position = m_CurrentPoint.transform.position;
        m_Item.ChangeHeight(0.0f);
        m_CurrentState = Boss2State.BOSS2_CHECKSCREEN;
        m_CurrentScreen = 0;
        m_Path = null;
        m_Timer = -1.0f;
        SetAnimation("Stand_000");
        m_CurrentAngle = 0;
        m_ServerHitID = -1;
        m_ServerDestroyedID = -1;
        m_FirstServerHit = true;
        m_DizzyIcon.DeActivate();
        GetComponent<BossVisionCone>().enabled = true;
        m_CutsceneServerHit.SetPlaybackTime(0.0f);
        m_CutsceneServerHit.Stop();
        m_CutsceneServerHitAfterDizzy.SetPlaybackTime(0.0f);
        m_CutsceneServerHitAfterDizzy.Stop();
        for (int server = 0; server < 3; ++server)
        {
            m_CutsceneServerDestroyedAfterDizzy[server].SetPlaybackTime(0.0f);
            m_CutsceneServerDestroyedAfterDizzy[server].Stop();
        }
        m_ControlScreen.Reset();
    }
    #endregion
}
