using System.Collections.Generic;
using Common.Managers;
using Common.Managers.States;

namespace Gameplay
{
    public class ModelManager : Manager
    {
        /// <summary>
        /// AdsContext ids of the states that show an interstitial on entry.
        /// </summary>
        public List<string> statesWithAds = new List<string>();

        public override void Init()
        {
        }

        public bool HasToShowAdForState(State state)
        {
            return statesWithAds.Contains(AdsContext.StateToStringId(state));
        }
    }
}
