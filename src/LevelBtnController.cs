using UnityEngine;

/// <summary>
/// A button of the level selection screen; levelSelected lights its circle when its level is chosen.
/// </summary>
public class LevelBtnController : MonoBehaviour
{
    public GameObject selectedCircle;
}
