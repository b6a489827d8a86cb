/*
 * Holds an avatar's animation state and plays slow motion on request. Start subscribes to
 * AnimationManager's speed-change event, which calls StartSlowMotion; that starts an iTween value
 * tween toward 1 and sets InSlowMotion. Each tween update sets MotionSpeed, which copies the value
 * to speed and to every AnimationState. Completion clears InSlowMotion and restores 1x, and while
 * the flag is set PlayG2Animation and AnimationLoop hold off.
 */
using UnityEngine;

/// <summary>
/// This class should be attached to all characters (G2, challenger)
/// </summary>
public class BaseAvatar : MonoBehaviour
{	
	protected bool _inSlowMotion;
	
	public float speed;
	public bool debug;
	
	public Animations _currentAnimation = Animations.bindPose;
	
	protected float _motionSpeed = 1f;
	
	

	
	public Animations CurrentAnimation{
		get{
			return _currentAnimation;
		}
		set{
			_currentAnimation = value;
		}
	}
	
	public bool InSlowMotion{
		get{
			return _inSlowMotion;
		}
		set{
			_inSlowMotion = value;
		}
	}
	
	public float MotionSpeed
	{
		get{
			return _motionSpeed;
		}
		set{
			_motionSpeed = value;
			speed = value;
			// Applies to every clip on this object, so a value of 0.5 halves playback of all of
			// them, not just the current one.
			foreach(AnimationState state in animation){
				state.speed = value;
			}
		}
	}
	
	public void Awake()
	{
	
	}
	
	public void Start()
	{
		AnimationManager.Instance.AnimationSpeedChangeEvent += HandleAnimationManagerInstanceAnimationSpeedChangeEvent;
	}
	
	
	protected void SetWrapModes(WrapMode mode)
	{
		foreach(Animations anim in System.Enum.GetValues(typeof(Animations))){
			if(animation[anim.ToString()] != null){
				animation[anim.ToString()].wrapMode = mode; // or Loop, PingPong, ClampForever, or whatever
			}
		}
	}
	
	public void HandleAnimationManagerInstanceAnimationSpeedChangeEvent (float amount, float duration, float delay)
	{
		StartSlowMotion(amount, duration, delay);
	}
	
	public void Update()
	{	
		animation.CrossFade( Animations.idleReadyBoxingStance.ToString() );
	}
	
	public void HandleAnimationCompleteEvent(string animationName)
	{
		Debug.Log("ANIMATION COMPLETED: " + animationName);
	}

	protected void StartSlowMotion(float startSpeed, float duration, float delay)
	{
		// iTween calls HandleTimerUpdate and HandleTimerComplete by name on this gameObject, so
		// renaming them silently stops the callbacks; startSpeed 0.05, duration 3 and delay 0 ramp
		// speed from 0.05 to 1 over three seconds.
		iTween.ValueTo(gameObject,iTween.Hash("delay",delay,"time",duration,"from",startSpeed,"to",1,"EaseType",iTween.EaseType.easeInOutSine,"onupdate","HandleTimerUpdate","oncomplete","HandleTimerComplete"));	
		InSlowMotion = true;
	}
	
	protected void HandleTimerComplete()
	{
		InSlowMotion = false;
		MotionSpeed = 1f;
	}
	
	protected void HandleTimerUpdate(float amt)
	{
		MotionSpeed = amt;
		
	}
	
	public void OnGUI()
	{
		// With debug on, draws one button per Animations value that plays it on G2 through
		// AnimationManager.
		if(!debug){
			useGUILayout = false;
			return;
		}
		useGUILayout = true;
		foreach(Animations anim in System.Enum.GetValues(typeof(Animations))){
			if(GUILayout.Button(anim.ToString())){
				AnimationManager.Instance.PlayG2Animation(anim);	
			}
		}
	}

}
