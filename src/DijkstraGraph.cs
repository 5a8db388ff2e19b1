/*
 * Finds the cheapest route between GraphPoints with Dijkstra's algorithm, using each point's
 * m_Traversed and m_PreviousPoint fields as scratch state, so each call first resets every point
 * in the array. Edge cost is the squared 2D distance, so two hops of 3 cost 18 and beat a single
 * hop of 6, which costs 36.
 */
using UnityEngine;
using System.Collections.Generic;

public class DijkstraGraph
{
    public DijkstraGraph()
    {

    }

    public Boss2Path ComputePath(ref GraphPoint[] points, GraphPoint start, GraphPoint end)
    {
        List<GraphPoint> toVisit = new List<GraphPoint>();
        foreach(GraphPoint point in points)
        {
            // Neighbours must belong to this array, or their stale values from a previous search
            // survive.
            point.m_Traversed = -1 ;
            point.m_PreviousPoint = null;
            toVisit.Add(point);
        }

        start.m_Traversed = 0;

        while(toVisit.Count != 0)
        {
            // Picks the nearest unvisited point; unreached points (-1) are left, so once only
            // those remain this yields null and the search is over.
            GraphPoint current = MinimumPositive(ref toVisit);
            if (current == null)
            {
                break;
            }
            toVisit.Remove(current);

            foreach (GraphPoint neighbour in current.m_Neighbours)
            {
                // An unreached neighbour, or one that is cheaper to reach through current, takes
                // current as its back-link.
                if (neighbour.m_Traversed < 0 || neighbour.m_Traversed > current.m_Traversed + Distance(neighbour, current))
                {
                    neighbour.m_Traversed = current.m_Traversed + Distance(neighbour , current);
                    neighbour.m_PreviousPoint = current;
                }
            }
        }

        Boss2Path path = new Boss2Path();
        GraphPoint pathPoint = end;
        // Walks the back-links from the end, so the end must be reachable from start. A start
        // equal to the end gives a one-point path.
        while(pathPoint != start)
        {
            path.m_Points.Insert(0, pathPoint);
            pathPoint = pathPoint.m_PreviousPoint;
        }

        path.m_Points.Insert(0, start);

        return path;
    }

    GraphPoint MinimumPositive(ref List<GraphPoint> points)
    {
        float minimum = -1;

        GraphPoint minPoint = null;

        foreach(GraphPoint point in points)
        {
            if (point.m_Traversed >= 0)
            {
                if (minimum == -1 || point.m_Traversed < minimum)
                {
                    minPoint = point;
                    minimum = point.m_Traversed;
                }
            }
        }

        return minPoint;
    }

    float Distance(GraphPoint point1, GraphPoint point2)
    {
        return ((Vector2)point1.transform.position - (Vector2)point2.transform.position).sqrMagnitude;
    }
}
