/*
 * Each test rebuilds the showcase scene with Scene.Build, which resets the static engine first. It
 * then drives the scene with typed commands: menu clicks, waits in seconds, mouse moves, key
 * presses, drags and scrolls. Assertions read the singletons and components the scene exposes, and
 * Scene.Output captures printed audio and page lines for checking.
 */
using UnityEngine;
using Xunit;

/// <summary>The showcase scene as the start builds it, driven by typed commands.</summary>
public class SceneTests
{
	[Fact]
	public void MenuPickFliesToThePartAndItsPopupShowsOnArrival()
	{
		Scene.Build();
		// Arm is row 4 of Pick's list, so it clicks at 150, 522 (382 + 35 × 4); the pick stops the
		// head loop sound, halts the animation loop and leaves G2 in its bind pose.
		Assert.Contains("[audio] stop headLoop", Scene.Output(Scene.Pick("Arm")));
		Assert.False(AnimationLoop.Instance.CanLoop);
		Assert.Equal(Animations.bindPose, Scene.Avatar("G2").CurrentAnimation);

		// Two seconds in, the flight is still under way, so moving over 360, 60 does not yet
		// select the arm popup.
		Scene.Run("wait 2", "move 360 60");
		Assert.False(Scene.Popup("PopupArm").isOneSelected);
		// At 5.5 seconds in all the flight has finished, and moving away and back onto 360, 60
		// plays the rollover sound and selects the popup.
		string arrival = Scene.Output("wait 3.5", "move 400 200", "move 360 60");
		Assert.Contains("Camera animation complete: Arm", arrival);
		Assert.Contains("[audio] play infoButtonRollover", arrival);
		Assert.True(Scene.Popup("PopupArm").isOneSelected);
		Assert.Equal(new Vector3(1.6f, 2.4f, 0), CameraTarget.Instance.transform.position);
	}

	[Fact]
	public void FullViewFliesBackAndRestartsTheLoop()
	{
		Scene.Build();
		// FullView is row 0, so its click lands at y 384 rather than 382; the 5.5 second wait lets
		// the head flight end before it.
		Scene.Run(Scene.Pick("Head"), "wait 5.5", Scene.Pick("FullView"));
		Assert.True(AnimationLoop.Instance.CanLoop);
		Assert.False(Scene.Popup("PopupFullView").isOneSelected);
		Scene.Run("wait 5.5");
		Assert.True(Scene.Popup("PopupFullView").isOneSelected);
		Assert.Equal(new Vector3(0, 1.5f, 0), CameraTarget.Instance.transform.position);
	}

	[Fact]
	public void VisitingEveryHotspotEarnsTheModalExplorerAchievement()
	{
		Scene.Build();
		Assert.True(PlayerService.HasAchievementComponent("PopupFullView"));
		// parts and hotspots are parallel: after each part's flight the mouse visits hotspots[i]
		// points 80 pixels apart from x 360, so FightDeck visits 360, 440 and 520.
		string[] parts = { "Arm", "Back", "FightDeck", "Head", "Boots", "Mat", "PowerCore", "Sternum", "TurnBuckles" };
		int[] hotspots = { 2, 1, 3, 4, 1, 2, 3, 2, 1 };
		for (int i = 0; i < parts.Length; i++) {
			Assert.False(MainMenu.Instance.isModalShowing);
			Scene.Run(Scene.Pick(parts[i]), "wait 5.5");
			for (int h = 0; h < hotspots[i]; h++) Scene.Run("move " + (360 + 80 * h) + " 60");
		}
		// Only after the last hotspot is the achievement granted, with nobody logged in, and the
		// modal shown.
		Assert.True(PlayerService.HasAchievement(12));
		Assert.False(PlayerService.IsLoggedIn());
		Assert.True(MainMenu.Instance.isModalShowing);

		// A pick while the modal shows does not switch the subject, which stays on TurnBuckles,
		// the last part visited.
		Scene.Run("wait 1.5", Scene.Pick("Head"));
		Assert.Equal(PopupSubjects.TurnBuckles, MainMenu.Instance.currentPopupSubject);
		Assert.Contains("[page] popLogin(/sydator/login_pop.aspx)", Scene.Output("click 375 353"));
		Scene.Run("click 804 195");
		Assert.False(MainMenu.Instance.isModalShowing);
	}

	[Fact]
	public void KeysAndCombinationsPlayTheirAnimations()
	{
		Scene.Build();
		Scene.Run(Scene.Pick("Arm"), "wait 4");
		BaseAvatar g2 = Scene.Avatar("G2");
		// Single keys and pairs choose animations; k, e and a held a then s leave the roundhouse
		// playing.
		Scene.Run("keys a");
		Assert.Equal(Animations.jab, g2.CurrentAnimation);
		Scene.Run("keys q w");
		Assert.Equal(Animations.twoFistPowerPunch, g2.CurrentAnimation);
		Scene.Run("keys s a");
		Assert.Equal(Animations.roundhouse, g2.CurrentAnimation);
		Scene.Run("keys k");
		Assert.Equal(Animations.roundhouse, g2.CurrentAnimation);
		Scene.Run("keys e", "hold a", "wait 0.05", "hold s", "release a", "release s");
		Assert.Equal(Animations.roundhouse, g2.CurrentAnimation);

		// The key table is moved aside and restored in finally so later tests still find it;
		// without it a key press must print no exception.
		string table = System.IO.Path.Combine(System.AppContext.BaseDirectory, "KeyStrokes.xml");
		System.IO.File.Move(table, table + ".away");
		try {
			Scene.Build();
			Assert.DoesNotContain("[exception]", Scene.Output("keys a"));
		} finally {
			System.IO.File.Move(table + ".away", table);
		}
	}

	[Fact]
	public void SlowMotionSlowsBothAvatarsAndDropsRequestsUntilItRecovers()
	{
		Scene.Build();
		Scene.Run(Scene.Pick("Arm"), "wait 4");
		BaseAvatar g2 = Scene.Avatar("G2");
		BaseAvatar challenger = Scene.Avatar("Challenger");
		// During slow motion both avatars' jab speed falls below 0.1 and a key request is dropped;
		// after three seconds speeds return to 1.
		AnimationManager.Instance.DoSlowMotion(0.05f, 3f, 0f);
		Scene.Run("wait 0.1");
		Assert.True(g2.InSlowMotion && challenger.InSlowMotion);
		Assert.True(g2.animation["jab"].speed < 0.1f && challenger.animation["jab"].speed < 0.1f);
		Scene.Run("keys a");
		Assert.Equal(Animations.bindPose, g2.CurrentAnimation);
		Scene.Run("wait 3");
		Assert.False(g2.InSlowMotion);
		Assert.Equal(1f, g2.animation["jab"].speed);
		Assert.Equal(1f, challenger.MotionSpeed);
	}

	[Fact]
	public void AltClickRefocusesTheOrbitAndTitle()
	{
		Scene.Build();
		Scene.Run("click 512 214");
		Assert.Equal("CameraTarget", CameraOrbit.instance.target.name);
		// Only with LeftAlt held does the click on the head move the orbit target and title to it.
		Scene.Run("hold LeftAlt", "click 512 214", "release LeftAlt");
		Assert.Equal("Head", CameraOrbit.instance.target.name);
		Assert.Equal("Head", GameObject.Find("Title").GetComponent<GUIText>().text);
	}

	[Fact]
	public void DragTurnsPansAndScrollZoomsWithinLimits()
	{
		Scene.Build();
		Transform camera = Camera.mainCamera.transform;
		Transform target = CameraTarget.Instance.transform;
		// A sideways drag turns the camera while keeping its 8 unit distance; scrolling clamps the
		// distance between 0.6 and 20.
		Scene.Run("move 600 300", "drag 100 0");
		Assert.True(camera.forward.x > 0.2f);
		Assert.Equal(8f, Vector3.Distance(camera.position, target.position), 2);

		Scene.Run("drag 0 50 2");
		Assert.True(target.position.y > 2f);

		Scene.Run("scroll 10", "wait 2");
		Assert.Equal(0.6f, Vector3.Distance(camera.position, target.position), 2);
		Scene.Run("scroll -50", "wait 3");
		Assert.Equal(20f, Vector3.Distance(camera.position, target.position), 1);
	}

	[Fact]
	public void DebugButtonsPlayAnimationsAndTheTargetCarriesTheDemoSphere()
	{
		Scene.Build(true);
		Scene.Run("click 100 310");
		Assert.Equal(Animations.dodgeLeft, Scene.Avatar("G2").CurrentAnimation);
		Assert.Equal(CameraTarget.Instance.transform, GameObject.Find("Sphere").transform.parent);
	}
}
