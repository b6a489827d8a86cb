/*
 * Keeps one lazily created PlayerService component that logs a player in and out, registers, saves
 * and grants achievements through JSON posts to a web service. Static methods forward to instance
 * methods, which build a request, put a SydatorCryptoUtil-encrypted Hash on it and post it through
 * WebService. A callback then parses each response into PlayerData, decides success or error from
 * its Status and, in most callbacks, its PlayerId, and raises the matching event. While logged
 * out, achievements and components wait in pending lists, and a handler on the login event replays
 * them once a login succeeds. Save and Logout read PlayerData.Instance, so they need a completed
 * login first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class PlayerService : MonoBehaviour {
	
	
	
	#region State
	public states state;
	/// <summary>
	/// Set true only by OnLogin after a successful, non-anonymous answer, and false by an anonymous
	/// answer or a successful logout; each public Has and Give method uses it to pick between the
	/// pending lists and PlayerData.Instance.
	/// </summary>
	private bool isLoggedIn;
	
	public enum states {
		UNINITIALIZED,
		LOGGING_IN,
		LOADING,
		LOADED,
		SAVING,
		SAVED,
		NONE,
		ERROR
	};

	#endregion
	
	#region Events

	public event PlayerSaved PlayerSavedEvent;
	public event PlayerSaveError PlayerSaveErrorEvent;
	public event PlayerLogin PlayerLoginEvent;
	public event PlayerLoginError PlayerLoginErrorEvent;	
	public event PlayerLogout PlayerLogoutEvent;
	public event PlayerLogoutError PlayerLogoutErrorEvent;
	public event PlayerRegister PlayerRegisterEvent;
	public event PlayerRegisterError PlayerRegisterErrorEvent;
	public event PlayerGiveAchievement PlayerGiveAchievementEvent;
	public event PlayerGiveAchievementError PlayerGiveAchievementErrorEvent;	
	public event PlayerGiveAchievementComponent PlayerGiveAchievementComponentEvent;
	public event PlayerGiveAchievementComponentError PlayerGiveAchievementComponentErrorEvent;
	#endregion
	
	#region Instance
	static private PlayerService instance;
	static private GameObject container;
	
	/// <summary>
	/// Unity's bool test on instance is also false for a destroyed component, so a destroyed
	/// service is recreated here. Every event gets an empty handler because the callbacks raise
	/// events without a null check, and raising an event with no subscriber would throw
	/// NullReferenceException.
	/// </summary>
	static public PlayerService Instance {
		get {
			if (!instance) {
				container = new GameObject();
				container.name = "PlayerService";
				instance = container.AddComponent(typeof(PlayerService)) as PlayerService;
				instance.PlayerSavedEvent +=new PlayerSaved(instance.OnSavedDummyEvent);
				instance.PlayerSaveErrorEvent += new PlayerSaveError(instance.OnSaveErrorDummyEvent);
				instance.PlayerLoginEvent += new PlayerLogin(instance.OnLoginDummyEvent);
				instance.PlayerLoginErrorEvent += new PlayerLoginError(instance.OnLoginErrorDummyEvent);
				instance.PlayerLogoutEvent += new PlayerLogout(instance.OnLogoutDummyEvent);
				instance.PlayerLogoutErrorEvent += new PlayerLogoutError(instance.OnLogoutErrorDummyEvent);
				instance.PlayerRegisterEvent += new PlayerRegister(instance.OnRegisterDummyEvent);
				instance.PlayerRegisterErrorEvent += new PlayerRegisterError(instance.OnRegisterErrorDummyEvent);
				instance.PlayerGiveAchievementComponentEvent += new PlayerGiveAchievementComponent(instance.OnGiveAchievementComponentDummyEvent);
				instance.PlayerGiveAchievementComponentErrorEvent += new PlayerGiveAchievementComponentError(instance.OnGiveAchievementComponentErrorDummyEvent);
				instance.PlayerGiveAchievementEvent += new PlayerGiveAchievement(instance.OnGiveAchievementDummyEvent);
				instance.PlayerGiveAchievementErrorEvent += new PlayerGiveAchievementError(instance.OnGiveAchievementErrorDummyEvent);
				// Subscribed after the empty handler, so each successful login replays what was
				// earned while logged out.
				instance.PlayerLoginEvent += instance.GiveUnauthenticatedAchievements;
			}
			return instance;
		}
	}
	
	private void OnSavedDummyEvent() { }
	private void OnSaveErrorDummyEvent() { }
	private void OnLoginDummyEvent() { }
	private void OnLoginErrorDummyEvent() { }
	private void OnLogoutDummyEvent() { }
	private void OnLogoutErrorDummyEvent() { }
	private void OnRegisterDummyEvent() { }
	private void OnRegisterErrorDummyEvent() { }
	private void OnGiveAchievementDummyEvent() { }
	private void OnGiveAchievementErrorDummyEvent() { }
	private void OnGiveAchievementComponentDummyEvent() { }
	private void OnGiveAchievementComponentErrorDummyEvent() { }


	
	#endregion
	
	public static void SetPlayerID(int id) {
		Instance.playerID = id;
		Instance.state = states.UNINITIALIZED;
	}
	
	public static void Register(string username, string password, string email, string dob) {
		Instance._Register(username,password,email,dob);
	}

	public static void CheckForExistingLogin() {
		Instance._CheckForExistingLogin();
	}
	
	public static void Login(string username, string sessionid) {
		Instance._Login(username,sessionid);
	}
	
	public static void DebugLogin(string username, string password) {
		Instance._DebugLogin(username,password);
	}
	
	/// <summary>
	/// Hold ids earned while logged out; GiveUnauthenticatedAchievements drains and clears both
	/// after login.
	/// </summary>
	public List<int> AchievementsToGiveOnLogin = new List<int>();
	public List<string> AchievementComponentsToGiveOnLogin = new List<string>(); 
	/// <summary>
	/// Duplicates are checked against whichever store the login state selects. Logged out, the id
	/// waits in the pending list; logged in, it goes straight into
	/// PlayerData.Instance.AchievementComponents with no server request. The event is raised in
	/// both cases.
	/// </summary>
	public static void GiveAchievementComponent(string id) {
		if (HasAchievementComponent(id)) {
			Debug.Log ("cannot give achievement component twice");
			return;
		}
		if (!IsLoggedIn()) {
			Instance.AchievementComponentsToGiveOnLogin.Add (id);
			Debug.Log ("Player not logged in, holding on to achievement component: " + id);
			Instance.PlayerGiveAchievementComponentEvent();			
		}
		else {
			PlayerData.Instance.AchievementComponents.Add (id);
			Debug.Log ("Give Achievement Component: " + id);
			Instance.PlayerGiveAchievementComponentEvent();
		}
	}
	
	/// <summary>
	/// Logged out, the id is queued and the event raised at once; logged in, the event comes later
	/// from OnAchievementGiven after the server answers.
	/// </summary>
	public static void GiveAchievement(int id) {
		if (HasAchievement(id)) {
			Debug.Log ("cannot give achievement twice");
			return;
		}
		if (!IsLoggedIn()) {
			Instance.AchievementsToGiveOnLogin.Add (id);
			Debug.Log("Player not logged in, holding on to achievement: " + id);
			Instance.PlayerGiveAchievementEvent();
		}
		else {
			Instance._GiveAchievement(id);
		}
	}
	
	/// <summary>
	/// True when every component string listed in Achievements.map[id] is held, in the pending list
	/// if logged out or in PlayerData.Instance if logged in; for a list of "a" and "b" with only
	/// "a" held it logs "Missing component: b" and returns false.
	/// </summary>
	public static bool HasEarnedComponentsForAchievement(int id) {
		if (!IsLoggedIn()) {
			Debug.Log ("Checking pending components for achievement " + id + "...");
			foreach (string c in Achievements.map[id]) {
				if (!Instance.AchievementComponentsToGiveOnLogin.Contains(c)) {
					Debug.Log ("Missing component: " + c);
					return false;
				}
			}
			Debug.Log ("Has earned achievement: " + id);
			return true;								
		}
		foreach (string c in Achievements.map[id]) {
			if (!PlayerData.Instance.AchievementComponents.Contains(c)) {
				Debug.Log ("Missing component: " + c);
				return false;
			}
		}
		Debug.Log ("Has earned achievement: " + id);
		return true;

		
	}
	
	public static bool HasAchievement(int id) {
		if (!IsLoggedIn()) {
			return Instance.AchievementsToGiveOnLogin.Contains(id);
		}
		foreach (int i in PlayerData.Instance.Achievements) {
			Debug.Log ("Has achievement: " + i);
		}		
		return PlayerData.Instance.Achievements.Contains(id);
	}

	public static bool HasAchievementComponent(string id) {
		if (!IsLoggedIn()) {
			return Instance.AchievementComponentsToGiveOnLogin.Contains(id);
		}
		return PlayerData.Instance.AchievementComponents.Contains(id);
	}
	
	public static void Save() {
		Instance._Save ();
	}
	
	public static void Logout() {
		Instance._Logout();
	}
	
	public static bool IsLoggedIn() { return Instance.isLoggedIn; }

	public string baseURL = "http://203.0.113.10:9091/sydator/wrbgameservice.asmx/";
	public string loginURL = "LoginPlayer";
	public string logoutURL = "LogoutPlayer";
	public string registerURL = "RegisterPlayer";
	public string saveURL = "UpdatePlayer";
	public string achievementURL = "GiveAchievement";
	public string getPlayerURL = "GetPlayer";
	
	public int playerID = -1;
	string username = string.Empty;
	string password = string.Empty;
	string query = string.Empty;
	/// <summary>
	/// hash, query and results hold the last hash text, request body and response that OnGUIDebug
	/// shows.
	/// </summary>
	string hash = string.Empty;
	string results = string.Empty;
	
	/// <summary>
	/// Posts a fixed GetPlayer body and hands the answer to OnLogin, so an anonymous answer leaves
	/// the player logged out with no event, an error answer raises PlayerLoginErrorEvent and a
	/// player answer logs in.
	/// </summary>
	public void _CheckForExistingLogin() {
		query = "{ request: { \"__type\":\"SydatorLib.Player\",\"PlayerId\":\"0\",\"Anonymous\":\"False\", \"Hash\": \"sQE3pzSKF7qxy39Fp9VohFRIO7C0Oyyj\" } }";
		
		
		Debug.Log (query);
		byte[] result = System.Text.Encoding.UTF8.GetBytes(query);
		
		WWWForm form = new WWWForm();
		Hashtable headers = form.headers;
		headers["Content-Type"] = "application/json; charset=utf-8";
		WebService.Instance.PostRaw(baseURL + getPlayerURL, result, headers, new WebPostCallback(OnLogin));
	}
	
	public void _Login(string username, string sessionid) {
		SydatorWebRequests.SydatorLoginRequest player = new SydatorWebRequests.SydatorLoginRequest();
		player.UserName = username;
		player.SessionId = sessionid;
		// The hash text is session id, "-1", user name and a fixed suffix; for session "abc" and
		// user "bob" it is "abc-1bobFalse-1-1-1-1-1-1-1-1", which is also kept in hash for
		// display.
		player.Hash = SydatorCryptoUtil.Encrypt(sessionid+"-1" + username + "False-1-1-1-1-1-1-1-1");
		hash = sessionid+"-1" + username + "False-1-1-1-1-1-1-1-1";
		
		PostJson (baseURL + loginURL, player, new WebPostCallback(OnLogin));
	}
	
	/// <summary>
	/// Builds a hash as _Login does but sends nothing: the fixed answer below goes straight to
	/// OnLogin, logging in locally as PlayerId 106 with AchievementsCompleted "4,".
	/// </summary>
	public void _DebugLogin(string username, string password) {
		SydatorWebRequests.SydatorDebugLoginRequest player = new SydatorWebRequests.SydatorDebugLoginRequest();
		player.UserName = username;
		player.Password = password;
		player.Hash = SydatorCryptoUtil.Encrypt("-1" + username + password + "False-1-1-1-1-1-1-1-1");
		hash = "-1" + username + password + "False-1-1-1-1-1-1-1-1";
		
		string result = "{\"__type\":\"SydatorLib.Player\",\"SessionId\":\"\",\"PlayerId\":106,\"Email\":\"\",\"UserName\":\"testplayer\",\"Password\":\"\",\"DOB\":\"\",\"Anonymous\":false,\"Credits\":2,\"CurrentMatch\":-1,\"CurrentTrainingLevel\":-1,\"Losses\":-1,\"AttackValue\":-1,\"StructureValue\":-1,\"ChargeValue\":-1,\"SpeedValue\":-1,\"ItemsAvailable\":\"ItemsAvailable,\",\"ItemsUsed\":\"\",\"TexturesAvailable\":\"texturesavailab,\",\"TexturesUsed\":\"\",\"AchievementsCompleted\":\"4,\",\"Status\":\"OK\",\"StatusMessage\":\"OK\",\"Hash\":\"\"}";
	
		
		OnLogin(result);
		
	}

	
	/// <summary>
	/// An anonymous answer clears PlayerData.Instance and the login flag without raising an event;
	/// PlayerId -1 or Status ERROR raises the error event and changes nothing; otherwise the answer
	/// becomes PlayerData.Instance.
	/// </summary>
	void OnLogin(string result) {
		DebugResults (result);
		PlayerData answer = LitJson.JsonMapper.ToObject<PlayerData>(result);
		answer.ParseAchievements();		
		
		if (answer.Anonymous) {
			PlayerData.Instance = null;
			isLoggedIn = false;
		}
		else if (answer.PlayerId == -1 || answer.Status == "ERROR") {
			PlayerLoginErrorEvent();
		}
		else {
			PlayerData.Instance = answer;
			// Set before the event so the replay handler sees a logged-in player and sends pending
			// achievements to the server instead of queueing them again.
			isLoggedIn = true;
			PlayerLoginEvent();
		}
	}
	

	
	/// <summary>
	/// Needs PlayerData.Instance set. The hash text is the achievement id followed by the player
	/// id, so id 4 and PlayerId 106 give "4106".
	/// </summary>
	void _GiveAchievement(int id) {
		Debug.Log("Give Achievement: " + id);
		SydatorWebRequests.SydatorGiveAchievementRequest request = new SydatorWebRequests.SydatorGiveAchievementRequest();
		request.PlayerId = PlayerData.Instance.PlayerId;
		request.AchievementId = id;
		request.Hash = SydatorCryptoUtil.Encrypt(id+string.Empty+PlayerData.Instance.PlayerId);
		
		PostJson (baseURL + achievementURL, request, new WebPostCallback(OnAchievementGiven));
	}
	
	/// <summary>
	/// The same response is read twice, once as the request type for AchievementId and once as
	/// PlayerData for PlayerId and Status. Ids still in the pending list are ignored; otherwise an
	/// error answer raises the error event and a success adds the id to
	/// PlayerData.Instance.Achievements.
	/// </summary>
	void OnAchievementGiven(string result) {
		DebugResults (result);
		
		SydatorWebRequests.SydatorGiveAchievementRequest r = LitJson.JsonMapper.ToObject<SydatorWebRequests.SydatorGiveAchievementRequest>(result);
		PlayerData answer = LitJson.JsonMapper.ToObject<PlayerData>(result);
		int id = r.AchievementId;
		
		if (!AchievementsToGiveOnLogin.Contains(id)) {
			if (answer.PlayerId == -1 || answer.Status == "ERROR") {
				PlayerGiveAchievementErrorEvent();
			}
			else {
				PlayerData.Instance.Achievements.Add(id);
				PlayerGiveAchievementEvent();
			}
		}
	}
	
	/// <summary>
	/// Runs from the login event with isLoggedIn already true, so GiveAchievement posts and
	/// GiveAchievementComponent writes to PlayerData rather than adding to the list being
	/// enumerated, which would throw InvalidOperationException. Each list is cleared only after its
	/// loop.
	/// </summary>
	void GiveUnauthenticatedAchievements() {
		foreach(int i in AchievementsToGiveOnLogin) {
			if (!HasAchievement(i)) {
				Debug.Log("Giving achievement earned before login: " + i);
				GiveAchievement(i);
			}
		}
		AchievementsToGiveOnLogin.Clear();
		foreach(string c in AchievementComponentsToGiveOnLogin) {
			GiveAchievementComponent(c);
		}
		AchievementComponentsToGiveOnLogin.Clear();
	}
	
	/// <summary>
	/// Sends only UserName, Credits and the encrypted PlayerData.Instance.ToString() text; the
	/// server's answer then replaces the local player in OnSave. Needs a prior login.
	/// </summary>
	public void _Save() {
		SydatorWebRequests.SydatorSaveRequest request = new SydatorWebRequests.SydatorSaveRequest();
		request.UserName = PlayerData.Instance.UserName;
		request.Credits = PlayerData.Instance.Credits;
		Debug.Log ("Hash:" + PlayerData.Instance.ToString());
		request.Hash = SydatorCryptoUtil.Encrypt(PlayerData.Instance.ToString());
		
		
		
		string query = SydatorWebRequests.GetJSON(request);
		Debug.Log (query);

		
	  	byte[] result = System.Text.Encoding.UTF8.GetBytes(query);
		
		
		WWWForm form = new WWWForm();
		Hashtable headers = form.headers;
		headers["Content-Type"] = "application/json; charset=utf-8";
		WebService.Instance.PostRaw(baseURL + saveURL, result, headers, new WebPostCallback(OnSave));
	}
	
	
	void OnSave(string result) {
		Debug.Log (result);		
		PlayerData saved = LitJson.JsonMapper.ToObject<PlayerData>(result);
		saved.ParseAchievements();
		if (saved.PlayerId == -1 || saved.Status == "ERROR") {
			PlayerSaveErrorEvent();
		}
		else {
			PlayerData.Instance = saved;
			PlayerSavedEvent ();
		}
	}
	
	/// <summary>
	/// Reuses the login request type, filled with only the user name and an encrypted
	/// PlayerData.Instance.ToString() hash.
	/// </summary>
	public void _Logout() {
		SydatorWebRequests.SydatorLoginRequest player = new SydatorWebRequests.SydatorLoginRequest();
		player.UserName = PlayerData.Instance.UserName;		
		Debug.Log ("Hash:" + PlayerData.Instance.ToString());
		player.Hash = SydatorCryptoUtil.Encrypt(PlayerData.Instance.ToString());
		
		string query = SydatorWebRequests.GetJSON(player);
		Debug.Log (query);

		
	  	byte[] result = System.Text.Encoding.UTF8.GetBytes(query);
		
		
		WWWForm form = new WWWForm();
		Hashtable headers = form.headers;
		headers["Content-Type"] = "application/json; charset=utf-8";
		WebService.Instance.PostRaw(baseURL + logoutURL, result, headers, new WebPostCallback(OnLogout));
	}
	
	
	/// <summary>
	/// Only Status decides failure here, not PlayerId; success clears the login flag and
	/// PlayerData.Instance before raising the event.
	/// </summary>
	void OnLogout(string result) {
		Debug.Log (result);		
		if (LitJson.JsonMapper.ToObject<PlayerData>(result).Status == "ERROR") {
			PlayerLogoutErrorEvent();
		}
		else {
			isLoggedIn = false;
			PlayerData.Instance = null;
			PlayerLogoutEvent();
		}
	}
	
	
	
	public void _Register(string username, string password, string email, string dob) {
		SydatorWebRequests.SydatorRegisterRequest player = new SydatorWebRequests.SydatorRegisterRequest();
		player.UserName = username;
		player.Password = password;
		player.Email = email;
		player.DOB = dob;
		player.Hash = SydatorCryptoUtil.Encrypt("-1" + email + username + password + dob + "True-1-1-1-1-1-1-1-1");
		
		string query = SydatorWebRequests.GetJSON(player);
		Debug.Log ("Register request for: " + username);

		
	  	byte[] result = System.Text.Encoding.UTF8.GetBytes(query);
		
		
		WWWForm form = new WWWForm();
		Hashtable headers = form.headers;
		headers["Content-Type"] = "application/json; charset=utf-8";
		WebService.Instance.PostRaw (baseURL + registerURL, result, headers, new WebPostCallback(OnRegister));
	}

	/// <summary>
	/// PlayerData.Instance takes the answer before it is checked, so it holds the answer even when
	/// the error event fires; isLoggedIn is not changed, so registering does not log the player in.
	/// </summary>
	void OnRegister(string result) {
		Debug.Log (result);		
		PlayerData.Instance = LitJson.JsonMapper.ToObject<PlayerData>(result);
		if (PlayerData.Instance.PlayerId == -1 || PlayerData.Instance.Status == "ERROR") {
			PlayerRegisterErrorEvent();
		}
		else {
			PlayerRegisterEvent();
		}
	}
	
	List<byte[]> messageQueue = new List<byte[]>();
	/// <summary>
	/// Serializes the object, keeps the body in query for OnGUIDebug and posts it as UTF-8 JSON;
	/// _Save, _Logout and _Register repeat these steps inline.
	/// </summary>
	private void PostJson(string url, object preJsonObject, WebPostCallback callback) {
		query = SydatorWebRequests.GetJSON(preJsonObject);
		
		Debug.Log ("Posting to: " + url);
	  	byte[] result = System.Text.Encoding.UTF8.GetBytes(query);
		
		WWWForm form = new WWWForm();
		Hashtable headers = form.headers;
		headers["Content-Type"] = "application/json; charset=utf-8";
		WebService.Instance.PostRaw (url, result, headers, callback);		
	}

	private void DebugResults(string results) {
		Debug.Log (results);
		this.results = results;
	}
	
	/// <summary>
	/// Uses GUILayout, so it must be called during an OnGUI pass.
	/// </summary>
	public void OnGUIDebug() {
		GUILayout.TextArea(hash);
		GUILayout.TextArea(query);
		GUILayout.TextArea(results);
	}
	
}
