/*
 * Forwards save and reset calls to every IStateObject registered through AddStateObject, in
 * registration order. With none registered, each call does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The checkpoint: hands saving and resetting on to every registered state object.
/// </summary>
public class DynamicSave : MonoBehaviour
{
    /// <summary>
    /// Nothing is ever removed, and an object registered twice receives each call twice.
    /// </summary>
    private List<IStateObject>  m_StateObjects                  = new List<IStateObject>();

    public void AddStateObject(IStateObject stateObject)
    {
        m_StateObjects.Add(stateObject);
    }

    public void SaveState(Vector3 playerPos, Vector3 cameraPos)
    {
        foreach (IStateObject stateObject in m_StateObjects)
        {
            // Both positions are passed on unchanged to each object.
            stateObject.SaveState(playerPos, cameraPos);
        }
    }

    public void ResetToInitialState()
    {
        foreach (IStateObject stateObject in m_StateObjects)
        {
            stateObject.ResetToInitialState();
        }
    }

    public void ResetToPreviousState()
    {
        foreach (IStateObject stateObject in m_StateObjects)
        {
            stateObject.ResetToPreviousState();
        }
    }
}
