/*
 * A UI joystick driven by pointer events. OnPointerDown either jumps base and stick under the
 * finger or, with SnapsToFinger off, handles the press as a drag. OnDrag moves the stick to the
 * pointer and pins disabled axes. When the stick goes past MovementRange from its reference
 * centre, OnDrag either drags the base along or clamps the stick to the range circle. OnPointerUp
 * restores both images to their Start positions, with _intermediateStickPosition as the shared
 * centre that all three handlers move or reset.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The ultimate direction-based joystick!
/// Appears under your finger after you touch the screen
/// Very convenient in PUBG-like mobile games
/// </summary>
public class DynamicJoystick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
	public Camera CurrentEventCamera { get; set; }

	[Tooltip("Image of the joystick base")]
	public Image JoystickBase;

	[Tooltip("Image of the stick itself")]
	public Image Stick;

	[Tooltip("Should the Base image move along with the finger without any constraints?")]
	public bool MoveBase = true;

	[Tooltip("Should the joystick snap to finger? If it's FALSE, the MoveBase checkbox logic will be ommited")]
	public bool SnapsToFinger = true;

	[Space(15)]
	[Tooltip("Should the joystick be hidden on release?")]
	public bool HideOnRelease;

	public float MovementRange = 50;

	[Tooltip("Constraints on the joystick movement axis")]
	public ControlMovementDirection JoystickMoveAxis = ControlMovementDirection.Both;

	private Vector2 _initialStickPosition;
	/// <summary>
	/// Centre the stick's offset is measured from; it shifts with the base when the base follows
	/// the finger and resets on release.
	/// </summary>
	private Vector2 _intermediateStickPosition;
	private Vector2 _initialBasePosition;

	private RectTransform _baseTransform;
	private RectTransform _stickTransform;

	private float _oneOverMovementRange;

	#region Base methods

	private void Start()
	{
		_stickTransform = Stick.GetComponent<RectTransform>();
		_baseTransform = JoystickBase.GetComponent<RectTransform>();

		_initialStickPosition = _stickTransform.anchoredPosition;
		_intermediateStickPosition = _initialStickPosition;
		_initialBasePosition = _baseTransform.anchoredPosition;

		_stickTransform.anchoredPosition = _initialStickPosition;
		_baseTransform.anchoredPosition = _initialBasePosition;

		_oneOverMovementRange = 1 / MovementRange;
	}

	#endregion

	#region Event Handlers

	public void OnDrag(PointerEventData eventData)
	{
		// Falls back to the previously stored camera when the event supplies none.
		CurrentEventCamera = eventData.pressEventCamera ?? CurrentEventCamera;

		Vector3 testVect;
		RectTransformUtility.ScreenPointToWorldPointInRectangle(_stickTransform, eventData.position, CurrentEventCamera, out testVect);

		_stickTransform.position = testVect;

		Vector2 clampTest = _stickTransform.anchoredPosition;

		// JoystickMoveAxis is tested as bit flags; an axis not included is pinned to the reference
		// centre, so a horizontal-only stick keeps its y fixed.
		if ((JoystickMoveAxis & ControlMovementDirection.Horizontal) == 0)
			clampTest.x = _intermediateStickPosition.x;

		if ((JoystickMoveAxis & ControlMovementDirection.Vertical) == 0)
			clampTest.y = _intermediateStickPosition.y;

		_stickTransform.anchoredPosition = clampTest;

		Vector2 intermediateVector = new Vector2(clampTest.x, clampTest.y) - _intermediateStickPosition;

		float tempMag = intermediateVector.magnitude;

		Vector2 tempUnit = intermediateVector / tempMag;

		// With range 50, a drag 80 units right gives diff 30. With MoveBase and SnapsToFinger on,
		// base and centre shift 30 right, leaving the stick exactly 50 from the new centre.
		// Otherwise the stick is pulled back to 50 units in the same direction.
		if (tempMag > MovementRange)
		{
			if (MoveBase && SnapsToFinger)
			{
				float diff = intermediateVector.magnitude - MovementRange;

				Vector2 offtset = tempUnit * diff;

				_baseTransform.anchoredPosition += offtset;

				_intermediateStickPosition += offtset;
			}
			else
			{
				_stickTransform.anchoredPosition = _intermediateStickPosition + tempUnit * MovementRange;
			}
		}
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		_baseTransform.anchoredPosition = _initialBasePosition;
		_stickTransform.anchoredPosition = _initialStickPosition;

		_intermediateStickPosition = _initialStickPosition;
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		if (SnapsToFinger)
		{
			CurrentEventCamera = eventData.pressEventCamera ?? CurrentEventCamera;
			Vector3 localPoint;
			Vector3 finalPoint;

			RectTransformUtility.ScreenPointToWorldPointInRectangle(_stickTransform, eventData.position, CurrentEventCamera, out localPoint);
			RectTransformUtility.ScreenPointToWorldPointInRectangle(_baseTransform, eventData.position, CurrentEventCamera, out finalPoint);

			_baseTransform.position = finalPoint;
			_stickTransform.position = localPoint;

			// Records where the stick landed so later drags measure distance from the touch point,
			// not the Start position.
			_intermediateStickPosition = _stickTransform.anchoredPosition;
		}
		else
		{
			OnDrag(eventData);
		}
	}

	#endregion
}
