/*
 * Drives the G2 avatar through randomly picked combos of animations while looping is on, and sends
 * it back to the bind pose when looping is turned off. Setting CanLoop to a new value starts one
 * coroutine, RunLoop for true and GoToBindPose for false, while repeating the current value does
 * nothing. Both wait while G2 is in slow motion, because PlayG2Animation ignores requests then.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class AnimationSelection
{
	public Animations animation;
	public float time;
	public bool inSlowMotion;
}

[System.Serializable]
public class ComboList
{
	public AnimationSelection[] animationList;
}

public class AnimationLoop : MonoBehaviour
{
	private static AnimationLoop instance;
	private bool canLoop;
	
	public ComboList[] comboList;
	
	public bool canDoSlowMotion = true;

	public static AnimationLoop Instance
	{
		get
		{
			return instance;
		}
	}
	
	public bool CanLoop
	{
		get
		{
			return canLoop;
		}
		set
		{
			if(value && value != canLoop){
				canLoop = value;
				StartCoroutine( RunLoop() );
			}else if(!value && value != canLoop){
				canLoop = value;
				StartCoroutine( GoToBindPose() );
			}
		}
	}
	
	public void Awake()
	{
		instance = this;
	}
	
	public void Start()
	{
		CanLoop = true;
	}

	public IEnumerator GoToBindPose()
	{
		while(AnimationManager.Instance.G2.InSlowMotion){
			yield return new WaitForSeconds(0.025f);
		}
		AnimationManager.Instance.PlayG2Animation(Animations.bindPose);
	}
	
	public IEnumerator RunLoop()
	{
		while(CanLoop){
			// comboList must not be empty; the integer Random.Range excludes its upper bound, so
			// with 3 combos the index is 0, 1 or 2.
			AnimationSelection[] combo = comboList[Random.Range(0, comboList.Length)].animationList;
			yield return StartCoroutine( LoopCombo(combo) );
		}
	}
	
	private IEnumerator LoopCombo(AnimationSelection[] list)
	{
		int counter = 0;
		while(counter < list.Length && canLoop){
			// The counter only advances once a step has actually played, so slow motion delays the
			// combo rather than skipping steps.
			if(!AnimationManager.Instance.G2.InSlowMotion){
				AnimationSelection animationSelection = list[counter];
				AnimationManager.Instance.PlayG2Animation(animationSelection.animation);
				if(animationSelection.inSlowMotion){
					AnimationManager.Instance.DoSlowMotion(0.05f, 3f, 0f);
				}
				counter++;
				yield return new WaitForSeconds(animationSelection.time);
			}else{
				yield return new WaitForSeconds(0.25f);
			}
		}
		yield return null;
	}
	
}
