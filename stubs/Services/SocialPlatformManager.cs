// Stand-in for the Google Play Games sign-in and achievements service: nobody is logged in unless a
// test says so, and reported progress is kept by id.
using System.Collections.Generic;

namespace Common.Managers
{
    public class SocialPlatformManager : Manager
    {
        public class SocialPlatform
        {
            public bool isLoggedIn;
            public Dictionary<string, double> progress = new Dictionary<string, double>();

            public void ReportProgress(string id, double progress)
            {
                this.progress[id] = progress;
            }
        }

        public SocialPlatform social = new SocialPlatform();

        public override void Init()
        {
        }
    }
}
