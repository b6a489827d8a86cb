/*
 * Turns key presses from InputManager into animation requests, using a key table loaded from
 * KeyStrokes.xml. Start subscribes to the key events and starts the load coroutine, which replaces
 * keysList and raises LoadControlsCompleteEvent. A key down opens a combination, and every further
 * key down within 0.1 seconds is added to it as one lowercase string. The combination is checked
 * on the next key up or when the KeyPergatory wait ends, whichever comes first. CheckKeyInput then
 * raises KeyStrokeEvent with the matching animation.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
 
public class ControlsManager : MonoBehaviour
{
    public event ControlUp ControlUpEvent;
    public event KeyStroke KeyStrokeEvent;
    public event LoadControlsComplete LoadControlsCompleteEvent;

	static private ControlsManager instance;
	public Dictionary<string, KeyCodeObject> keysList = new Dictionary<string, KeyCodeObject>();
	
	public bool isKeyDown;
	
	float lastStartTime;
	string keyInQue;
		
	static public ControlsManager Instance{
		get { return instance; }
		set { instance = value; }
	}
	
	public void Awake ()
	{
		Instance = this;	
	}
	
	private void Start ()
	{			
		InputManager.Instance.KeyDownEvent += HandleInputManagerInstanceKeyDownEvent;	
		
		InputManager.Instance.KeyUpEvent += HandleInputManagerInstanceKeyUpEvent;	
		
		// keysList stays empty until this coroutine finishes, so key input arriving earlier, or
		// after a failed load, matches no entry.
		StartCoroutine( LoadKeyStrokes( false ));
	}
	
	void HandleInputManagerInstanceKeyUpEvent (EventType type, KeyCode code)
	{
		// Only the key up that first ends a combination checks it and raises ControlUpEvent.
		// Clearing keyInQue afterwards leaves the pending KeyPergatory nothing to check.
		if ( keyInQue != null ){
			CheckKeyInput(keyInQue);
			
			if (ControlUpEvent != null) ControlUpEvent(keyInQue);
		}
		
		keyInQue = null;
	}
	
	void HandleInputManagerInstanceKeyDownEvent (EventType type, KeyCode code)
	{
		if ( keyInQue == null )
		{
			// KeyCode.A becomes "a", so pressing A and then S within 0.1 seconds builds "as".
			keyInQue = code.ToString().ToLower();
			lastStartTime = Time.time;	
			
			StartCoroutine (KeyPergatory());
		}
		else if ( keyInQue != null && Time.time - lastStartTime < 0.1f )
		{
			// A key down more than 0.1 seconds after the combination opened, before any key up
			// clears it, is neither appended nor starts a new combination.
			keyInQue += code.ToString().ToLower();
		}
	}
	
	IEnumerator KeyPergatory()
	{
		// Waits out the 0.1 second combination window, then checks whatever combination has built
		// up and clears it, unless a newer combination has opened since, which has its own wait.
		float startTime = lastStartTime;
		yield return new WaitForSeconds( 0.1f );	
		
		if ( startTime != lastStartTime )
			yield break;
		
		if ( keyInQue != null)
			CheckKeyInput(keyInQue);
		
		keyInQue = null;
	}
							
	void CheckKeyInput(string code)
	{	
		// "as" also matches an entry stored as "sa". When both orders exist the reversed one wins,
		// and three or more keys match only exactly or fully reversed.
		if ( keysList.ContainsKey(code.ToLower()) || keysList.ContainsKey(ReverseString(code.ToLower())))
		{		
			if ( keysList.ContainsKey( ReverseString(code.ToLower())))
				code = ReverseString(code.ToLower());		
			
			Debug.Log ("what's the key? "+ code);
			Debug.Log ("CheckKeyInput: " + keysList[code].assignedAnimation.ToString());
			
			if (KeyStrokeEvent != null) KeyStrokeEvent(keysList[code].assignedAnimation);
		}
	}
	
	public IEnumerator LoadKeyStrokes ( bool loadInternal )
	{
		string filePath = "KeyStrokes.xml";
		
		// In the editor the file is read through a file URL to a fixed build directory; elsewhere
		// the bare name is requested as a relative URL.
		string baseURL = Application.isEditor ? "file://" + Path.GetDirectoryName("/Users/developer/Documents/Studio/clients/Client/Game/project/UnityWeb/WebBuild/") + "/" : string.Empty;
		
		Logger.Instance.Debug("LoadKeyStrokes called: " + baseURL + filePath);
		
		WWW locationWWW = new WWW (baseURL + filePath);
		
		yield return locationWWW;
		
		// On failure the previous keysList stays and the complete event is not raised.
		if (locationWWW.error != null)
		{
			Debug.Log("Error in getting data: " + locationWWW.error);
		}else{
			Logger.Instance.Debug("Returned KeyStrokes.xml: " + locationWWW.data);
			
			XmlDocument xml = parseXML(locationWWW.data);
			
			XmlNodeList nodes = xml.GetElementsByTagName("key");
			
			// The table is replaced before the loop, so a repeated key makes Add throw. That ends
			// the coroutine with only the rows read so far and no complete event.
			keysList = new Dictionary<string, KeyCodeObject>();
			
			foreach ( XmlElement node in nodes )
			{
				KeyCodeObject kc = new KeyCodeObject();
				
				// Attributes are read by position, not by name: first the move type, second the
				// key, third the animation, so their order in each element matters.
				kc.key = node.Attributes.Item( 1 ).Value.ToLower();			
				kc.moveType = ResolveMoveTypesFromString(node.Attributes.Item( 0 ).Value);	
												
				kc.assignedAnimation = ResolveAnimationFromString(node.Attributes.Item( 2 ).Value);
												
				keysList.Add(node.Attributes.Item( 1 ).Value.ToLower(), kc);
			}
			
			if (LoadControlsCompleteEvent != null) LoadControlsCompleteEvent(keysList);
		}						
	}
	
	/// <summary>
	/// parse the XML 
	/// @param data xml data to parse
	/// @return XML object
	/// </summary>
	private XmlDocument parseXML(string data)
	{		
		XmlDocument controlsXMLFile = new XmlDocument();
		
		// With no resolver, external DTDs and entities are not fetched. Malformed data makes
		// LoadXml throw and ends the load.
		controlsXMLFile.XmlResolver = null;
				
		controlsXMLFile.LoadXml(data);
		
		controlsXMLFile.PreserveWhitespace = true;		
		
		return controlsXMLFile;
	}
	
	MoveTypes ResolveMoveTypesFromString ( string type )
	{
		MoveTypes[] mt = ((MoveTypes[]) Enum.GetValues(typeof(MoveTypes)));
		
		foreach ( MoveTypes m in mt )
		{
			// Case-insensitive match against enum names; a name that matches nothing becomes
			// Taunt.
			if ( type.ToLower() == m.ToString().ToLower() )
				return m;
		}
		
		return MoveTypes.Taunt;
	}
	
	Animations ResolveAnimationFromString ( string type )
	{
		Animations[] anims = ((Animations[]) Enum.GetValues(typeof(Animations)));
		
		foreach ( Animations a in anims )
		{
			// Same lookup, with unknown names falling back to idleReadyBoxingStance.
			if ( type.ToLower() == a.ToString().ToLower() )
				return a;
		}
		
		return Animations.idleReadyBoxingStance;
	}
	
	public string ReverseString(string s)
	{
		char[] charArray = s.ToCharArray();
		Array.Reverse( charArray );
		return new string( charArray );
	}
}

/// <summary>
/// One row of the key table; key holds the same lowercase string that keys the row in keysList.
/// </summary>
public class KeyCodeObject
{
	public string key;
	public MoveTypes moveType;
	public Animations assignedAnimation;
}
