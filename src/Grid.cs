using UnityEngine;

/// <summary>
/// The level's cells of m_CellSize from this object's position; m_Walls[x, y] marks a wall.
/// </summary>
public class Grid : MonoBehaviour
{
    public float                m_CellSize                      = 100.0f;
    public bool[,]              m_Walls                         = new bool[0, 0];

    /// <summary>
    /// True when a wall cell lies between the two positions, sampled every half cell.
    /// </summary>
    public bool CheckOcclusion(Vector3 from, Vector3 to)
    {
        Vector2 delta = (Vector2)to - (Vector2)from;
        int steps = (int)(delta.magnitude * 2.0f / m_CellSize) + 1;
        for (int step = 0; step <= steps; ++step)
        {
            Vector2 pos = (Vector2)from + delta * ((float)step / steps) - (Vector2)transform.position;
            int x = Mathf.FloorToInt(pos.x / m_CellSize);
            int y = Mathf.FloorToInt(pos.y / m_CellSize);
            if (x >= 0 && y >= 0 && x < m_Walls.GetLength(0) && y < m_Walls.GetLength(1) && m_Walls[x, y])
            {
                return true;
            }
        }
        return false;
    }
}
