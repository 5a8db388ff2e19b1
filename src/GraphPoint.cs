/*
 * Graph node holding neighbour links plus scratch fields that DijkstraGraph overwrites on each
 * search.
 */
using UnityEngine;

public class GraphPoint : MonoBehaviour 
{

	public GraphPoint[] m_Neighbours;
    public float m_Traversed;
    public GraphPoint m_PreviousPoint;
}
