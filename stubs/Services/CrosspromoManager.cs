// Stand-in for the cross-promotion server's manager: there is nothing to promote here, so no icon is
// shown; it only counts the requests.
using UnityEngine;
using Common.Managers;
using Common.Managers.States;

namespace Common.Crosspromo
{
    public class CrosspromoManager : Manager
    {
        public int iconRequests;

        public override void Init()
        {
        }

        public void TryToShowIconAt(Canvas canvas, State state, Vector2 position)
        {
            iconRequests++;
        }
    }
}
