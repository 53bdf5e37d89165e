using UnityEngine;

/// <summary>
/// A door that opens when the player walks into its trigger: the leaf moves by openOffset.
/// </summary>
public class AutomaticDoorSystem : MonoBehaviour
{
    public enum Door
    {
        Open,
        Closed
    }

    public Door door = Door.Closed;
    public Transform doorLeaf;
    public Vector3 openOffset = new Vector3(0, 3, 0);

    public void OpenDoor()
    {
        door = Door.Open;
        doorLeaf.localPosition += openOffset;
    }
}
