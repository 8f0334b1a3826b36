/*
 * Turns touch or mouse input into button and screen events each frame. It raycasts only against
 * the "Buttons" layer through the camera given to SetCamera, and does nothing until that camera is
 * set. On mobile it keeps the buttons hit this frame in touchList and compares them with a copy of
 * last frame's list, so a button the finger slid off still gets a button-up. Off mobile, the Fire1
 * button drives the same events from the mouse position.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Input
/// </summary>
public class  InputManager : MonoBehaviour,IInput
{
	public event ButtonDown onButtonDown;
	public event ButtonUp onButtonUp;
	public event ButtonHover onButtonHover;
	public event ScreenTouch onScreenTouch;
	public event ButtonPressed onButtonPressed;
	public event ScreenTouchEnded onScreenTouchEnded;
	public event ScreenTouchMoved onScreenMoved;
	/// <summary>
	/// Each Trigger method checks its event for null first, because invoking an event with no
	/// subscribers would throw a NullReferenceException.
	/// </summary>
	public void TriggerButtonPressedEvent(GameObject button)
	{
		if (onButtonPressed != null)
		{
			onButtonPressed(button);
		}
	}
	public void TriggerButtonDownEvent(GameObject button)
	{
		if (onButtonDown != null)
		{
			onButtonDown(button);
		}	
	}	
	public void TriggerButtonUpEvent(GameObject button)
	{
		if (onButtonUp != null)
		{
			onButtonUp(button);
		}	
	}
	public void TriggerButtonHoverEvent(GameObject button)
	{
		if (onButtonHover != null)
		{
			onButtonHover(button);
		}
	}	
	public void TriggerScreenTouchEvent(Vector2 position)
	{
		if (onScreenTouch != null)
		{
			onScreenTouch(position);
		}
	}
	public void TriggerScreenTouchEndedEvent(Vector2 position)
	{
		if (onScreenTouchEnded != null)
		{
			onScreenTouchEnded(position);
		}
    }
	public void TriggerScreenMovedEvent(Vector2 position, GameObject button)
	{
		if (onScreenMoved != null)
		{
			onScreenMoved(position, button);
		}
	}
	
	private RaycastHit hit;
	
	public Camera activeCamera;
	
	private Ray ray;
	
	private Touch touch;
	
	/// <summary>
	/// touchList holds the buttons hit this frame, touchesOld is last frame's snapshot, and
	/// endedList gathers buttons whose touch ended this frame.
	/// </summary>
	List<GameObject> touchList = new List<GameObject>();
	GameObject[]     touchesOld;
	List<GameObject> endedList = new List<GameObject>();
	
	///<summary>
	///Set the current active 2D or 3D camera
	///</summary>
	public void SetCamera(Camera currentCamera)
	{
		activeCamera = currentCamera;
	}
	
	void Update()
	{
		if (activeCamera)
		{
			if (GeneralFunctions.IsMobile())
            {
				//if we have some touches
				if(Input.touchCount>0)
				{
					// The copy is taken before clearing so that last frame's hits survive for the
					// slide-off comparison after the touch loop.
					touchesOld = new GameObject[touchList.Count];
					
					touchList.CopyTo(touchesOld);
					touchList.Clear();
						
					//for each touch
					for (int i = 0; i < Input.touchCount; i++)
					{
						touch = Input.GetTouch(i);
						TriggerScreenTouchEvent(touch.position);
						if (touch.phase == TouchPhase.Ended)
						{
							TriggerScreenTouchEndedEvent(touch.position);
						}
						ray = activeCamera.ScreenPointToRay(Input.GetTouch(i).position);
						//if we hit something
                        if (Physics.Raycast(ray, out hit, Mathf.Infinity,1<<LayerMask.NameToLayer("Buttons"))) 
						{
							touchList.Add(hit.collider.gameObject);
							//send the finger is touching
							if (touch.phase == TouchPhase.Began)
							{
								//send button down value
								TriggerButtonDownEvent(hit.collider.gameObject);
							}
							if(touch.phase == TouchPhase.Ended)
							{
								//send button up value
								TriggerButtonUpEvent(hit.collider.gameObject);
								endedList.Add(hit.collider.gameObject);
								DebugMessages.Write("button up 1 " + hit.collider.gameObject + " buton nr " + i);
							}
							if(touch.phase == TouchPhase.Moved)
							{
								//send moved value
								TriggerScreenMovedEvent(touch.position, hit.collider.gameObject);
							}

							//send button pressed value
							if(touch.phase != TouchPhase.Began && 
								touch.phase != TouchPhase.Ended && 
								touch.phase != TouchPhase.Moved)
							{
								TriggerButtonPressedEvent(hit.collider.gameObject);
							}
							//send the finger is hovering above the game object
							TriggerButtonHoverEvent(hit.collider.gameObject);
						}
					}
				
					// Example: last frame a finger rested on button A, and this frame it moved
					// onto empty space. A is in touchesOld but not in touchList, so it gets a
					// button-up here.
					foreach(GameObject aGameObjectOld in touchesOld)
					{
						if (!touchList.Contains(aGameObjectOld))
						{
							DebugMessages.Write("button up 2 " + aGameObjectOld.name);
							TriggerButtonUpEvent(aGameObjectOld);
						}
					}
					//a button whose finger lifted off was released above: not again next frame
					foreach(GameObject anEndedGameObject in endedList)
					{
						touchList.Remove(anEndedGameObject);
					}
					endedList.Clear();
				}
				else
				{
					// With no touches both lists are reset, so the next touch starts with no
					// previous-frame buttons to compare against.
					touchesOld = new GameObject[]{};
					touchList.Clear();
				}
			}
            else
            {
				// The mouse path keeps no history, so a button-up only fires if the cursor is over
				// the button when Fire1 is released.
				touchesOld = new GameObject[]{};
				touchList.Clear();

				ray = activeCamera.ScreenPointToRay (Input.mousePosition);

				if (Input.GetButton("Fire1")) 
				{
					TriggerScreenTouchEvent(Input.mousePosition);
				}
				if (Input.GetButtonUp("Fire1")) 
				{
					TriggerScreenTouchEndedEvent(Input.mousePosition);
				}

                if (Physics.Raycast(ray, out hit, Mathf.Infinity,1<<LayerMask.NameToLayer("Buttons")))
				{	
					
	                // Unlike the touch path, pressed and moved are sent every frame Fire1 is held
	                // over a button, including the frame it goes down.
	                if (Input.GetButton("Fire1"))
					{
						TriggerButtonPressedEvent(hit.collider.gameObject);
						TriggerScreenMovedEvent(Input.mousePosition, hit.collider.gameObject);
					}
					if (Input.GetButtonDown("Fire1"))
					{
						TriggerButtonDownEvent(hit.collider.gameObject);
					}
					if ((Input.GetButtonUp("Fire1")))
					{
						TriggerButtonUpEvent(hit.collider.gameObject);
					}
					TriggerButtonHoverEvent(hit.collider.gameObject);
					
				}
			}
		}
		
	}
	
}
