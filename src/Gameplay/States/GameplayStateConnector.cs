/*
 * Writes the gameplay HUD texts: points, kills and ammo as "current/target" pairs, and elapsed
 * time through RankingsHelper.FormatTime.
 */
using UnityEngine.UI;
using Common.Managers.States.UI;

namespace Gameplay.States
{
    public class GameplayStateConnector : UIConnector
    {
        public Text pointsText;
        public Text killsText;
        public Text ammoText;
        public Text timeText;

        public void ShowPoints(int points, int targetPoints)
        {
            // Nothing is clamped or padded, so 12 points of 20 shows "12/20", and a count past its
            // target shows as it is, like "25/20".
            pointsText.text = points + "/" + targetPoints;
        }

        public void ShowKills(int kills, int targetKills)
        {
            killsText.text = kills + "/" + targetKills;
        }

        public void ShowAmmo(int remainingAmmo, int maxAmmo)
        {
            ammoText.text = remainingAmmo + "/" + maxAmmo;
        }

        public void ShowTime(float time)
        {
            timeText.text = RankingsHelper.FormatTime(time);
        }
    }
}
