// The start: it does the host's part, what the Unity scene and player did. It creates the real
// classes, sets their inspector fields as the scene did, sets them going in the stand-in engine and
// hands the typed commands on standard input to the engine's loop.
using System;
using UnityEngine;

public static class Program
{
	/// <summary>Where each body part sits on the robot: its collider and the camera's view point.</summary>
	static readonly string[] parts = { "Arm", "Back", "FightDeck", "Head", "Boots", "Mat", "PowerCore", "Sternum", "TurnBuckles" };
	/// <summary>
	/// parts, points and hotspots are parallel arrays: index i of each describes the same part.
	/// Adding a part means adding an entry to all three, and a member of PopupSubjects with the
	/// same name.
	/// </summary>
	static readonly Vector3[] points = {
		new Vector3(1.6f, 2.4f, 0), new Vector3(-1.6f, 2.4f, 0), new Vector3(2.4f, -2.2f, 0),
		new Vector3(0, 3.5f, 0), new Vector3(0.4f, -1f, 0), new Vector3(-1.8f, -2.2f, 0),
		new Vector3(0, 0.5f, 0), new Vector3(0, 2.4f, 0), new Vector3(3.8f, 1f, 0) };
	/// <summary>Hotspots per part popup, in the order of parts.</summary>
	static readonly PopupTypes[] hotspots = {
		PopupTypes.twoHotspots, PopupTypes.oneHotspot, PopupTypes.threeHotspots,
		PopupTypes.fourHotspots, PopupTypes.oneHotspot, PopupTypes.twoHotspots,
		PopupTypes.threeHotspots, PopupTypes.twoHotspots, PopupTypes.oneHotspot };

	public static void Main(string[] args)
	{
		bool debug = Array.IndexOf(args, "debug") >= 0;
		if (args.Length > 0 && args[0] != "debug") PlayerService.Instance.baseURL = args[0];
		BuildScene(debug);
		// Blocks until a quit command or the end of standard input.
		Engine.Run(Console.In);
	}

	/// <summary>An inactive object; Activate wakes it once its fields are set, as a scene load does.</summary>
	static GameObject Make(string name, Vector3 position)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		go.transform.position = position;
		return go;
	}

	static Texture2D Blank() { return new Texture2D(1, 1); }

	public static void BuildScene(bool debug)
	{
		Logger.Instance.init();

		GameObject targetObject = Make("CameraTarget", new Vector3(0, 1.5f, 0));
		// The debug flag reaches two places: demoMode here, and g2.debug below.
		targetObject.AddComponent<CameraTarget>().demoMode = debug;

		GameObject cameraObject = Make("Main Camera", new Vector3(0, 1.5f, -8f));
		cameraObject.AddComponent<Camera>();
		// The orbit's target is the same object that CameraController moves with
		// CameraTarget.GoToPoint, so a menu choice moves what the camera circles.
		cameraObject.AddComponent<CameraOrbit>().target = targetObject.transform;

		Transform[] views = new Transform[parts.Length];
		for (int i = 0; i < parts.Length; i++) {
			GameObject part = Make(parts[i], points[i]);
			part.AddComponent<SphereCollider>();
			views[i] = part.transform;
		}

		BaseAvatar g2 = MakeAvatar("G2", Vector3.zero);
		g2.debug = debug;
		BaseAvatar challenger = MakeAvatar("Challenger", new Vector3(0, 0, 3f));

		GameObject managers = Make("Managers", Vector3.zero);
		AnimationManager animationManager = managers.AddComponent<AnimationManager>();
		animationManager.G2 = g2;
		animationManager.Challenger = challenger;
		AnimationLoop loop = managers.AddComponent<AnimationLoop>();
		// Each step is an animation, its time and a slow-motion flag. Of these six steps, only the
		// roundhouse (1.5 s) plays in slow motion.
		loop.comboList = new ComboList[] {
			Combo(Step(Animations.jab, 1f, false), Step(Animations.roundhouse, 1.5f, true), Step(Animations.haymaker, 1f, false)),
			Combo(Step(Animations.upperCutLeft, 1f, false), Step(Animations.upperCutRight, 1f, false), Step(Animations.twoFistPowerPunch, 1.5f, false)) };
		managers.AddComponent<ControlsManager>();
		SoundEngine sound = managers.AddComponent<SoundEngine>();
		sound.soundGroupSelectionList = new SoundGroupSelection[] { new SoundGroupSelection { group = SoundGroups.GUI } };
		sound.soundSelectionList = new SoundSelection[] { new SoundSelection { sound = Sounds.music, soundType = SoundTypes.music } };

		MainMenu menu = managers.AddComponent<MainMenu>();
		// The part rows are 35 pixels tall and start below the 29-pixel full-view row, at y = 30 +
		// 35k. The last one (fightDeck, k = 8) therefore ends at 345, within mainMenuRect's height
		// of 350.
		menu.mainMenuRect = new Rect(12, 370, 280, 350);
		menu.fullViewRect = new Rect(0, 0, 279, 29);
		menu.powerCoreRect = new Rect(0, 30, 280, 35);
		menu.headRect = new Rect(0, 65, 280, 35);
		menu.sternumRect = new Rect(0, 100, 280, 35);
		menu.armRect = new Rect(0, 135, 280, 35);
		menu.bootsRect = new Rect(0, 170, 280, 35);
		menu.backRect = new Rect(0, 205, 280, 35);
		menu.turnBucklesRect = new Rect(0, 240, 280, 35);
		menu.matRect = new Rect(0, 275, 280, 35);
		menu.fightDeckRect = new Rect(0, 310, 280, 35);
		// A chained assignment hands one instance to every field in it, so the ten skins share
		// just two GUISkin objects and both textures are one blank.
		menu.fullViewSkin = menu.armSkin = menu.backSkin = menu.fightDeckSkin = menu.headSkin = new GUISkin();
		menu.bootsSkin = menu.matSkin = menu.powerCoreSkin = menu.sternumSkin = menu.turnBucklesSkin = new GUISkin();
		menu.mainBG = menu.linesOverlay = Blank();

		CameraController cameraController = managers.AddComponent<CameraController>();
		// Indexes follow the order of parts; views[0] is the Arm object, and so on. Reordering
		// parts without reordering these lines would point the camera at the wrong part.
		cameraController.arm = views[0];
		cameraController.back = views[1];
		cameraController.fightDeck = views[2];
		cameraController.head = views[3];
		cameraController.boots = views[4];
		cameraController.mat = views[5];
		cameraController.powerCore = views[6];
		cameraController.sternum = views[7];
		cameraController.turnbuckles = views[8];

		GameObject title = Make("Title", Vector3.zero);
		managers.AddComponent<FocusHandler>().title = title.AddComponent<GUIText>();

		// Eleven popups: FullView first, then the nine parts, then the achievement popup last.
		GameObject[] popups = new GameObject[parts.Length + 2];
		popups[0] = MakePopup("PopupFullView", PopupSubjects.FullView, PopupTypes.noHotSpots);
		for (int i = 0; i < parts.Length; i++) {
			// Enum.Parse throws at startup if a part name is not a PopupSubjects member. The
			// "Popup" + name GameObject names must also match the component strings in
			// Achievements.map for achievement 12 (e.g. "PopupTurnBuckles").
			popups[i + 1] = MakePopup("Popup" + parts[i], (PopupSubjects)Enum.Parse(typeof(PopupSubjects), parts[i]), hotspots[i]);
		}
		popups[parts.Length + 1] = MakePopup("PopupAchievement", PopupSubjects.EarnedAchievement, PopupTypes.oneHotspot);

		// Objects are activated in this order. The managers come before the popups, so
		// CameraController's Awake has set CameraController.Instance before any popup is
		// activated.
		targetObject.SetActive(true);
		cameraObject.SetActive(true);
		foreach (Transform view in views) view.gameObject.SetActive(true);
		g2.gameObject.SetActive(true);
		challenger.gameObject.SetActive(true);
		title.SetActive(true);
		managers.SetActive(true);
		foreach (GameObject popup in popups) popup.SetActive(true);
	}

	static BaseAvatar MakeAvatar(string name, Vector3 position)
	{
		GameObject go = Make(name, position);
		Animation animation = go.AddComponent<Animation>();
		// Each Animations value gets a clip named by its ToString, so any animation played by that
		// name finds a clip.
		foreach (Animations anim in Enum.GetValues(typeof(Animations))) animation.AddClip(new AnimationClip(), anim.ToString());
		return go.AddComponent<BaseAvatar>();
	}

	static AnimationSelection Step(Animations animation, float time, bool inSlowMotion)
	{
		return new AnimationSelection { animation = animation, time = time, inSlowMotion = inSlowMotion };
	}

	static ComboList Combo(params AnimationSelection[] steps) { return new ComboList { animationList = steps }; }

	/// <summary>Hotspots sit in a row right of the menu, 60x40 pixels each.</summary>
	static GameObject MakePopup(string name, PopupSubjects subject, PopupTypes type)
	{
		GameObject go = Make(name, Vector3.zero);
		BasePopup popup = go.AddComponent<BasePopup>();
		popup.popupSubject = subject;
		popup.popupType = type;
		// Hotspots start at x = 330 and step 80 pixels, which leaves 20-pixel gaps between the
		// 60-pixel buttons; the fourth spans 570–630. No rect is set for the fifth style and
		// image.
		popup.oneBtnRect = new Rect(330, 40, 60, 40);
		popup.twoBtnRect = new Rect(410, 40, 60, 40);
		popup.threeBtnRect = new Rect(490, 40, 60, 40);
		popup.fourBtnRect = new Rect(570, 40, 60, 40);
		popup.oneBtnStyle = popup.twoBtnStyle = popup.threeBtnStyle = popup.fourBtnStyle = popup.fiveBtnStyle = new GUIStyle();
		popup.oneTextAreaImg = popup.twoTextAreaImg = popup.threeTextAreaImg = popup.fourTextAreaImg = popup.fiveTextAreaImg = Blank();
		// The two achievement images share one 640x400 texture, unlike the 1x1 blanks, so code
		// that reads their width and height gets 640 and 400.
		popup.achievementImg = popup.achievementAuthImg = new Texture2D(640, 400);
		return go;
	}
}
