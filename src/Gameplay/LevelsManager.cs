/*
 * Lists the level configurations and works out each level's state from the last completed level
 * number saved in PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common.Managers;

namespace Gameplay
{
    [Serializable]
    public class LevelConfig
    {
        public int levelNo;
        public string pathToIcon;
    }

    public class LevelsManager : Manager
    {
        public enum LevelState { BLOCKED, AVAIBLE, COMPLETED }

        const string LAST_COMPLETED_LEVEL_KEY = "lastCompletedLevel";

        public List<LevelConfig> levels = new List<LevelConfig>();

        public override void Init()
        {
        }

        /// <summary>
        /// Levels up to the last completed one are completed, the next is available, the rest
        /// blocked.
        /// </summary>
        public LevelState GetStateFor(LevelConfig config)
        {
            // With no saved value the default 0 applies, so level 1 is available and the rest are
            // blocked. With 3 saved, levels 1 to 3 are completed, 4 is available and 5 onward are
            // blocked.
            int lastCompletedLevelNo = PlayerPrefs.GetInt(LAST_COMPLETED_LEVEL_KEY, 0);
            if (config.levelNo <= lastCompletedLevelNo) return LevelState.COMPLETED;
            if (config.levelNo == lastCompletedLevelNo + 1) return LevelState.AVAIBLE;
            return LevelState.BLOCKED;
        }
    }
}
