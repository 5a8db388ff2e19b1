/// <summary>
/// The game's settings.
/// </summary>
public class GameParameters
{
    /// <summary>
    /// A single shared, writable instance, so a change to a field is seen by every reader.
    /// </summary>
    public static GameParameters Params                         = new GameParameters();

    public float                m_KORadius                      = 100.0f;
    public float                m_VCDelayBeforeGameOver         = 2.0f;
}
