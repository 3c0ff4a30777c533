namespace Gameplay.States
{
	using UnityEngine;
	using Common.Managers;
	using Common.Managers.Audio;
	using Common.Managers.States.UI;

	/// <summary>
	/// State of the tutorial of the game
	/// </summary>
	public class TutorialState : UIConnectedState<TutorialStateConnector>
	{
		/// <summary>
		///  Sound played when starting the state
		/// </summary>
		public Sound onStartSoundConfig;

		private static HeyzapManagerV2.InterstitialAdCallback interstitialAdCallback;

		/// <summary>
		/// Starts the state
		/// </summary>
		/// <param name="parameter">The given parameter</param>
		public override void StartState(Common.Managers.States.StartParameter parameter)
		{
			base.StartState(parameter);

			// Handlers are assigned, not added, so entering the state again replaces them instead
			// of stacking duplicates.
			this.connector.onStartButtonClicked = this.OnStart;
			this.connector.onSoundOnOffButtonClicked = Manager.Get<Gameplay.Audio.MixersManager>().SwapMainMute;
			this.connector.onAchievementsButtonClicked = Social.ShowAchievementsUI;

			this.onStartSoundConfig.Play(null);

			if (Manager.Get<ModelManager>().HasToShowAdForState(this))
			{
				// The ad result is ignored; the state carries on whether or not an ad shows.
				Manager.Get<HeyzapManagerV2>().ShowInterstitialAd(
					AdsContext.StateToStringId(this),
					(_) => { });
			}
		}

		private void OnStart()
		{
			// Popping this state returns to the previous screen.
			Manager.Get<StateMachineManager>().PopState();
		}
	}
}
