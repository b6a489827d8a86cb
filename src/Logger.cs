/*
 * Collects log messages, echoes each one to the Unity console, and shows their accumulated text in
 * a scrollable panel at the top right of the screen. Callers go through the static Instance, which
 * creates a Logger GameObject on first use. init loads the icon that adds an on-screen visibility
 * toggle, while Show and Hide set visibility directly.
 */
using System.Collections.Generic;
using UnityEngine;

public class Logger : MonoBehaviour {
#region public properties
	public bool showOutputBackground;
	public bool isVisible;
#endregion
	
#region class methods
	private static Logger instance;
	
	private static GameObject container;
#endregion
	
#region private properties
	private List<string> debugList;
	private List<string> infoList;
	private List<string> warnList;
	private List<string> errorList;
	private List<string> fatalList;
	
	private string tmp;
	private string traceLog = string.Empty;
	
	private Texture2D icon;
	private Vector2 scrollPosition;
#endregion
	
#region public methods
	public static Logger Instance {
		get {
			// Unity's object truth test also treats a destroyed Logger as missing, so a fresh one
			// is made. AddComponent runs Awake immediately, so the lists exist before Instance
			// returns.
			if ( !instance ) {
				container = new GameObject();
				container.name = "Logger";
				instance = container.AddComponent( typeof( Logger ) ) as Logger;
			}
			
			return instance;
		}
	}
	
	public void Awake() {
		this.debugList = new List<string>();
		this.infoList = new List<string>();
		this.warnList = new List<string>();
		this.errorList = new List<string>();
		this.fatalList = new List<string>();
	}
	
	public void init() {
		// Without init the icon stays null and OnGUI draws no toggle button, so the panel appears
		// only through Show.
		icon = Resources.Load( "Debugger/debugIcon") as Texture2D;
		showOutputBackground = true;
	}
	
	public void Show() {
		isVisible = true;
	}
	
	public void Hide() {
		isVisible = false;
	}
	
	
	public void Debug(string msg) {
		UnityEngine.Debug.Log( msg );
		// Each entry reads like "(Debug: 12.5) msg" followed by a blank line, the number being
		// seconds since the level loaded.
		tmp = "(Debug: " + Time.timeSinceLevelLoad + ") " + msg + "\n\n";
		traceLog += tmp;
		
		debugList.Add( tmp );
		
		// The scroll view clamps an infinite vertical offset to its bottom, so the newest entry
		// comes into view.
		scrollPosition = new Vector2( this.scrollPosition.x, float.PositiveInfinity );
	}
	
	public void Info(string msg) {
		UnityEngine.Debug.Log( msg );
		tmp = "(Info: " + Time.timeSinceLevelLoad + ") " + msg + "\n\n";
		traceLog += tmp;
		
		infoList.Add( tmp );
		
		scrollPosition = new Vector2( this.scrollPosition.x, float.PositiveInfinity );
	}
	
	public void Warn(string msg) {
		UnityEngine.Debug.LogWarning( msg );
		tmp = "(Warn: " + Time.timeSinceLevelLoad + ") " + msg + "\n\n";
		traceLog += tmp;
		
		warnList.Add( tmp );
		
		scrollPosition = new Vector2( this.scrollPosition.x, float.PositiveInfinity );
	}
	
	public void Error(string msg) {
		UnityEngine.Debug.LogError( msg );
		tmp = "(Error: " + Time.timeSinceLevelLoad + ") " + msg + "\n\n";
		traceLog += tmp;
		
		errorList.Add( tmp );
		
		scrollPosition = new Vector2( this.scrollPosition.x, float.PositiveInfinity );
	}
	
	public void Fatal(string msg) {
		UnityEngine.Debug.LogError( msg );
		tmp = "(Fatal: " + Time.timeSinceLevelLoad + ") " + msg + "\n\n";
		traceLog += tmp;
		
		fatalList.Add( tmp );
		
		scrollPosition = new Vector2( this.scrollPosition.x, float.PositiveInfinity );
	}
	
	public void OnGUI() {
		if ( icon ) {
			// An empty button supplies the click area, and the icon is drawn over the same
			// 25-pixel square near the bottom right corner.
			if ( GUI.Button( new Rect( Screen.width - 30, Screen.height - 30, 25, 25), string.Empty) ) {
				isVisible = !isVisible;
			}
			
			GUI.DrawTexture( new Rect( Screen.width - 30, Screen.height - 30, 25, 25), icon );
		}
		
		if ( !isVisible ) {
			return;	
		}
		
		// The background box is laid out in its own area first so it sits behind the scroll view
		// in the same rectangle, 5 pixels from the top and right edges.
		if ( showOutputBackground ) {
			GUILayout.BeginArea( new Rect( Screen.width - 355, 5, 350, 250));
			GUILayout.Box( string.Empty, GUILayout.Width( 350 ), GUILayout.Height( 250 ) );
			GUILayout.EndArea();
		}
		
		GUILayout.BeginArea( new Rect( Screen.width - 355, 5, 350, 250));
		// Storing the returned position keeps the user's scrolling between frames until the next
		// log entry jumps it to the end.
		this.scrollPosition = GUILayout.BeginScrollView( this.scrollPosition, GUILayout.Width( 350 ), GUILayout.Height( 250 ) );
		GUILayout.Label( this.traceLog );
		GUILayout.EndScrollView();
		GUILayout.EndArea();
	}
	#endregion
}
