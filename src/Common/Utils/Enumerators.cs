using System.Collections.Generic;
using UnityEngine;

namespace Common.Utils
{
    /// <summary>
    /// Endless enumerators over a list that is read at each step; an empty list gives nothing.
    /// </summary>
    public static class Enumerators
    {
        public static IEnumerator<T> Loop<T>(List<T> list)
        {
            while (list.Count > 0)
            {
                for (int i = 0; i < list.Count; ++i)
                {
                    yield return list[i];
                }
            }
        }

        public static IEnumerator<T> RandomButNotPrevious<T>(List<T> list)
        {
            int previous = -1;
            while (list.Count > 0)
            {
                int index = Random.Range(0, list.Count);
                if (index == previous && list.Count > 1) continue;
                previous = index;
                yield return list[index];
            }
        }
    }
}
