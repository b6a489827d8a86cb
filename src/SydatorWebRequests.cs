/*
 * Builds request bodies for the Sydator web service. Each nested class is a payload object that
 * GetJSON serializes with LitJson and wraps under a request key.
 */
using UnityEngine;

public class SydatorWebRequests {

	private static string WrapInRequest(string text)
	{
		// The text is joined unchanged, so inner JSON {"A":1} becomes {request: {"A":1}}.
		return @"{request: " + text + "}";
	}

	public static string GetJSON(object o)
	{
		return WrapInRequest(LitJson.JsonMapper.ToJson( o));
	}
	public class SydatorLoginRequest
		{
			public string UserName;
			public string SessionId;
			/// <summary>
			/// JsonMapper writes public fields under their own names, so these field names are the
			/// keys sent, and the preset strings go out unless the caller changes them.
			/// </summary>
			public string __type = "SydatorLib.Player";
			public string Anonymous = "False";
			public string Hash = string.Empty;
		}
	public class SydatorDebugLoginRequest
		{
			public string UserName;
			public string Password;
			public string __type = "SydatorLib.Player";
			public string Anonymous = "False";
			public string Hash = string.Empty;
		}
	public class SydatorRegisterRequest
		{
			public string UserName;
			public string Password;
			public string Email;
			public string DOB;
			public string __type = "SydatorLib.Player";
			public string Anonymous = "True";
			public string STATUS = "OK";
			public string Hash = string.Empty;
		}
	public class SydatorSaveRequest
		{
			public string UserName;			
			public string __type = "SydatorLib.Player";
			public string Anonymous = "True";
			/// <summary>
			/// Credits is -1 unless the caller sets it.
			/// </summary>
			public int Credits = -1;
			public string AchievementsTracked = string.Empty;
			public string STATUS = "OK";
			public string Hash = string.Empty;

		}

		public class SydatorGiveAchievementRequest
		{
			public int PlayerId;
			public int AchievementId;
			public string __type = "SydatorLib.SimpleAchievement";
			public string Hash = string.Empty;

		}

}
