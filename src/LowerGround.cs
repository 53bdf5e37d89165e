using UnityEngine;

/// <summary>
/// A ground piece that sinks by depth the first time the player steps on it.
/// </summary>
public class LowerGround : MonoBehaviour
{
    public float depth = 1f;
    private bool isLowered;

    public void OnLowerGround()
    {
        if (isLowered)
            return;

        isLowered = true;
        transform.position += Vector3.down * depth;
    }
}
