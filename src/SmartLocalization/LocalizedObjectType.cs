using UnityEngine;

namespace SmartLocalization
{
	/// <summary>
	/// Defines the type of a localized object.
	/// </summary>
	public enum LocalizedObjectType
	{
		/// <summary>
		/// Explicit values 0 to 5; STRING is 0, the value an unassigned field holds.
		/// </summary>
		STRING = 			0,
        GAME_OBJECT =       1,
		AUDIO =       		2,
		TEXTURE =       	3,
		TEXT_ASSET =       	4,
        INVALID =           5
	}
}
