using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;

public class HeliInputJoystick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler {	// The Joystick is a particularly interesting example because it can operate similarly to a D-Pad, but also can return an analog axis value.
//TO OPERATE THIS SCRIPT, ALL THAT IS NEEDED IS A GRAPHIC FOR THE JOYSTICK BASE, AND A GRAPHIC FOR THE STICK ITSELF. THEN, SIMPLY PLACE THIS SCRIPT ON THE BASE OBJECT.
//IN THE INSPECROR, YOU WILL NEED TO LINK THE STICK GRAPHIC TO THE APPROPRIATE SLOT.
public enum AxisOption
{
// Options for which axes to use
Both, // Use both
OnlyHorizontal, // Only horizontal
OnlyVertical // Only vertical
}
public int MovementRange = 100;
public AxisOption axesToUse = AxisOption.Both; // The options for the axes that the still will use
public string horizontalAxisName = "Move Horizontal"; // The name given to the horizontal axis for the cross platform input
public string verticalAxisName = "Move Vertical"; // The name given to the vertical axis for the cross platform input
private Vector3 m_StartPos;
private bool m_UseX; // Toggle for using the x axis
private bool m_UseY; // Toggle for using the Y axis
private CrossPlatformInputManager.VirtualAxis m_HorizontalVirtualAxis; // Reference to the joystick in the cross platform input
private CrossPlatformInputManager.VirtualAxis m_VerticalVirtualAxis; // Reference to the joystick in the cross platform input

public bool AutoSprint = false;
public bool isGettingInputForHeli = false;
/// <summary>
/// The rest position is captured once here; every drag offset and axis value is measured from it.
/// </summary>
private void Start()
{
	m_StartPos = transform.position;

}

	public void SwitchAiming(bool Aim)
{
	
	}

//ADJUSTING THE VALUE OF THE JOYSTICK AXIS DIPENDING ON IT'S POSITION//
private void UpdateVirtualAxes(Vector3 value)
{
	// Axis value is the knob's offset from rest divided by MovementRange, with right and up
	// positive. The drag clamp keeps each axis within -1..1; for example, 50 pixels right with
	// range 100 gives 0.5.
	var delta = m_StartPos - value;
	delta.y = -delta.y;
	delta /= MovementRange;
	if (m_UseX)
	{
		m_HorizontalVirtualAxis.Update(-delta.x);
	}

	if (m_UseY)
	{
		m_VerticalVirtualAxis.Update(delta.y);
	}
}


private void CreateVirtualAxes()
{
	// set axes to use
	m_UseX = (axesToUse == AxisOption.Both || axesToUse == AxisOption.OnlyHorizontal);
	m_UseY = (axesToUse == AxisOption.Both || axesToUse == AxisOption.OnlyVertical);

	// create new axes based on axes to use
	if (m_UseX && !CrossPlatformInputManager.AxisExists(horizontalAxisName))
	{
		m_HorizontalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(horizontalAxisName);
		CrossPlatformInputManager.RegisterVirtualAxis(m_HorizontalVirtualAxis);
	}
	if (m_UseY && !CrossPlatformInputManager.AxisExists(verticalAxisName))
	{
		m_VerticalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(verticalAxisName);
		CrossPlatformInputManager.RegisterVirtualAxis(m_VerticalVirtualAxis);
	}
}	

//---------------------------------------------------------EVENT ACTIONS------------------------------------//

//WHEN THE JOYSTICK IS DRAGGED BY USER, DO THIS//
public void OnDrag(PointerEventData data)
{
	Vector3 newPos = Vector3.zero;

	if (m_UseX)
	{
		// Offsets are truncated to whole pixels before the clamp.
		int delta = (int)(data.position.x - m_StartPos.x);
		newPos.x = delta;
	}

	if (m_UseY)
	{
		int delta = (int)(data.position.y - m_StartPos.y);
		newPos.y = delta;
	}
	// Keeps the knob inside a circle of radius MovementRange around the rest position.
	transform.position = Vector3.ClampMagnitude (new Vector3 (newPos.x, newPos.y, newPos.z), MovementRange) + m_StartPos;
	UpdateVirtualAxes(transform.position);
	// With AutoSprint, every drag event holds LeftStickClick while the knob is more than 5 above
	// its rest position and releases it otherwise.
	if (AutoSprint && transform.position.y - m_StartPos.y > 5.0f) {
		CrossPlatformInputManager.SetButtonDown ("LeftStickClick");
	} else {
		CrossPlatformInputManager.SetButtonUp ("LeftStickClick");
	}
	// This stays true until the pointer is released.
	isGettingInputForHeli =  true;
  
}

//WHEN THE USER RELEASES THE JOYSTICK, DO THIS//
public void OnPointerUp(PointerEventData data)
{	transform.position = m_StartPos ;
	// Recentring gives a zero offset, so both axes drop back to 0.
	UpdateVirtualAxes(m_StartPos);
	if (AutoSprint) {
		CrossPlatformInputManager.SetButtonUp ("LeftStickClick");
	}
	isGettingInputForHeli =  false;
}

public bool getHelliInput()
{
	return isGettingInputForHeli;
}

//WHEN USER PRESSES DOWN ON THE JOYSTICK OR CLICKS, DO THIS//
public void OnPointerDown(PointerEventData data) {
	// Set on press as well, so a tap without dragging still counts as input until release.
	isGettingInputForHeli =  true;
}


/// <summary>
/// Runs before Start, so this also registers the axes the first time; axes removed on disable are
/// registered again when the joystick is enabled once more.
/// </summary>
void OnEnable()
{
	CreateVirtualAxes();
}

/// <summary>
/// The null checks limit removal to axes this instance created itself.
/// </summary>
void OnDisable() // Destroy the virtual axis as the object has been disabled
{
	// remove the joysticks from the cross platform input
	if (m_UseX && CrossPlatformInputManager.AxisExists(horizontalAxisName) && m_HorizontalVirtualAxis != null)
		m_HorizontalVirtualAxis.Remove ();
	if (m_UseY && CrossPlatformInputManager.AxisExists(verticalAxisName) && m_VerticalVirtualAxis != null)
		m_VerticalVirtualAxis.Remove ();
}




//END HeliInput// 
}
