using System.Collections.Generic;

/// <summary>
/// The player record the player service answers with. The fields keep the order of the service's
/// JSON; ToString joins them in that order, the form the request hashes are built in.
/// </summary>
public class PlayerData {
	
	public static PlayerData Instance;
	
	public string __type;
	public string SessionId;
	public int PlayerId;
	public string Email;
	public string UserName;
	public string Password;
	public string DOB;
	public bool Anonymous;
	public int Credits;
	public int CurrentMatch;
	public int CurrentTrainingLevel;
	public int Losses;
	public int AttackValue;
	public int StructureValue;
	public int ChargeValue;
	public int SpeedValue;
	public string ItemsAvailable;
	public string ItemsUsed;
	public string TexturesAvailable;
	public string TexturesUsed;
	public string AchievementsCompleted;
	public string Status;
	public string StatusMessage;
	public string Hash;
	
	public List<int> Achievements = new List<int>();
	public List<string> AchievementComponents = new List<string>();
	
	/// <summary>
	/// AchievementsCompleted lists ids with a trailing comma, e.g. "4,12,".
	/// </summary>
	public void ParseAchievements() {
		Achievements = Serializers.DeserializeIntList(AchievementsCompleted);
	}
	
	public override string ToString() {
		return SessionId + PlayerId + Email + UserName + Password + DOB + Anonymous + Credits + CurrentMatch + CurrentTrainingLevel + Losses + AttackValue + StructureValue + ChargeValue + SpeedValue + ItemsAvailable + ItemsUsed + TexturesAvailable + TexturesUsed + AchievementsCompleted;
	}
}
