/*
 * Tests PlayerService against a player service that is started once for the whole class. Each test
 * begins with Fresh, which resets the engine and points PlayerService.Instance at that service.
 * After each call that posts to the service, the test runs Engine.Frame, and the assertions that
 * follow expect one frame to be enough for the response to be handled and its event raised. Tests
 * count events through lambdas they subscribe, and they register users under new random names so
 * they don't collide on the shared service.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>PlayerService's public calls against the player-service stand-in, in the engine's frames.</summary>
public class PlayerServiceTests
{
	/// <summary>
	/// This is started once, when the class is first used, and every test shares it, which is why
	/// users get fresh names rather than fixed ones.
	/// </summary>
	static readonly string service = Scene.StartService();

	/// <summary>A fresh engine, as after a page load, whose PlayerService points at the stand-in.</summary>
	static PlayerService Fresh()
	{
		Engine.Reset();
		PlayerService.Instance.baseURL = service;
		return PlayerService.Instance;
	}

	/// <summary>
	/// The name is "p" plus the first eight hex digits of a new GUID, for example p3f9a0c1d, so
	/// each call almost surely names a user the service has not seen.
	/// </summary>
	static string NewName() { return "p" + Guid.NewGuid().ToString("N").Substring(0, 8); }

	static string Registered()
	{
		string name = NewName();
		PlayerService.Register(name, "pw", name + "@example.com", "2000-01-01");
		// This frame lets the registration's response be handled before the name is returned for a
		// later login.
		Engine.Frame();
		return name;
	}

	[Fact]
	public void RegisterRefusesATakenName()
	{
		int registered = 0, refused = 0;
		Fresh().PlayerRegisterEvent += () => registered++;
		PlayerService.Instance.PlayerRegisterErrorEvent += () => refused++;
		string name = Registered();
		// Both counts are checked in one assertion, so a failure shows both of them; a successful
		// registration raises only the success event.
		Assert.Equal(new[] { 1, 0 }, new[] { registered, refused });
		Assert.Equal(name, PlayerData.Instance.UserName);
		PlayerService.Register(name, "other", "x@example.com", "2000-01-01");
		Engine.Frame();
		Assert.Equal(new[] { 1, 1 }, new[] { registered, refused });
	}

	[Fact]
	public void LoginAcceptsARegisteredUserAndRefusesAnUnknownOne()
	{
		int refused = 0;
		Fresh().PlayerLoginErrorEvent += () => refused++;
		PlayerService.Login(NewName(), "s1");
		Engine.Frame();
		Assert.Equal(1, refused);
		Assert.False(PlayerService.IsLoggedIn());

		int loggedIn = 0;
		PlayerService.Instance.PlayerLoginEvent += () => loggedIn++;
		string name = Registered();
		PlayerService.Login(name, "s2");
		Engine.Frame();
		Assert.Equal(1, loggedIn);
		Assert.True(PlayerService.IsLoggedIn());
		Assert.Equal("s2", PlayerData.Instance.SessionId);
	}

	[Fact]
	public void ExistingLoginIsFoundOnlyAfterALogin()
	{
		Fresh();
		Scene.Run("send PlayerService _CheckForExistingLogin");
		Assert.False(PlayerService.IsLoggedIn());
		Assert.Null(PlayerData.Instance);

		PlayerService.Login(Registered(), "s3");
		Engine.Frame();
		// The fresh engine starts logged out, yet the check below finds the earlier login, so that
		// login outlives Engine.Reset.
		Fresh();
		Assert.False(PlayerService.IsLoggedIn());
		Scene.Run("send PlayerService _CheckForExistingLogin");
		Assert.True(PlayerService.IsLoggedIn());
	}

	[Fact]
	public void DebugLoginUsesTheSamplePlayer()
	{
		int loggedIn = 0;
		Fresh().PlayerLoginEvent += () => loggedIn++;
		PlayerService.DebugLogin("testplayer", "pw");
		// No frame is run before this: DebugLogin raises the login event during the call itself.
		Assert.Equal(1, loggedIn);
		Assert.Equal(106, PlayerData.Instance.PlayerId);
		Assert.True(PlayerService.HasAchievement(4));
		Assert.Equal("106testplayerFalse2-1-1-1-1-1-1-1ItemsAvailable,texturesavailab,4,", PlayerData.Instance.ToString());
	}

	[Fact]
	public void AchievementsAreHeldBeforeLoginAndGivenAtLogin()
	{
		int given = 0;
		Fresh().PlayerGiveAchievementEvent += () => given++;
		foreach (string component in Achievements.map[12]) {
			// Achievement 12 does not count as earned until its last component has been given.
			Assert.False(PlayerService.HasEarnedComponentsForAchievement(12));
			PlayerService.GiveAchievementComponent(component);
		}
		Assert.True(PlayerService.HasEarnedComponentsForAchievement(12));
		PlayerService.GiveAchievement(12);
		Assert.Equal(1, given);
		Assert.True(PlayerService.HasAchievement(12));

		PlayerService.Login(Registered(), "s4");
		Engine.Frame();
		// Only after these two frames is the held achievement counted as given a second time, with
		// the pending list emptied.
		Engine.Frame();
		Assert.Equal(2, given);
		Assert.Contains(12, PlayerData.Instance.Achievements);
		Assert.Empty(PlayerService.Instance.AchievementsToGiveOnLogin);
		Assert.Equal(Achievements.map[12], PlayerData.Instance.AchievementComponents);

		PlayerService.GiveAchievement(7);
		Engine.Frame();
		Assert.Equal(3, given);
		Assert.True(PlayerService.HasAchievement(7));
	}

	[Fact]
	public void SaveStoresCreditsAndLogoutEndsTheSession()
	{
		int saved = 0, loggedOut = 0;
		Fresh().PlayerSavedEvent += () => saved++;
		PlayerService.Instance.PlayerLogoutEvent += () => loggedOut++;
		PlayerService.Login(Registered(), "s5");
		Engine.Frame();
		PlayerService.GiveAchievement(9);
		Engine.Frame();
		PlayerData.Instance.Credits = 7;
		PlayerService.Save();
		Engine.Frame();
		Assert.Equal(1, saved);
		Assert.Equal(7, PlayerData.Instance.Credits);
		Assert.True(PlayerService.HasAchievement(9));

		PlayerService.Logout();
		Engine.Frame();
		Assert.Equal(1, loggedOut);
		Assert.False(PlayerService.IsLoggedIn());
		Assert.Null(PlayerData.Instance);
		Scene.Run("send PlayerService _CheckForExistingLogin");
		Assert.False(PlayerService.IsLoggedIn());
	}

	[Fact]
	public void FailedPostsRaiseTheErrorEventsAndKeepThePlayer()
	{
		int given = 0, refused = 0, unsaved = 0, notLoggedOut = 0, notLoggedIn = 0;
		Fresh().PlayerGiveAchievementEvent += () => given++;
		PlayerService.Instance.PlayerGiveAchievementErrorEvent += () => refused++;
		PlayerService.Instance.PlayerSaveErrorEvent += () => unsaved++;
		PlayerService.Instance.PlayerLogoutErrorEvent += () => notLoggedOut++;
		PlayerService.Instance.PlayerLoginErrorEvent += () => notLoggedIn++;
		string name = Registered();
		PlayerService.Login(name, "s6");
		Engine.Frame();

		// Nothing answers at this address, so every post from here on fails.
		PlayerService.Instance.baseURL = "http://127.0.0.1:1/";
		PlayerService.GiveAchievement(5);
		Engine.Frame();
		PlayerService.Save();
		Engine.Frame();
		PlayerService.Logout();
		Engine.Frame();
		PlayerService.CheckForExistingLogin();
		Engine.Frame();
		// The order is given, refused, unsaved, notLoggedOut, notLoggedIn: only the error events
		// fire, once for each failed call.
		Assert.Equal(new[] { 0, 1, 1, 1, 1 }, new[] { given, refused, unsaved, notLoggedOut, notLoggedIn });
		Assert.False(PlayerService.HasAchievement(5));
		Assert.True(PlayerService.IsLoggedIn());
		Assert.Equal(name, PlayerData.Instance.UserName);
	}
}
