/*
 * Marker on each pooled clone that holds whether it is handed out and its saved local scale.
 */
using UnityEngine;

public class PoolObject : MonoBehaviour
{
    private bool _isActive;

    public bool isActive { get { return _isActive; } set { _isActive = value; } }

    public Vector3 scale;
}
