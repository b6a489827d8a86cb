using UnityEngine;

/// <summary>
/// Animation method prototypes:
/// DoSlowMotion(float startSpeed, float duration, float delay); //this method will slow the play-back speed of the current animation, over the duration from 'startSpeed' to '1x' with a 'delay' before the animation resumes playback
/// Instance.G2.MotionSpeed = float; //this will adjust the playback speed of the G2 Avatar.
/// </summary>
public class AnimationManager : MonoBehaviour
{
	private static AnimationManager instance;
	
	public BaseAvatar G2;
	public BaseAvatar Challenger;
	
	private static GameObject container;
	
	public event AnimationSpeedChange AnimationSpeedChangeEvent;
	
	public static AnimationManager Instance
	{
		get
		{
			// This only logs; null is still returned, so callers must not assume an instance
			// exists.
			if(!instance){
				Debug.LogError("There needs to be an AnimationManager script attached to a gameObject in the scene at design time");
			}
			return instance;
		}	
	}
	
	public void Awake()
	{
		instance = this;
	}
	
	public void Start()
	{
		// The key subscription is made in Start, after every Awake has set its singleton.
		if(ControlsManager.Instance){
			ControlsManager.Instance.KeyStrokeEvent += HandleControlsManagerInstanceKeyStrokeEvent;
		}
	}
	
	void HandleControlsManagerInstanceKeyStrokeEvent (Animations anim)
	{
		PlayG2Animation(anim);
	}
	
	public void PlayG2Animation(Animations anim)
	{
		// Requests that arrive during slow motion are dropped rather than queued.
		if(G2 && !G2.InSlowMotion){
			// The outgoing clip drops to layer 1 and the new one goes to layer 2, so the new clip
			// has the higher layer.
			G2.animation[ G2.CurrentAnimation.ToString() ].layer = 1;
			G2.CurrentAnimation = anim;
			G2.animation[ G2.CurrentAnimation.ToString() ].layer = 2;
			G2.animation.CrossFadeQueued( anim.ToString(), 0.2f, QueueMode.PlayNow );
		}
		
	}
	
	public void DoSlowMotion(float startSpeed, float duration, float delay)
	{
		if(AnimationSpeedChangeEvent != null){
			// With no avatars subscribed, slow motion does nothing.
			AnimationSpeedChangeEvent(startSpeed, duration, delay);
		}
	}
}
