using UnityEngine;
using System.Collections;

/// <summary>
/// Holds the view point of each body part. DoAnimation hands a point to CameraTarget, and when the
/// 5 s move is over CameraAnimationCompleteEvent tells the popups which subject the camera is on.
/// </summary>
public class CameraController : MonoBehaviour {
	
	private static CameraController instance;
	
	public static CameraController Instance {
		get { return instance; }
	}
	
	public Transform arm, back, fightDeck, head, boots, mat, powerCore, sternum, turnbuckles;
	
	public event CameraAnimationComplete CameraAnimationCompleteEvent;
	
	/// <summary>
	/// Counts the moves, so that a newer call replaces a wait that is still running.
	/// </summary>
	private int moveCount;
	
	public void Awake() {
		instance = this;
	}
	
	public void DoAnimation(Transform point) {
		CameraTarget.Instance.GoToPoint(point);
		StartCoroutine( WaitForMove( ++moveCount ) );
	}
	
	/// <summary>
	/// MainMenu moves CameraTarget back itself; this only waits out the same 5 s return.
	/// </summary>
	public void ReturnToFullView() {
		StartCoroutine( WaitForMove( ++moveCount ) );
	}
	
	private IEnumerator WaitForMove(int move) {
		yield return new WaitForSeconds(5f);
		if (move == moveCount && CameraAnimationCompleteEvent != null) {
			CameraAnimationCompleteEvent(MainMenu.Instance.currentPopupSubject);
		}
	}
}
