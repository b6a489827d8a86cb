/*
 * Serializable inspector entries choosing a sound group, or one sound with its type, for
 * SoundEngine.
 */
using System;
using System.Xml.Serialization;

#region Sound Group Selection
[Serializable()]
public class SoundGroupSelection {
	
	public SoundGroups group;
}
#endregion


#region Sound Selection
[Serializable()]
public class SoundSelection {
	
	public Sounds sound;
	public SoundTypes soundType;
}
#endregion
