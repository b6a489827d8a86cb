/*
 * Draws the main menu: a fixed background, then, inside mainMenuRect, a full-view button and nine
 * part toggles, each with its own skin and hover sound. Clicking a toggle runs its selection
 * property setter. The setter plays a click, raises LeavePopupEvent for the subject being left,
 * clears every selection, records the new subject, starts that part's camera animation and stops
 * the animation loop. The full-view button does the same reset but returns the camera and target
 * to full view, plays the idle animation and allows looping again. After the menu, OnGuiEvent lets
 * listeners draw.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {
	
	public static MainMenu Instance
	{
		get { return instance; }
	}
	
	public event OnGui OnGuiEvent;
	
	public event	EnterPopup EnterPopupEvent;
	
	public event LeavePopup LeavePopupEvent;
	
	static MainMenu instance;
	
	public GUISkin fullViewSkin, armSkin, backSkin, fightDeckSkin, headSkin, bootsSkin, matSkin, powerCoreSkin, sternumSkin, turnBucklesSkin;
	
	public PopupSubjects currentPopupSubject = PopupSubjects.FullView;
	public float popupAlphaRate = .1f;
	
	/// <summary>
	/// Each flag is set while the pointer is outside its button and cleared when the rollover sound
	/// plays on entry.
	/// </summary>
	bool playRollOver_FullView, playRollOver_Arm, playRollOver_Back, playRollOver_FightDeck, playRollOver_Head, playRollOver_Boots, playRollOver_Mat, playRollOver_PowerCore, playRollOver_Sternum, playRollOver_TurnBuckle;
	
	/// <summary>
	/// Kept from Start so the head setter can replay this loop and the other buttons can stop it.
	/// </summary>
	AudioResource headLoopResource;
	
	Vector3 mPos;

	/// <summary>
	/// The button rects are relative to mainMenuRect, because they are drawn inside a group placed
	/// there.
	/// </summary>
	public Rect mainMenuRect, fullViewRect = new Rect(0, 0, 279, 29), armRect = new Rect(0,0, 280, 35), backRect = new Rect(0, 0, 280, 35), fightDeckRect = new Rect(0, 0, 280, 35), headRect = new Rect(0, 0, 280, 35), bootsRect = new Rect(0, 0, 280, 35), matRect = new Rect(0, 0, 280, 35), powerCoreRect = new Rect(0, 0, 280, 35), sternumRect = new Rect(0, 0, 280, 35), turnBucklesRect = new Rect(0, 0, 280, 35);
		
	public float buttonHeight = 30f;
		
	public Texture2D mainBG, linesOverlay;
	
	/// <summary>
	/// isModalShowing draws the menu controls disabled; editMode lets a selected toggle be switched
	/// off.
	/// </summary>
	public bool isModalShowing, editMode;
	
	bool isArmSelected, isBackSelected, isFightDeckSelected, isHeadSelected, isBootSelected, isMatSelected, isPowerCoreSelected, isSternumSelected, isTurnbuckleSelected;
		
	public void Awake ()
	{
		instance = this;
		
		// With layout off, OnGUI skips the layout pass, which suits the fixed-rect GUI calls used
		// here.
		useGUILayout = false;
		
		PlayerService.Instance.PlayerGiveAchievementEvent += OnAchievement;
	}
	
	void Start ()
	{
		SoundEngine.instance.PlaySound(Sounds.startUpChime, false, false);
		
		SoundEngine.instance.PlaySound(Sounds.crowd, 0.37f, true, true, true);
		
		headLoopResource = SoundEngine.instance.PlaySound(Sounds.headLoop, 0f, false, true, true);
	}
	
	/// <summary>
	/// Lets other code raise EnterPopupEvent with a popup; it does nothing without subscribers.
	/// </summary>
	public void DispatchEnterEvent(BasePopup popup)
	{
		if (EnterPopupEvent != null) EnterPopupEvent(popup);
	}
	
	/// <summary>
	/// LeavePopupEvent is raised before any caller changes currentPopupSubject, so listeners
	/// receive the subject being left. The backing fields are cleared directly, so no setter runs
	/// and no extra sound or camera move follows.
	/// </summary>
	void ResetAllButtons ()
	{
		if (LeavePopupEvent != null) LeavePopupEvent (currentPopupSubject);
		
		isArmSelected = false;
		isBackSelected = false;
		isHeadSelected = false;
		isPowerCoreSelected = false;
		isMatSelected = false;
		isSternumSelected = false;
		isFightDeckSelected = false;
		isTurnbuckleSelected = false;
		isBootSelected = false;
	}
	
	public void OnAchievement()
	{
		// Relies on a scene object named PopupAchievement that carries a BasePopup. Without it,
		// Find returns null and the GetComponent call throws.
		GameObject.Find( "PopupAchievement" ).GetComponent<BasePopup>().Show() ;
		
		Debug.Log("MainMenu.OnAchievement should make the achievement popup appear");
	}
	
	void OnGUI ()
	{
		if (isModalShowing){
			// Controls drawn before the reset after EndGroup are disabled, so clicks do nothing
			// while a modal is up.
			GUI.enabled = false;
		}
		
		// Converts the pointer to group coordinates: y is flipped to count from the top, then
		// offset by the group origin. With mainMenuRect at (10, 50), a 726-pixel screen and the
		// pointer at (30, 600), mPos is (20, 76).
		mPos = new Vector3 (Input.mousePosition.x - mainMenuRect.x, Screen.height - Input.mousePosition.y - mainMenuRect.y);
		
		GUI.DrawTexture ( new Rect ( 0, 0, 304, 726 ) , mainBG );
		
		GUI.BeginGroup ( mainMenuRect );
		
		GUI.skin = fullViewSkin;
		// Full view has no setter, so the reset is done inline here.
		if( GUI.Button( fullViewRect, string.Empty ) ){
			SoundEngine.instance.PlaySound(Sounds.menuButtonClick, false, false);
			
			headLoopResource.StopSound(true);
			
			ResetAllButtons(); 
			
			currentPopupSubject = PopupSubjects.FullView; 
			
			Debug.Log("full view clicked");
			
			CameraController.Instance.ReturnToFullView();
			
			CameraTarget.Instance.ReturnToFullView();
			
			AnimationManager.Instance.PlayG2Animation( Animations.idleReadyBoxingStance );	
			
			AnimationLoop.Instance.CanLoop = true;
		}
		RollOverCheck(fullViewRect, ref playRollOver_FullView);
		
		GUI.skin = powerCoreSkin;
		// While a toggle is selected and editMode is off, its result is discarded, so clicking it
		// again keeps it selected. In editMode, clicking a selected toggle assigns false. That
		// still runs the setter, which clears all selections and replays that part's camera
		// animation.
		if( IsPowerCoreSelected && ! editMode ){
			GUI.Toggle( powerCoreRect, IsPowerCoreSelected, string.Empty);
		}else{
			IsPowerCoreSelected = GUI.Toggle( powerCoreRect, IsPowerCoreSelected, string.Empty);
		}	
		RollOverCheck(powerCoreRect, ref playRollOver_PowerCore);
		
		GUI.skin = headSkin;
		if( IsHeadSelected && ! editMode){
			GUI.Toggle( headRect, IsHeadSelected, string.Empty);
		}else{
			IsHeadSelected = GUI.Toggle( headRect, IsHeadSelected, string.Empty);
		}
		RollOverCheck(headRect, ref playRollOver_Head);
		
		GUI.skin = sternumSkin;
		if( IsSternumSelected && ! editMode ){
			GUI.Toggle( sternumRect, IsSternumSelected, string.Empty);
		}else{
			IsSternumSelected = GUI.Toggle( sternumRect, IsSternumSelected, string.Empty);
		}	
		RollOverCheck(sternumRect, ref playRollOver_Sternum);
		
		GUI.skin = armSkin;
		if( IsArmSelected && ! editMode  ){
			GUI.Toggle( armRect, IsArmSelected, string.Empty);
		}else{
			IsArmSelected = GUI.Toggle( armRect, IsArmSelected, string.Empty);
		}	
		RollOverCheck(armRect, ref playRollOver_Arm);
		
		GUI.skin = bootsSkin;
		if( IsBootSelected && ! editMode  ){
			GUI.Toggle( bootsRect, IsBootSelected, string.Empty);
		}else{
			IsBootSelected = GUI.Toggle( bootsRect, IsBootSelected, string.Empty);
		}
		RollOverCheck(bootsRect, ref playRollOver_Boots);
		
		GUI.skin = backSkin;
		if( IsBackSelected && ! editMode  ){
			GUI.Toggle( backRect, IsBackSelected, string.Empty);
		}else{
			IsBackSelected = GUI.Toggle( backRect, IsBackSelected, string.Empty);
		}		
		RollOverCheck(backRect, ref playRollOver_Back);
		
		GUI.skin = turnBucklesSkin;
		if( IsTurnbuckleSelected && ! editMode  ){
			GUI.Toggle( turnBucklesRect, IsTurnbuckleSelected, string.Empty);
		}else{
			IsTurnbuckleSelected = GUI.Toggle( turnBucklesRect, IsTurnbuckleSelected, string.Empty);
		}		
		RollOverCheck(turnBucklesRect, ref playRollOver_TurnBuckle);
				
		GUI.skin = matSkin;
		if( IsMatSelected && ! editMode  ){
			GUI.Toggle( matRect, IsMatSelected, string.Empty);
		}else{
			IsMatSelected = GUI.Toggle( matRect, IsMatSelected, string.Empty);
		}		
		RollOverCheck(matRect, ref playRollOver_Mat);
		
		GUI.skin = fightDeckSkin;
		if( IsFightDeckSelected && ! editMode ){
			GUI.Toggle( fightDeckRect, IsFightDeckSelected, string.Empty);
		}else{
			IsFightDeckSelected = GUI.Toggle( fightDeckRect, IsFightDeckSelected, string.Empty);
		}	
		RollOverCheck(fightDeckRect, ref playRollOver_FightDeck);
		
		GUI.EndGroup();
        
		// Restored before OnGuiEvent, so listeners draw enabled and with the default skin even
		// while the menu is modal.
		GUI.enabled = true;
		GUI.skin = null;
		
		if (OnGuiEvent != null) OnGuiEvent();
	}
	
	void RollOverCheck (Rect rect, ref bool playRollOver)
	{
		// Plays the rollover sound once when the pointer enters rect, and cannot play it again
		// until the pointer has left. mPos and rect are both in group coordinates.
		if (rect.Contains( mPos ))
		{
			if( playRollOver ){				
				playRollOver = false;
				SoundEngine.instance.PlaySound(Sounds.menuButtonRollover, false, false);
			}
		}else{
			playRollOver = true;
		}
	}
	
	public bool IsArmSelected{
		get {
			return isArmSelected;
		}
		set { 
			// Only a change does the work. ResetAllButtons runs before the subject and field are
			// set, so the leave event names the old subject and the reset does not clear the new
			// selection.
			if(isArmSelected != value) {
				SoundEngine.instance.PlaySound(Sounds.menuButtonClick, false, false);
				
				headLoopResource.StopSound(true);
				
				ResetAllButtons(); 
				
				currentPopupSubject = PopupSubjects.Arm; 
				
				isArmSelected = value;
				
				Debug.Log("arm clicked");
				
				CameraController.Instance.DoAnimation( CameraController.Instance.arm );
				
				// In this menu, only the full-view button turns looping back on.
				AnimationLoop.Instance.CanLoop = false;
			}
		}
	}
	
	public bool IsBackSelected{
		get {
			return isBackSelected;
		}
		set { 
			if(isBackSelected != value) {
				SoundEngine.instance.PlaySound(Sounds.menuButtonClick, false, false);
				
				headLoopResource.StopSound(true);
				ResetAllButtons(); 
				currentPopupSubject = PopupSubjects.Back; 
				isBackSelected = value;
				
				Debug.Log("back clicked");
				
				CameraController.Instance.DoAnimation( CameraController.Instance.back );
				
				AnimationLoop.Instance.CanLoop = false;
			}
		}
	}
	
	public bool IsFightDeckSelected{
		get {
			return isFightDeckSelected;
		}
		set { 
			if(isFightDeckSelected != value) {
				SoundEngine.instance.PlaySound(Sounds.menuButtonClick, false, false);
				
				headLoopResource.StopSound(true);
				ResetAllButtons(); 
				currentPopupSubject = PopupSubjects.FightDeck; 
				isFightDeckSelected = value;
				
				Debug.Log("fightdeck clicked");
				CameraController.Instance.DoAnimation( CameraController.Instance.fightDeck );				
				
				AnimationLoop.Instance.CanLoop = false;
			}
		}
	}
	
	public bool IsHeadSelected{
		get {
			return isHeadSelected;
		}
		set { 
			if(isHeadSelected != value) {
				SoundEngine.instance.PlaySound(Sounds.menuButtonClick, false, false);
				
				// Unlike the other parts, the head restarts the head loop sound instead of
				// stopping it.
				headLoopResource.PlaySound(true, 1f, true, true);
				
				ResetAllButtons(); 
				currentPopupSubject = PopupSubjects.Head; 
				isHeadSelected = value;

				Debug.Log("head clicked");
				
				CameraController.Instance.DoAnimation( CameraController.Instance.head );
				
				AnimationLoop.Instance.CanLoop = false;
			}
		}
	}
	
	public bool IsBootSelected{
		get {
			return isBootSelected;
		}
		set { 
			if(isBootSelected != value) {
				SoundEngine.instance.PlaySound(Sounds.menuButtonClick, false, false);
				
				headLoopResource.StopSound(true);
				
				ResetAllButtons(); 
				currentPopupSubject = PopupSubjects.Boots; 
				isBootSelected = value;
				
				Debug.Log("boot clicked");
				CameraController.Instance.DoAnimation( CameraController.Instance.boots );				
				
				AnimationLoop.Instance.CanLoop = false;
			}
		}
	}
	
	public bool IsMatSelected{
		get {
			return isMatSelected;
		}
		set { 
			if(isMatSelected != value) {
				SoundEngine.instance.PlaySound(Sounds.menuButtonClick, false, false);
				
				headLoopResource.StopSound(true);
				
				ResetAllButtons(); 
				currentPopupSubject = PopupSubjects.Mat; 
				isMatSelected = value;
				
				Debug.Log("mat clicked");
				CameraController.Instance.DoAnimation( CameraController.Instance.mat );				
				
				AnimationLoop.Instance.CanLoop = false;
			}
		}
	}
	
	public bool IsPowerCoreSelected{
		get {
			return isPowerCoreSelected;
		}
		set { 
			if(isPowerCoreSelected != value) {
				SoundEngine.instance.PlaySound(Sounds.menuButtonClick, false, false);
				
				headLoopResource.StopSound(true); 
				
				ResetAllButtons(); 
				currentPopupSubject = PopupSubjects.PowerCore; 
				isPowerCoreSelected = value;
				
				Debug.Log("PowerCore clicked");
				CameraController.Instance.DoAnimation( CameraController.Instance.powerCore );				
				
				AnimationLoop.Instance.CanLoop = false;
			}
		}
	}
	
	public bool IsSternumSelected{
		get {
			return isSternumSelected;
		}
		set { 
			if(isSternumSelected != value) {
				SoundEngine.instance.PlaySound(Sounds.menuButtonClick, false, false);
				
				headLoopResource.StopSound(true);
				
				ResetAllButtons(); 
				currentPopupSubject = PopupSubjects.Sternum; 
				isSternumSelected = value;
				
				Debug.Log("Sternum clicked");
				CameraController.Instance.DoAnimation( CameraController.Instance.sternum );				
				
				AnimationLoop.Instance.CanLoop = false;
			}
		}
	}
	
	public bool IsTurnbuckleSelected{
		get {
			return isTurnbuckleSelected;
		}
		set { 
			if(isTurnbuckleSelected != value) {
				SoundEngine.instance.PlaySound(Sounds.menuButtonClick, false, false);
				
				headLoopResource.StopSound(true);
				
				ResetAllButtons();
				
				currentPopupSubject = PopupSubjects.TurnBuckles; 
				
				isTurnbuckleSelected = value;
				
				Debug.Log("Turnbuckle clicked");
				
				CameraController.Instance.DoAnimation( CameraController.Instance.turnbuckles );				
				
				AnimationLoop.Instance.CanLoop = false;
			}
		}
	}		
}
