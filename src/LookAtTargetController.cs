	using UnityEngine;

public class LookAtTargetController : MonoBehaviour {
	
	public Transform Target;
	public bool smooth = true;
	public float damping = 6.0f;
	
	
	// Use this for initialization
	void Start () 
	{

	}
	
	// Rotate each frame towards the target
	void LateUpdate () 
	{
		// With no target, the rotation is left unchanged.
		if (Target != null) 
		{
			if (smooth)
			
			{
				// Look at and dampen the rotation
				Quaternion rotation = Quaternion.LookRotation(Target.position - transform.position);
				// Each frame turns a share of deltaTime times damping toward the target; at 60 fps
				// with damping 6, that is 10% of the remaining angle.
				transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * damping);
			}
			else
			{
				// Just lookat
				transform.LookAt(Target);
			}
		}
	}
}
