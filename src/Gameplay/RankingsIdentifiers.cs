/*
 * Decides whether a level has a leaderboard and maps its level number to a leaderboard identifier
 * string.
 */
using Common.Managers;

namespace Gameplay
{
	public static class RankingsIdentifiers
	{
		public static bool RankingsEnabledForLevelNo(int levelNo)
		{
			// A level has a leaderboard only while the social platform reports a logged-in user
			// and its number is divisible by 4. For example, 8 qualifies but 10 does not, and
			// level 0 also passes the modulo test.
			return (Manager.Get<SocialPlatformManager>().social.isLoggedIn && (levelNo % 4 == 0));
		}
		
		public static string RankingIdForLevelNo(int levelNo)
		{
			switch (levelNo)
			{
				case 4:
					return "LEADERBOARD_ID_LEVEL_4";
				case 8:
					return "LEADERBOARD_ID_LEVEL_8";
				case 12:
					return "LEADERBOARD_ID_LEVEL_12";
				case 16:
					return "LEADERBOARD_ID_LEVEL_16";
				case 20:
					return "LEADERBOARD_ID_LEVEL_20";
				case 24:
					return "LEADERBOARD_ID_LEVEL_24";
				case 28:
					return "LEADERBOARD_ID_LEVEL_28";
				case 32:
					return "LEADERBOARD_ID_LEVEL_32";
				case 36:
					return "LEADERBOARD_ID_LEVEL_36";
				case 40:
					return "LEADERBOARD_ID_LEVEL_40";
				case 44:
					return "LEADERBOARD_ID_LEVEL_44";
				case 48:
					return "LEADERBOARD_ID_LEVEL_48";
				case 52:
					return "LEADERBOARD_ID_LEVEL_52";
				case 56:
					return "LEADERBOARD_ID_LEVEL_56";
				case 60:
					return "LEADERBOARD_ID_LEVEL_60";
				case 64:
					return "LEADERBOARD_ID_LEVEL_64";
				case 68:
					return "LEADERBOARD_ID_LEVEL_68";
				case 72:
					return "LEADERBOARD_ID_LEVEL_72";
				case 76:
					return "LEADERBOARD_ID_LEVEL_76";
				case 80:
					return "LEADERBOARD_ID_LEVEL_80";
			}
			
			// Any number without a case, such as 10 or 84, falls back to the level 4 identifier.
			return "LEADERBOARD_ID_LEVEL_4";
		}
	}
}
