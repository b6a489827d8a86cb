/*
 * Polls the mouse each frame and reads keys from GUI events, re-raising both as events. Update
 * reports button down and up, then raycasts from the pointer to report presses, releases and
 * hovering over colliders, tracking the hovered object in currentGameObject. Each raycast leaves
 * its result in the hit field that the events pass on.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
	public event MouseUp MouseUpEvent;
	public event MouseDown MouseDownEvent;
	public event MouseMove MouseMoveEvent;	
	public event MousePress MousePressEvent;
	public event MouseRelease MouseReleaseEvent;
	public event MouseOver MouseOverEvent;
	public event MouseOut MouseOutEvent;
				
	public event KeyDown KeyDownEvent;
	public event KeyUp KeyUpEvent;	
			
	private static InputManager instance;
	private static GameObject container;
	
	public bool isMouseDown;
	
	private GameObject currentGameObject;
	
	private Event e;
	
	private Ray ray;
	
	private RaycastHit hit;
	
	public Vector3 worldPos = default(Vector3);
	public Vector3 screenPos = default(Vector3);
	
	private Vector3 lastWorldPos = default(Vector3);
		
	public static InputManager Instance
	{
		get 
		{
			// Lazy creation gives the first caller, such as ControlsManager.Start, a working
			// instance even when none was placed in the scene.
			if (!instance)
			{
				container = new GameObject();
				container.name = "InputManager";
				instance = container.AddComponent(typeof(InputManager)) as InputManager;
			}
			
			return instance;
		}
	}
			
	private void Start ()
	{
						
	}
	
	public void Update ()
	{	
		worldPos = Input.mousePosition;
		// Input.mousePosition counts y from the bottom, so screenPos flips it to count from the
		// top. On a 600-pixel screen, y 100 becomes y 500.
		screenPos = new Vector3(worldPos.x, Screen.height - worldPos.y, worldPos.z);
		
		if (Input.GetMouseButtonDown(0))
		{
			isMouseDown = true;
			
			if (MouseDownEvent != null) MouseDownEvent(worldPos, screenPos);
							
			if (doRayCast(worldPos))
				if( MousePressEvent != null ) MousePressEvent(worldPos, screenPos, hit);
		}else if (Input.GetMouseButtonUp(0))
		{
			isMouseDown = false;
			
			if (MouseUpEvent != null) MouseUpEvent(worldPos, screenPos);
			
			
			if (doRayCast(worldPos))
				if( MouseReleaseEvent != null ) MouseReleaseEvent(worldPos, screenPos, hit);
		}
										
		// Move, over and out are checked only on frames where the pointer moved since the last
		// frame.
		if (worldPos != lastWorldPos)
		{
			if (MouseMoveEvent != null) MouseMoveEvent(worldPos, screenPos);
			
			if (doRayCast(worldPos) && MouseOverEvent != null)
			{
				// Over fires on every move while the same object stays hit. Moving straight onto
				// another object fires out for the old one and clears it, so over for the new one
				// waits for the next move.
				if(currentGameObject == null || (currentGameObject && currentGameObject == hit.collider.gameObject) )
				{
					currentGameObject = hit.collider.gameObject;
					
					MouseOverEvent(worldPos, screenPos, hit);
				}else if( currentGameObject && currentGameObject != hit.collider.gameObject)
				{						
					
					if (MouseOutEvent != null) MouseOutEvent(worldPos, screenPos, currentGameObject);
								
					currentGameObject = null;
				}
			}else
			{
				// Reached when nothing is hit, no main camera exists or no one listens for over;
				// any tracked object then gets its out event.
				if(currentGameObject)
				{
					
					if (MouseOutEvent != null) MouseOutEvent(worldPos, screenPos, currentGameObject);
								
					currentGameObject = null;
				}
			}
		}
		
		lastWorldPos = worldPos;
	}
	
	public void OnGUI()
	{	
		e = Event.current;
		
		// Keys are read from GUI events, which carry both down and up transitions with a key code.
		// A printable key's down also comes as a character event with no key code, which is skipped.
		if ( e.isKey )
		{
			if ( e.type == EventType.KeyDown && e.keyCode != KeyCode.None && KeyDownEvent != null ){
				KeyDownEvent( e.type, e.keyCode);
			}
			else if ( e.type == EventType.KeyUp && KeyUpEvent != null ){
				KeyUpEvent( e.type, e.keyCode);
			}
		}			
	}
	
	private bool doRayCast (Vector3 pos)
	{
		if (Camera.mainCamera)
		{
			ray = Camera.mainCamera.ScreenPointToRay(new Vector3(pos.x, pos.y, 0f));
			
			if ( Physics.Raycast (ray, out hit) )
			{	
				return true;
			}
		}			
		
		return false;
	}
}
