// Stand-in for Invector's vThirdPersonCamera: the scene's third-person camera and its user sensitivity.
using UnityEngine;

public class vThirdPersonCamera : MonoBehaviour
{
    public static vThirdPersonCamera instance;
    public float _userSenstivity = 1;

    void Awake()
    {
        instance = this;
    }
}
