namespace ChatControl
{
	/// <summary>
	/// The control's built-in texts, kept under their keys. Each value is its own key name;
	/// the host sets the real texts with Chat.SetText.
	/// </summary>
	internal static class Strings
	{
		internal const string G1000 = "G1000";
		internal const string G1001 = "G1001";
		internal const string G1002 = "G1002";
		internal const string G1003 = "G1003";
		internal const string G1004 = "G1004";
		internal const string G1005 = "G1005";
		internal const string G1007 = "G1007";
		internal const string G1008 = "G1008";
	}
}
