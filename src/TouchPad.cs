using UnityEngine;

/// <summary>
/// The look pad; its sensitivity follows the saved "MouseSensitivity".
/// </summary>
public class TouchPad : MonoBehaviour
{
    public float sensitivity;

    void Start()
    {
        UpdateSensitivity();
    }

    public void UpdateSensitivity()
    {
        sensitivity = PlayerPrefs.GetFloat("MouseSensitivity");
    }
}
