/*
 * Spots the player inside a cone in front of the boss and starts a game over. Each frame, Update
 * turns Boss2's facing angle into a direction, moves the cone's apex m_Offset along it, and tests
 * the player. On a hit it freezes the player, shows the alarm icon and flash, posts the game-over
 * notifications and starts m_GameOverTimer. From then on the test is skipped, and once the timer
 * passes the configured delay it asks for the game-over screen. Boss2 disables this component
 * while dizzy, and both resets clear the timer.
 */
using UnityEngine;
using System.Collections;
using Type = SoundType.FXSoundType;

[AddComponentMenu("Scripts/Characters/BossVisionCone")]
public class BossVisionCone : MonoBehaviour,IStateObject
{
    public float                m_Radius                    = 0.0f;
    public float                m_Angle                     = 0.0f;
    public float                m_Offset                    = 0.0f;
    public Transform            m_GroundLayer               = null;
    public bool                 m_DisplayCone               = false;
    public Boss2                m_Boss                      = null;
    public MovingObject         m_Player                    = null;
    /// <summary>
    /// -1 while watching; 0 or more after detection, counting up to the game-over screen.
    /// </summary>
    private float                m_GameOverTimer             = -1.0f;
	
	private LineRenderer        m_LineRender1               = null;
	private LineRenderer        m_LineRender2               = null;
    private IconAlarm           m_DetectedIcon              = null;
    private bool                m_MustPlayPopAnim           = false;
    private Flash               m_Flash                     = null;
	/// <summary>
	/// Static, so the prefab is loaded once and shared by every cone.
	/// </summary>
	private static GameObject   m_FlashPrefab               = null;
    public TimeManager          m_TimeManager               = null;
    public GameManager          m_GameManager               = null;
    public IconLoader           m_IconLoader                = null;
    public DynamicSave          m_DynamicSave               = null;
	
    void Start()
    {
        if (m_Player == null)
        {
            m_Player = GameObject.Find("Perso").GetComponent<MovingObject>();
        }
        // The ground layer is looked for under the grandparent first, then under the
        // great-grandparent.
        if (m_GroundLayer == null)
        {
            m_GroundLayer = transform.parent.parent.Find("GroundLayer");
        }
        if (m_GroundLayer == null)
        {
            m_GroundLayer = transform.parent.parent.parent.Find("GroundLayer");
        }

        Material mat = (Material)Resources.Load("PathMaterial");
        GameObject go = new GameObject();
        m_LineRender1 = go.AddComponent<LineRenderer>();
        m_LineRender1.material = mat;
        // Renderer.material gives each renderer its own material instance, so the two colors do
        // not overwrite each other.
        m_LineRender1.material.color = new Color(1.0f, 0, 0, 0.5f);
        m_LineRender1.SetWidth(3.0f,3.0f);
        go.transform.parent = transform;
	
        go = new GameObject();
        m_LineRender2 = go.AddComponent<LineRenderer>();
        m_LineRender2.material = mat;
        m_LineRender2.material.color = new Color(1.0f, 0.5f, 0, 0.5f);
        m_LineRender2.SetWidth(3.0f,3.0f);
        go.transform.parent = transform;
        
        if (m_IconLoader == null)
        {
            m_IconLoader = (IconLoader)FindObjectOfType(typeof(IconLoader));
        }
        m_DetectedIcon = m_IconLoader.InstantiateIcon("Pop_GameOver").GetComponent<IconAlarm>();
        // The alarm icon sits 100 units above the boss.
        m_DetectedIcon.Initialize(gameObject, new Vector2(0.0f, 100.0f));
		
        if (m_TimeManager == null)
        {
            m_TimeManager = (TimeManager)FindObjectOfType(typeof(TimeManager));
        }
        if (m_GameManager == null)
        {
            m_GameManager = (GameManager)FindObjectOfType(typeof(GameManager));
        }
        if (m_DynamicSave == null)
        {
            m_DynamicSave = (DynamicSave)FindObjectOfType(typeof(DynamicSave));
        }

        if (m_FlashPrefab == null)
        {
            m_FlashPrefab = (GameObject)Resources.Load("Prefabs/VisionConeBoss2");
        }
        m_Flash = ((GameObject)Instantiate(m_FlashPrefab)).GetComponent<Flash>();
        m_Flash.SetPNJ(this.gameObject);
        // The flash is parented to the ground layer when one was found; otherwise it stays at the
        // scene root.
        if (m_GroundLayer != null)
        {
            m_Flash.transform.parent = m_GroundLayer;
        }
        else
        {
            Debug.LogWarning("No Ground Layer set for VisionCone : " + this.name);
        }


        SaveInitialState();
    }
	
    // Update is called once per frame
    void Update()
    {
        // After detection, the delay counts with Time.deltaTime only while the game-over screen is
        // not shown. The request is posted on every such frame past the delay.
        if (!m_GameManager.IsGameOverDisplayed() && m_GameOverTimer >= 0.0f)
        {
            m_GameOverTimer += Time.deltaTime;
            if (m_GameOverTimer >= GameParameters.Params.m_VCDelayBeforeGameOver)
            {
                Hashtable param = new Hashtable();
                param.Add("screenID", GUIManager.GUIType.GameOverGUI);
                NotificationCenter.DefaultCenter.PostNotification(this, "OnDisplayScreen", param);
            }
        }
        // A started timer means the player was already caught, so the cone test is skipped.
        if (m_GameOverTimer >= 0.0f)
        {
            return;
        }
        // Angle 0 gives direction (0,-1), 90 gives (-1,0), 180 gives (0,1) and 270 gives (1,0).
        Quaternion rot = Quaternion.AngleAxis(m_Boss.GetAngle(), -Vector3.forward);
        Vector2 dir = rot * (Vector3)(-Vector2.up);
        
		// Distance and angle are measured from this shifted apex, while the front-half test and
		// the occlusion line use the boss position.
		Vector2 center = (Vector2)transform.position + dir * m_Offset;
		Vector2 centerToPlayerVector = (Vector2)m_Player.transform.position - center;
		
		Vector2 bossToPlayer = (Vector2)m_Player.transform.position - (Vector2)transform.position;
		
		// God mode skips detection but not the drawing below.
		if (!m_GameManager.m_GodMode)
		{
	        float distFromBossSqr = centerToPlayerVector.sqrMagnitude;
	        
	        if (Vector2.Dot(dir, bossToPlayer) >= 0.0f && 
			    distFromBossSqr <= m_Radius * m_Radius &&
			    !m_Player.GetGrid().CheckOcclusion(transform.position, m_Player.transform.position))
	        {
		        float angle = Mathf.Abs(Vector2.Angle(dir, centerToPlayerVector));
		        // Vector2.Angle returns 0 to 180, so the player must lie within half the cone:
		        // with m_Angle 60, at most 30° off the facing. The 90 limit caps cones wider than
		        // 180.
		        if (angle < 90 && angle < m_Angle / 2)
		        {
                    // Starting the timer here is what stops detection in later frames.
                    m_GameOverTimer = 0.0f;
					m_Player.Stop();
					m_Player.DisableMovingAbility();

                    m_DetectedIcon.Activate();
					m_Flash.GameOver();
                    SoundHelper.PlayJingle(this, Type.FX_IG_PNJ_GAMEOVER);
                    SendMessage("OnPlayerDetected", SendMessageOptions.DontRequireReceiver);
                    NotificationCenter.DefaultCenter.PostNotification(this, "OnDisableInteractions");
                    Hashtable param = new Hashtable();
                    NotificationCenter.DefaultCenter.PostNotification(this, "OnDisableInventory", param);
                    param.Add("PNJ", this.gameObject);
			        NotificationCenter.DefaultCenter.PostNotification (this, "OnGameOver", param);
                    NotificationCenter.DefaultCenter.PostNotification(this, "OnPauseGame");
                }
	        }
        }
        
        if(m_MustPlayPopAnim)
        {
			if(animation)
			{
	        	if(transform.localScale.x>=0)
	        	{
        			animation.Play("Character_Pop");	
	        	}
	        	else
	        	{
	        		animation.Play("Character_PopFlip");
	        	}
			}
            m_MustPlayPopAnim = false;
        }
        // The cone is drawn only when m_DisplayCone is on; otherwise both lines are emptied.
        if(m_DisplayCone)
        {
            DrawVisionCone(center, dir);
        }
		else
		{
			m_LineRender1.SetVertexCount(0);
			m_LineRender2.SetVertexCount(0);
		}
    }
	
	/// <summary>
	/// Only m_LineRender1 is drawn, as a full pie, since the inner radius is 0.
	/// </summary>
	void DrawVisionCone(Vector2 center, Vector2 dir)
	{
		DrawArc(m_LineRender1, 0.0f, m_Radius, m_Angle, center, dir);
	}
	
	/// <summary>
	/// Outlines an arc sector with 11 vertices: five on the inner arc from -angle/2 to +angle/2 in
	/// quarter steps, five back along the outer arc, and a last one closing on the first inner
	/// vertex. With angle 60 the rays sit at -30, -15, 0, 15 and 30 degrees. An inner radius of 0
	/// collapses the inner five onto the center. z is fixed at -100.
	/// </summary>
	void DrawArc(LineRenderer lineRenderer, float innerRadius, float outerRadius, float angle, Vector2 center, Vector2 dir)
	{
		lineRenderer.SetVertexCount(11);
		
		Quaternion rotMinus = Quaternion.AngleAxis(-angle / 2, -Vector3.forward);
        Quaternion rotPlus = Quaternion.AngleAxis(angle / 2, -Vector3.forward);
        int id = 0;
        for (int i = 0; i < 5; ++i)
        {
            Quaternion result = Quaternion.Slerp(rotMinus, rotPlus, 0.25f * i);
            Vector2 pos = result * (Vector3)dir;
            Vector2 p = center + pos * innerRadius;
            lineRenderer.SetPosition(id, new Vector3(p.x, p.y, -100));
            ++id;
        }
        for (int i = 0; i < 5; ++i)
        {
            Quaternion result = Quaternion.Slerp(rotPlus, rotMinus, 0.25f * i);
            Vector2 pos = result * (Vector3)dir;
            Vector2 p = center + pos * outerRadius;
            lineRenderer.SetPosition(id, new Vector3(p.x, p.y, -100));
            ++id;
        }
        Vector2 fp = rotMinus * (Vector3)dir;
        Vector2 pFinal = center + fp * innerRadius;
        lineRenderer.SetPosition(id, new Vector3(pFinal.x, pFinal.y, -100));
    }

    #region Dynamic Save

    public void SaveInitialState()
    {
        m_DynamicSave.AddStateObject(this);
    }

    public void SaveState(Vector3 playerPos, Vector3 cameraPos)
    {

    }

    /// <summary>
    /// Clears the timer so detection resumes, and hides the icon and flash. Both resets do the
    /// same, since SaveState stores nothing.
    /// </summary>
    public void ResetToInitialState()
    {
        m_GameOverTimer = -1.0f;
        m_DetectedIcon.Reset();
        m_Flash.Hide();
    }

    public void ResetToPreviousState()
    {
        m_GameOverTimer = -1.0f;
        m_DetectedIcon.Reset();
        m_Flash.Hide();
    }

    #endregion Dynamic Save
}
