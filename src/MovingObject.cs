/*
 * Moves its object straight toward the last destination given to MoveTo at m_Speed per second of
 * Time.deltaTime, landing exactly on it. It also keeps a Grid that others read through GetGrid.
 */
using UnityEngine;

/// <summary>
/// A character that walks toward a destination at its speed, on the level's grid.
/// </summary>
public class MovingObject : MonoBehaviour
{
    public float                m_Speed                         = 200.0f;
    public Grid                 m_Grid                          = null;
    private Vector3             m_Destination                   = Vector3.zero;
    private bool                m_IsMoving                      = false;
    private bool                m_CanMove                       = true;

    void Update()
    {
        if (!m_IsMoving)
        {
            return;
        }
        Vector3 dir = m_Destination - transform.position;
        Vector3 movement = dir.normalized * m_Speed * Time.deltaTime;
        // When the step would reach or pass the target, it moves just the remainder and stops: at
        // 200 and 1/30 s a step is about 6.67, so with 5 left it moves 5.
        if (movement.sqrMagnitude >= dir.sqrMagnitude)
        {
            movement = dir;
            m_IsMoving = false;
        }
        transform.position += movement;
    }

    public void MoveTo(Vector3 destination)
    {
        m_Destination = destination;
        // After DisableMovingAbility, MoveTo still stores the destination but starts no move,
        // while a move already underway goes on.
        m_IsMoving = m_CanMove;
    }

    public void Stop()
    {
        m_IsMoving = false;
    }

    public void DisableMovingAbility()
    {
        m_CanMove = false;
    }

    public Grid GetGrid()
    {
        return m_Grid;
    }
}
