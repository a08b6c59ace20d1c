/// <summary>
/// Static shared values: levelNo starts at 1, and remove_Ads_Preference_Tag is RemoveAds.
/// </summary>
public class GameConstants
{
	public static int levelNo = 1;
	public static string remove_Ads_Preference_Tag = "RemoveAds";
}
