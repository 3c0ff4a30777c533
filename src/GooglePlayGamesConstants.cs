/// <summary>
/// Groups string constants in one static class under two name prefixes: seven achievement_ fields
/// and twenty leaderboard_level_ fields. The leaderboard fields cover each multiple of four from 4
/// to 80 and are declared in no numeric order. Because these are const fields, C# copies each value
/// into every calling assembly at compile time, so a changed value takes effect in a caller only
/// once that caller is rebuilt. Nothing in the class maps a level number to its field, so every use
/// must name the field directly.
/// </summary>
public static class GooglePlayGamesConstants
{
	public const string achievement_bulls_eye = "YOUR_ACHIEVEMENT_ID_BULLS_EYE";

	public const string leaderboard_level_60 = "YOUR_LEADERBOARD_ID_LEVEL_60";

	public const string leaderboard_level_36 = "YOUR_LEADERBOARD_ID_LEVEL_36";

	public const string leaderboard_level_68 = "YOUR_LEADERBOARD_ID_LEVEL_68";

	public const string achievement_thank_you_please_come_again = "YOUR_ACHIEVEMENT_ID_THANK_YOU_PLEASE_COME_AGAIN";

	public const string leaderboard_level_56 = "YOUR_LEADERBOARD_ID_LEVEL_56";

	public const string leaderboard_level_4 = "YOUR_LEADERBOARD_ID_LEVEL_4";

	public const string leaderboard_level_52 = "YOUR_LEADERBOARD_ID_LEVEL_52";

	public const string achievement_heart_attack = "YOUR_ACHIEVEMENT_ID_HEART_ATTACK";

	public const string leaderboard_level_8 = "YOUR_LEADERBOARD_ID_LEVEL_8";

	public const string leaderboard_level_64 = "YOUR_LEADERBOARD_ID_LEVEL_64";

	public const string achievement_facepalm = "YOUR_ACHIEVEMENT_ID_FACEPALM";

	public const string leaderboard_level_76 = "YOUR_LEADERBOARD_ID_LEVEL_76";

	public const string leaderboard_level_32 = "YOUR_LEADERBOARD_ID_LEVEL_32";

	public const string leaderboard_level_28 = "YOUR_LEADERBOARD_ID_LEVEL_28";

	public const string leaderboard_level_16 = "YOUR_LEADERBOARD_ID_LEVEL_16";

	public const string leaderboard_level_20 = "YOUR_LEADERBOARD_ID_LEVEL_20";

	public const string leaderboard_level_80 = "YOUR_LEADERBOARD_ID_LEVEL_80";

	public const string leaderboard_level_40 = "YOUR_LEADERBOARD_ID_LEVEL_40";

	public const string achievement_half_man_half_game = "YOUR_ACHIEVEMENT_ID_HALF_MAN_HALF_GAME";

	public const string leaderboard_level_24 = "YOUR_LEADERBOARD_ID_LEVEL_24";

	public const string achievement_rookie_balboa = "YOUR_ACHIEVEMENT_ID_ROOKIE_BALBOA";

	public const string leaderboard_level_44 = "YOUR_LEADERBOARD_ID_LEVEL_44";

	public const string achievement_legolas_is_that_you = "YOUR_ACHIEVEMENT_ID_LEGOLAS_IS_THAT_YOU";

	public const string leaderboard_level_12 = "YOUR_LEADERBOARD_ID_LEVEL_12";

	public const string leaderboard_level_72 = "YOUR_LEADERBOARD_ID_LEVEL_72";

	public const string leaderboard_level_48 = "YOUR_LEADERBOARD_ID_LEVEL_48";
}
