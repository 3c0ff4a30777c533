/*
 * Turns clicks on three buttons into calls of public delegate fields that other code sets; a field
 * left null makes its button do nothing.
 */
using UnityEngine.UI;
using Common.Managers.States.UI;

namespace Gameplay.States
{
    public class TutorialStateConnector : UIConnector
    {
        public delegate void OnStartButtonClicked();
        public delegate void OnSoundOnOffButtonClicked();
        public delegate void OnAchievementsButtonClicked();

        public Button startButton;
        public Button soundOnOffButton;
        public Button achievementsButton;

        public OnStartButtonClicked onStartButtonClicked;
        public OnSoundOnOffButtonClicked onSoundOnOffButtonClicked;
        public OnAchievementsButtonClicked onAchievementsButtonClicked;

        /// <summary>
        /// Listeners are added once here, but each one reads its delegate field at click time, so
        /// the fields can be set or replaced after Awake and still take effect. The three button
        /// fields must already be set when Awake runs, or AddListener throws a
        /// NullReferenceException.
        /// </summary>
        private void Awake()
        {
            startButton.onClick.AddListener(delegate()
            {
                if (onStartButtonClicked != null) onStartButtonClicked();
            });

            soundOnOffButton.onClick.AddListener(delegate()
            {
                if (onSoundOnOffButtonClicked != null) onSoundOnOffButtonClicked();
            });

            achievementsButton.onClick.AddListener(delegate()
            {
                if (onAchievementsButtonClicked != null) onAchievementsButtonClicked();
            });
        }
    }
}
