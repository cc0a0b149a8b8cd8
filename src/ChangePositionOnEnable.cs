using UnityEngine;

/// <summary>
/// Simple script that changes the position of its objectToMove when OnEnable is called.
/// </summary>
public class ChangePositionOnEnable : MonoBehaviour
{
    /// <summary>
    /// Position the script will set the objectToMove's position to on enable.
    /// </summary>
    public Transform _targetPosition;

    /// <summary>
    /// The object that will be moved when this scripts enables
    /// </summary>
    public GameObject _objectToMove;

    /// <summary>
    /// The object is moved each time this is enabled, not only the first time.
    /// </summary>
    void OnEnable()
    {
        _objectToMove.transform.position = _targetPosition.position;
    }
}
