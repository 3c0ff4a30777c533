/*
 * Holds the UI canvas that connected states parent their connectors under; Init has nothing to set
 * up.
 */
using UnityEngine;

namespace Common.Managers
{
    public class CanvasManager : Manager
    {
        public Canvas canvas;

        public override void Init()
        {
        }
    }
}
