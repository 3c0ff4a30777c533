/*
 * Counts sessions in PlayerPrefs: each call adds one to the stored number, and a missing key
 * counts as zero, so the first call stores 1.
 */
using UnityEngine;

namespace Gameplay
{
    public static class PlayerSession
    {
        const string SESSION_NO_KEY = "sessionNo";

        public static void IncrementSessionNo()
        {
            PlayerPrefs.SetInt(SESSION_NO_KEY, PlayerPrefs.GetInt(SESSION_NO_KEY, 0) + 1);
        }
    }
}
