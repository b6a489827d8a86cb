/*
 * Draws an info popup through MainMenu's OnGui event. The whole popup fades in and out, and up to
 * four hover hotspots each fade in their own text image. Start subscribes to MainMenu and
 * CameraController events: a finished camera animation whose subject matches popupSubject calls
 * Show, and any leave event resets and hides the popup. Hovering a hotspot marks it visited and
 * dispatches an enter event; when this popup's enter event finds every hotspot visited, it grants
 * an achievement component named after the GameObject. The EarnedAchievement subject instead draws
 * a modal with close, login and register hit areas.
 */
using UnityEngine;

public class BasePopup : MonoBehaviour {
	public PopupSubjects popupSubject;
	public PopupTypes popupType;
	public GUIStyle oneBtnStyle;
	public GUIStyle twoBtnStyle;
	public GUIStyle threeBtnStyle;
	public GUIStyle fourBtnStyle;
	public GUIStyle fiveBtnStyle;
	public Texture2D oneTextAreaImg;
	public Texture2D twoTextAreaImg;
	public Texture2D threeTextAreaImg;
	public Texture2D fourTextAreaImg;
	public Texture2D fiveTextAreaImg;
	public Texture2D achievementImg;
	public Texture2D achievementAuthImg;
	
	public Rect mainBoxRect;
	public Rect oneBtnRect;
	public Rect twoBtnRect;
	public Rect threeBtnRect;
	public Rect fourBtnRect;
	public Rect fiveBtnRect;
	private Rect achievementRect;
	/// <summary>
	/// These offsets are relative to achievementRect, because they are only used inside its GUI
	/// group.
	/// </summary>
	private Rect achievementCloseRect = new Rect( 595, 15, 35, 35);
	private Rect achievementLoginRect = new Rect( 165, 180, 35, 20);
	private Rect achievementRegisterRect = new Rect( 215, 180, 50, 20);

	public Rect oneTextAreaRect;
	public Rect twoTextAreaRect;
	public Rect threeTextAreaRect;
	public Rect fourTextAreaRect;
	public Rect fiveTextAreaRect;
	public bool isOneSelected;
	public bool isTwoSelected;
	public bool isThreeSelected;
	public bool isFourSelected;
	public bool isFiveSelected;
	
	/// <summary>
	/// Master opacity for everything the popup draws; DoOnGUI returns at once while it is 0. Apart
	/// from Start's reset, only HandleAlphaUpdate writes it, driven by the tweens in Show and Hide.
	/// </summary>
	private float alpha;
	/// <summary>
	/// Per-hotspot text opacities, stepped on each GUI pass by MainMenu's popupAlphaRate rather
	/// than tweened.
	/// </summary>
	private float text1Alpha;
	private float text2Alpha;
	private float text3Alpha;
	private float text4Alpha;
	private Vector2 mPos;
	
	private Rect lastRectSelected;

	public int explorerAchievementId = 12;

	public void Start() {
		// Centres the achievement image on screen; a 1024x768 screen and a 640x400 image give x
		// 192, y 184. This runs for every popup, so achievementImg must be assigned even on
		// hotspot popups.
		this.achievementRect = new Rect( Screen.width * 0.5f - this.achievementImg.width * 0.5f, Screen.height * 0.5f - this.achievementImg.height * 0.5f, this.achievementImg.width, this.achievementImg.height);
		
		// The component has no OnGUI of its own; all drawing is driven by MainMenu's OnGuiEvent
		// calling DoOnGUI.
		MainMenu.Instance.OnGuiEvent += new OnGui(this.DoOnGUI);
		MainMenu.Instance.LeavePopupEvent += new LeavePopup(this.HandleMainMenuInstanceLeavePopupEvent);
		MainMenu.Instance.EnterPopupEvent += new EnterPopup(this.HandleMainMenuInstanceEnterPopupEvent);
		
		CameraController.Instance.CameraAnimationCompleteEvent += new CameraAnimationComplete(this.HandleCameraControllerInstanceCameraAnimationCompleteEvent);
		
		this.alpha = 0;
		// All text areas share one placement, so the selected text fades in over the others as
		// they fade out.
		this.oneTextAreaRect = new Rect( 0, this.topBuffer, 299, 231);
		this.twoTextAreaRect = new Rect( 0, this.topBuffer, 299, 231);
		this.threeTextAreaRect = new Rect( 0, this.topBuffer, 299, 231);
		this.fourTextAreaRect = new Rect( 0, this.topBuffer, 299, 231);
		
		// FullView popups appear immediately instead of waiting for a camera animation.
		if ( this.popupSubject == PopupSubjects.FullView ) {
			this.Show();	
		}
	}
	
	/// <summary>
	/// The subject argument is not checked, so every subscribed popup clears its selection and
	/// hides on any leave event.
	/// </summary>
	private void HandleMainMenuInstanceLeavePopupEvent(PopupSubjects subject) {
		this.ResetAllButtons();
		this.Hide();
	}
	
	private void HandleMainMenuInstanceEnterPopupEvent(BasePopup popup) {
		// Every popup receives each enter event, so only the popup that was entered evaluates its
		// visits.
		if ( popup == this ) {
			bool earned = false;
			
			if ( this.popupType == PopupTypes.oneHotspot || this.popupType == PopupTypes.noHotSpots ) {
				if ( this.visited[0] == true ) {
					earned = true;
				}
			}
			
			if ( this.popupType == PopupTypes.twoHotspots ) {
				if ( this.visited[0] == true && this.visited[1] == true ) {
					earned = true;
				}
			}
			
			if ( this.popupType == PopupTypes.threeHotspots ) {
				if ( this.visited[0] == true && this.visited[1] == true && this.visited[2] == true ) {
					earned = true;
				}
			}
			
			if ( this.popupType == PopupTypes.fourHotspots ) {
				if ( this.visited[0] == true && this.visited[1] == true && this.visited[2] == true && this.visited[3] == true ) {
					earned = true;
				}
			}
			
			if ( earned == true ) {
				// The component is keyed by the GameObject name and granted only once, after which
				// the explorer achievement is checked for completion.
				if ( !PlayerService.HasAchievementComponent( popup.name ) ) {
					PlayerService.GiveAchievementComponent( popup.name );
					
					if ( PlayerService.HasEarnedComponentsForAchievement( this.explorerAchievementId ) ) {
						PlayerService.GiveAchievement( this.explorerAchievementId );
					}
				}
			}
		}
	}
	
	private void HandleCameraControllerInstanceCameraAnimationCompleteEvent(PopupSubjects currentPopupSubject) {
		Debug.Log( "Camera animation complete: " + currentPopupSubject + ", popupSubject: " + popupSubject );

		if ( currentPopupSubject == this.popupSubject ) {
			this.Show();
		}
	}
	
	public void Show() {
		// Setting isModalShowing makes non-achievement popups skip their drawing until Hide clears
		// it.
		if ( this.popupSubject == PopupSubjects.EarnedAchievement ) {
			MainMenu.Instance.isModalShowing = true;
		}
		
		// With no hotspot to hover, showing the popup counts as selecting its single text. visited
		// is set before DispatchEnterEvent so any enter handler reached from it already counts
		// this visit.
		if ( this.popupType == PopupTypes.noHotSpots ) {
			SoundEngine.instance.PlaySound(Sounds.infoButtonRollover,false,false);
			ResetAllButtons();
			visited[0] = true;
			MainMenu.Instance.DispatchEnterEvent(this);
			isOneSelected = true;
		}
		// iTween calls HandleAlphaUpdate by name with values from 0 to 1, so renaming that method
		// silently stops the fade.
		iTween.ValueTo(gameObject, iTween.Hash("from",0,"to",1,"easetype",iTween.EaseType.linear,"onupdate","HandleAlphaUpdate"));
	}
	
	public void Hide() {
		// Skipping an already hidden popup avoids a 1-to-0 tween that would jump it to full
		// opacity before fading. It also avoids clearing isModalShowing for a modal that is not
		// showing.
		if ( this.alpha == 0 ) {
			return;	
		}
		
		if ( this.popupSubject == PopupSubjects.EarnedAchievement ) {
			MainMenu.Instance.isModalShowing = false;
		}
		
		iTween.ValueTo(gameObject, iTween.Hash("from",1,"to",0,"easetype",iTween.EaseType.linear,"onupdate","HandleAlphaUpdate"));
	}

	private void HandleAlphaUpdate( float amt ) {
		this.alpha = amt;
	}
	
	/// <summary>
	/// Remembers the selected button's rect before clearing every flag; if several flags were set,
	/// the later check wins, so two and four selected leaves fourBtnRect.
	/// </summary>
	public void ResetAllButtons() {
		if ( isOneSelected ) {
			this.lastRectSelected = oneBtnRect;
		}
		if ( isTwoSelected ) {
			this.lastRectSelected = twoBtnRect;
		}
		if ( isThreeSelected ) {
			this.lastRectSelected = threeBtnRect;
		}
		if ( isFourSelected ) {
			this.lastRectSelected = fourBtnRect;
		}
		if ( isFiveSelected ) {
			this.lastRectSelected = fiveBtnRect;
		}
		
		isOneSelected = false;
		isTwoSelected = false;
		isThreeSelected = false;
		isFourSelected = false;
		isFiveSelected = false;
	}
	
	/// <summary>
	/// Visit flags by hotspot index, holding indices 0 to 3 for the four hotspots DoOnGUI can draw.
	/// </summary>
	bool[] visited = new bool[]{false,false,false,false};

	private float topBuffer = 492;
	
	private void DoOnGUI() {
		if ( this.alpha == 0 ) {
			return;	
		}
		
		GUI.color = new Color( 1, 1, 1, alpha);
		// Input.mousePosition has its origin at the bottom left while GUI rects use the top left;
		// on a 600-pixel-high screen, mouse y 100 becomes GUI y 500.
		mPos = new Vector2(Input.mousePosition.x,Screen.height - Input.mousePosition.y);
		
		// The achievement modal returns before the isModalShowing check below, which would
		// otherwise hide the modal itself.
		if ( this.popupSubject == PopupSubjects.EarnedAchievement ) {
			GUI.BeginGroup( this.achievementRect );
				// Empty label-styled buttons act as invisible hit areas over the image art.
				if ( GUI.Button( this.achievementCloseRect, string.Empty, "label" ) ) {
					this.Hide();	
				}
				
				if ( PlayerService.IsLoggedIn() ) {
					GUI.DrawTexture( new Rect( 0, 0, this.achievementAuthImg.width, this.achievementAuthImg.height ), this.achievementAuthImg );
				} else {
					GUI.DrawTexture( new Rect( 0, 0, this.achievementImg.width, this.achievementImg.height ), this.achievementImg );
					
					if ( GUI.Button( this.achievementLoginRect, string.Empty, "label" ) ) {
						// ExternalCall invokes the named JavaScript function on the hosting web
						// page, passing the path.
						Application.ExternalCall( "popLogin", "/sydator/login_pop.aspx" );	
					}
					
					if ( GUI.Button( this.achievementRegisterRect, string.Empty, "label" ) ) {
						Application.ExternalCall( "popRegister", "/sydator/register_pop.aspx" );	
					}
				}
			
			GUI.EndGroup();
			
			return;
		}
		
		if ( MainMenu.Instance.isModalShowing ) {
			return;
		}
		
		// noHotSpots has no button: only its single text, selected in Show, fades in.
		if ( this.popupType == PopupTypes.noHotSpots ) {
			if ( isOneSelected ) {
				// Opacity climbs by popupAlphaRate each pass and stops once it reaches or passes
				// 1; with a rate of 0.3 it goes 0, 0.3, 0.6, 0.9, 1.2.
				if ( text1Alpha < 1 ) {
					text1Alpha += MainMenu.Instance.popupAlphaRate;
				}
				GUI.color = new Color( 1, 1, 1, text1Alpha);
				GUI.DrawTexture( this.oneTextAreaRect, this.oneTextAreaImg );
			} else {
				// Deselected text keeps drawing while it fades; at a rate of 0.25 from 1 it goes
				// 0.75, 0.5, 0.25, 0, then stops drawing.
				if ( this.text1Alpha > 0 ) {
					text1Alpha -= MainMenu.Instance.popupAlphaRate;
					GUI.color = new Color( 1, 1, 1, text1Alpha);
					GUI.DrawTexture( this.oneTextAreaRect, this.oneTextAreaImg );	
				}
			}
			
			return;
		}
		
		// Selection happens on hover and only on entering an unselected hotspot. It persists after
		// the mouse leaves, until another hotspot is hovered or the popup is left.
		if ( oneBtnRect.Contains( mPos ) && !isOneSelected) {
			Debug.Log("button one contains mouse");
			SoundEngine.instance.PlaySound(Sounds.infoButtonRollover,false,false);
			ResetAllButtons();
			visited[0] = true;
			MainMenu.Instance.DispatchEnterEvent(this);
			isOneSelected = true;
		}
		
		// The toggle's return value is discarded, so it only renders the selected state and clicks
		// change nothing.
		GUI.Toggle( oneBtnRect, isOneSelected, string.Empty, oneBtnStyle );
		
		if ( isOneSelected ) {
			if ( text1Alpha < 1 ) {
				text1Alpha += MainMenu.Instance.popupAlphaRate;
			}
			GUI.color = new Color( 1, 1, 1, text1Alpha);
			GUI.DrawTexture( this.oneTextAreaRect, this.oneTextAreaImg );
		} else {
			if ( this.text1Alpha > 0 ) {
				text1Alpha -= MainMenu.Instance.popupAlphaRate;
				GUI.color = new Color( 1, 1, 1, text1Alpha);
				GUI.DrawTexture( this.oneTextAreaRect, this.oneTextAreaImg );	
			}
		}
		
		// Restores the master opacity, because the text block above left GUI.color at that text's
		// own alpha.
		GUI.color = new Color( 1, 1, 1, alpha);
		
		// Relies on PopupTypes order: threeHotspots is at least twoHotspots and threeHotspots but
		// below fourHotspots, so it draws buttons one to three.
		if ( this.popupType >= PopupTypes.twoHotspots ) {
			if ( twoBtnRect.Contains( mPos ) && !isTwoSelected) {
				Debug.Log("button two contains mouse");
				SoundEngine.instance.PlaySound(Sounds.infoButtonRollover,false,false);
				ResetAllButtons();
				visited[1] = true;
				MainMenu.Instance.DispatchEnterEvent(this);
				isTwoSelected = true;
			}
			
			GUI.Toggle( twoBtnRect, isTwoSelected, string.Empty, twoBtnStyle );
			
			if ( isTwoSelected ) {
				if ( text2Alpha < 1 ) {
					text2Alpha += MainMenu.Instance.popupAlphaRate;
				}
				GUI.color = new Color( 1, 1, 1, text2Alpha);
				GUI.DrawTexture( this.twoTextAreaRect, this.twoTextAreaImg );
			} else {
				if ( this.text2Alpha > 0 ) {
					text2Alpha -= MainMenu.Instance.popupAlphaRate;
					GUI.color = new Color( 1, 1, 1, text2Alpha);
					GUI.DrawTexture( this.twoTextAreaRect, this.twoTextAreaImg );	
				}
			}
		}
		
		GUI.color = new Color( 1, 1, 1, alpha);
		
		if ( this.popupType >= PopupTypes.threeHotspots ) {
			if ( threeBtnRect.Contains( mPos ) && !isThreeSelected) {
				Debug.Log("button three contains mouse");
				SoundEngine.instance.PlaySound(Sounds.infoButtonRollover,false,false);
				ResetAllButtons();
				visited[2] = true;
				MainMenu.Instance.DispatchEnterEvent(this);
				isThreeSelected = true;
			}
			GUI.Toggle( threeBtnRect, isThreeSelected, string.Empty, threeBtnStyle );
			
			if ( isThreeSelected ) {
				if ( text3Alpha < 1 ) {
					text3Alpha += MainMenu.Instance.popupAlphaRate;
				}
				GUI.color = new Color( 1, 1, 1, text3Alpha);
				GUI.DrawTexture( this.threeTextAreaRect, this.threeTextAreaImg );
			} else {
				if ( this.text3Alpha > 0 ) {
					text3Alpha -= MainMenu.Instance.popupAlphaRate;
					GUI.color = new Color( 1, 1, 1, text3Alpha);
					GUI.DrawTexture( this.threeTextAreaRect, this.threeTextAreaImg );	
				}
			}
		}
		
		GUI.color = new Color( 1, 1, 1, alpha);
		
		if ( this.popupType >= PopupTypes.fourHotspots ) {
			if ( fourBtnRect.Contains( mPos ) && !isFourSelected) {
				Debug.Log("button four contains mouse");
				SoundEngine.instance.PlaySound(Sounds.infoButtonRollover,false,false);
				ResetAllButtons();
				visited[3] = true;
				MainMenu.Instance.DispatchEnterEvent(this);
				isFourSelected = true;
			}
			
			GUI.Toggle( fourBtnRect, isFourSelected, string.Empty, fourBtnStyle );
			
			if ( isFourSelected ) {
				if ( text4Alpha < 1 ) {
					text4Alpha += MainMenu.Instance.popupAlphaRate;
				}
				GUI.color = new Color( 1, 1, 1, text4Alpha);
				GUI.DrawTexture( this.fourTextAreaRect, this.fourTextAreaImg );
			} else {
				if ( this.text4Alpha > 0 ) {
					text4Alpha -= MainMenu.Instance.popupAlphaRate;
					GUI.color = new Color( 1, 1, 1, text4Alpha);
					GUI.DrawTexture( this.fourTextAreaRect, this.fourTextAreaImg );	
				}
			}
		}
	}
}
