/*
 * Maps gameplay events to platform achievements. Callers announce a new session, each hit or miss,
 * and each finished level, and two per-session fields decide when to report. NotifyNewSession
 * resets those fields, so it belongs at the start of each session. Each unlock is sent through
 * SocialPlatformManager as 100 percent progress, and nothing here stops the same achievement being
 * reported again.
 */
using UnityEngine;
using Common.Managers;
using Gameplay.Rules;

namespace Gameplay
{
public static class AchievementsIdentifiers
{
    public enum AchievementType
    {
        FINISHED_FIRST_LEVEL,
        FINISHED_THIRD_LEVELS,
        FINISHED_HALF_LEVELS,
        FINISHED_ALL_LEVELS,
        TWO_MAX_POINTS_IN_ONE_SESSION,
        ONLY_MISSES_IN_ONE_SESSION,
        LAST_SECOND_SUCCESS,
    }

    public static string AchievementIdForType(AchievementType type)
    {
        switch (type)
        {
            case AchievementType.FINISHED_FIRST_LEVEL: return "ACHIEVEMENT_ID_FINISHED_FIRST_LEVEL";
            case AchievementType.FINISHED_THIRD_LEVELS: return "ACHIEVEMENT_ID_FINISHED_THIRD_LEVELS";
            case AchievementType.FINISHED_HALF_LEVELS: return "ACHIEVEMENT_ID_FINISHED_HALF_LEVELS";
            case AchievementType.FINISHED_ALL_LEVELS: return "ACHIEVEMENT_ID_FINISHED_ALL_LEVELS";
            case AchievementType.TWO_MAX_POINTS_IN_ONE_SESSION: return "ACHIEVEMENT_ID_TWO_MAX_POINTS_IN_ONE_SESSION";
            case AchievementType.ONLY_MISSES_IN_ONE_SESSION: return "ACHIEVEMENT_ID_ONLY_MISSES_IN_ONE_SESSION";
            case AchievementType.LAST_SECOND_SUCCESS: return "ACHIEVEMENT_ID_LAST_SECOND_SUCCESS";
        }

        // Reached only for values outside the enum, such as an int cast to AchievementType, which
        // fall back to the first-level id.
        return "ACHIEVEMENT_ID_FINISHED_FIRST_LEVEL";
    }
}

public class AchievementsManager : Manager
{
    private SocialPlatformManager socialPlatformManager;

    /// <summary>
    /// Counts best-score hits in a row; any other hit or a miss resets it to zero.
    /// </summary>
    private int maxPointsInOneSession;
    private bool hitEvenOnceInOneSession;

    public override void Init()
    {
        socialPlatformManager = Get<SocialPlatformManager>();
    }

    public void NotifyNewSession()
    {
        maxPointsInOneSession = 0;
        hitEvenOnceInOneSession = false;
    }

    public void NotifyLevelFinished(int levelNo, bool success)
    {
        // Runs on every level finish, successful or not, while no hit has been recorded since
        // NotifyNewSession.
        if (!hitEvenOnceInOneSession)
        {
            Achieve(AchievementsIdentifiers.AchievementType.ONLY_MISSES_IN_ONE_SESSION);
        }

        if (success)
        {
            RulesManager rulesManager = Get<RulesManager>();

            if (rulesManager.stats.remainingTime < 2f)
            {
                Achieve(AchievementsIdentifiers.AchievementType.LAST_SECOND_SUCCESS);
            }

            LevelsManager levelsManager = Get<LevelsManager>();

            // Integer division: with 10 levels the thresholds are 3, 5 and 10, and with 7 levels
            // they are 2, 3 and 7.
            int numLevelsThird = levelsManager.levels.Count / 3;
            int numLevelsHalf = levelsManager.levels.Count / 2;
            int numLevelsAll = levelsManager.levels.Count;

            // The else-if chain awards at most one level milestone per call, and the first-level
            // check wins ties. With 3 levels the third threshold is 1, so finishing level 1 earns
            // only FINISHED_FIRST_LEVEL.
            if (levelNo == 1)
            {
                Achieve(AchievementsIdentifiers.AchievementType.FINISHED_FIRST_LEVEL);
            }
            else if (levelNo == numLevelsThird)
            {
                Achieve(AchievementsIdentifiers.AchievementType.FINISHED_THIRD_LEVELS);
            }
            else if (levelNo == numLevelsHalf)
            {
                Achieve(AchievementsIdentifiers.AchievementType.FINISHED_HALF_LEVELS);
            }
            else if (levelNo == numLevelsAll)
            {
                Achieve(AchievementsIdentifiers.AchievementType.FINISHED_ALL_LEVELS);
            }
        }
    }

    public void NotifyHit(int points)
    {
        hitEvenOnceInOneSession = true;

        if (points == MonoBehaviourSingleton<GlobalConfig>.get.bestTargetPoints)
        {
            maxPointsInOneSession++;

            // Reported only when the streak reaches exactly 2, so streaks of 3 or more do not
            // report again until a reset.
            if (maxPointsInOneSession == 2)
            {
                Achieve(AchievementsIdentifiers.AchievementType.TWO_MAX_POINTS_IN_ONE_SESSION);
            }
        } else
        {
            maxPointsInOneSession = 0;
        }
    }

    public void NotifyMiss()
    {
        maxPointsInOneSession = 0;
    }

    private void Achieve(AchievementsIdentifiers.AchievementType type)
    {
        string achievementId = AchievementsIdentifiers.AchievementIdForType(type);

        socialPlatformManager.social.ReportProgress(achievementId, 100.0);
    }
}
}
