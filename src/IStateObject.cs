using UnityEngine;

/// <summary>
/// An object that DynamicSave saves at checkpoints and resets.
/// </summary>
public interface IStateObject
{
    void SaveInitialState();
    void SaveState(Vector3 playerPos, Vector3 cameraPos);
    void ResetToInitialState();
    void ResetToPreviousState();
}
