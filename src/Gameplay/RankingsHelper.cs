/*
 * Converts times in seconds to integer leaderboard scores and back at millisecond resolution, and
 * formats times as MM:SS.
 */
using UnityEngine;

namespace Gameplay
{
	public static class RankingsHelper
	{
		public const float TIME_DIVIDER = 1000.0f;
		
		public static long TimeToScore(float time)
		{
			return Mathf.FloorToInt(time * TIME_DIVIDER);
		}
		
		public static float ScoreToTime(long score)
		{
			return score / TIME_DIVIDER;
		}
		
		public static string FormatTime(float time)
		{
			// For example, 125.7 s gives seconds 125 and minutes 2, then seconds becomes 5, so the
			// result is 02:05.
			var seconds = Mathf.FloorToInt(time);
			var minutes = seconds / 60;
			if (seconds >= 60) seconds = seconds % 60;
			return minutes.ToString("00") + ":" + seconds.ToString("00");
		}
	}
}
