/*
 * Slides a UI element between its placed position and an offscreen spot on one side. The first
 * Update records the local position as home and, if startOutside is set, jumps the element out.
 * After that, isInside selects the direction, and the element moves at moveSpeed units per second.
 * It snaps to the end point on arrival, and state records progress as Moving, Inside or Outside.
 */
using UnityEngine;

public class UIMover : MonoBehaviour {
	private Transform trans;
	
	public ScreenOrientation screenOrientation;
	
	public float moveSpeed = 1000;
    public float customMoveHorizontal = 500f;
    public float customMoveVertical = 200f;
	
	/// <summary>
	/// Home position, captured on the first Update; all inside and outside targets are measured
	/// from it.
	/// </summary>
	private Vector3 startPosition = Vector3.zero;
	
	[HideInInspector] public bool isInside = true;
	public bool startOutside = false;
	
	
	[HideInInspector] public MenuItemMoveState state;
	
	/// <summary>
	/// Offscreen offsets of 200 vertically and 500 horizontally, replaced in Start by the custom
	/// values when hasCustomMovement is set.
	/// </summary>
	Vector3 moveUpVec = new Vector3(0, 200, 0);
	Vector3 moveRightVec = new Vector3(500, 0, 0);
    public bool hasCustomMovement = false;
	Vector3 upVec = new Vector3(0, 1, 0);
	Vector3 rightVec = new Vector3(1, 0, 0);
	
	bool isInitialized = false;
	
	// Use this for initialization
	void Start ()
	{
		trans = transform;
        if (hasCustomMovement)
        {
            moveUpVec.y = customMoveVertical;
            moveRightVec.x = customMoveHorizontal;
        }
	}
	
	// Update is called once per frame
	void Update ()
	{
		
		// Runs only once, on the first frame, after Start has cached trans and applied any custom
		// offsets.
		if (!isInitialized) {
			startPosition = trans.localPosition;
			if (startOutside)
			{
				switch (screenOrientation)
				{
				case ScreenOrientation.Left:
					trans.localPosition = startPosition - moveRightVec;
					break;
				case ScreenOrientation.Right:
					trans.localPosition = startPosition + moveRightVec;
					break;
				case ScreenOrientation.Top:
					trans.localPosition = startPosition + moveUpVec;
					break;
				case ScreenOrientation.Bottom:
					trans.localPosition = startPosition - moveUpVec;
					break;
			}
                // Marking Outside lets the inside branch start a slide. Because isInside defaults
                // to true, a startOutside element slides in at once unless isInside is cleared
                // first.
                state = MenuItemMoveState.Outside;
			}
			
			isInitialized = true;
		}
        if (isInside)
        {
			if (state != MenuItemMoveState.Inside)
			{
				state = MenuItemMoveState.Moving;
				switch (screenOrientation)
				{
				case ScreenOrientation.Left:
					trans.Translate (rightVec * moveSpeed * Time.deltaTime);
					// Overshoot is clamped: moveSpeed 1000 at 60 fps moves about 16.7 units a
					// frame, so from 500 left of home the element arrives in 30 frames and snaps
					// exactly to startPosition.
					if (trans.localPosition.x >= startPosition.x) {
						trans.localPosition = startPosition;
						state = MenuItemMoveState.Inside;
					}
					break;
				case ScreenOrientation.Right:
					trans.Translate (- rightVec * moveSpeed * Time.deltaTime);
					if (trans.localPosition.x <= startPosition.x) {
						trans.localPosition = startPosition;
						state = MenuItemMoveState.Inside;
					}
					break;
				case ScreenOrientation.Top:
					trans.Translate (- upVec * moveSpeed * Time.deltaTime);
					if (trans.localPosition.y <= startPosition.y) {
						trans.localPosition = startPosition;
						state = MenuItemMoveState.Inside;
					}
					break;
				case ScreenOrientation.Bottom:
					trans.Translate (upVec * moveSpeed * Time.deltaTime);
					if (trans.localPosition.y >= startPosition.y) {
						trans.localPosition = startPosition;
						state = MenuItemMoveState.Inside;
					}
					break;
				}
			}
		} 
		else 
		{
			if (state != MenuItemMoveState.Outside)
			{
				// Outside targets mirror the inside ones: the element leaves toward the side named
				// by screenOrientation (Left to negative x, Top to positive y) and stops at home
				// plus or minus the offset.
				state = MenuItemMoveState.Moving;
				switch (screenOrientation)
				{
				case ScreenOrientation.Left:
					trans.Translate (- rightVec * moveSpeed * Time.deltaTime);
					if (trans.localPosition.x <= startPosition.x - moveRightVec.x) {
						trans.localPosition = startPosition - moveRightVec;
						state = MenuItemMoveState.Outside;
					}
					break;
				case ScreenOrientation.Right:
					trans.Translate (rightVec * moveSpeed * Time.deltaTime);
					if (trans.localPosition.x >= startPosition.x + moveRightVec.x) {
						trans.localPosition = startPosition + moveRightVec;
						state = MenuItemMoveState.Outside;
					}
					break;
				case ScreenOrientation.Top:
					trans.Translate (upVec * moveSpeed * Time.deltaTime);
					if (trans.localPosition.y >= startPosition.y + moveUpVec.y) {
						trans.localPosition = startPosition + moveUpVec;
						state = MenuItemMoveState.Outside;
					}
					break;
				case ScreenOrientation.Bottom:
					trans.Translate (- upVec * moveSpeed * Time.deltaTime);
					if (trans.localPosition.y <= startPosition.y - moveUpVec.y) {
						trans.localPosition = startPosition - moveUpVec;
						state = MenuItemMoveState.Outside;
					}
					break;
				}
			}
		}
	}
}
