using System.Collections.Generic;

/// <summary>
/// Waypoints to walk in order; m_Step is the index of the next one to reach.
/// </summary>
public class Boss2Path
{
    public List<GraphPoint> m_Points = new List<GraphPoint>();
    public int              m_Step   = 0;
}
