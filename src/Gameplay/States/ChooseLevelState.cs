/*
 * Runs the level selection screen. On start it fills the connector with every configured level,
 * wires its callbacks, plays the start sound, starts the music if it is not playing, and may show
 * an interstitial ad and a cross-promotion icon. Choosing a level either switches to scenery
 * loading or, for leaderboard levels, pushes the level start state; in both cases the shop is then
 * pushed on top.
 */
using System.Collections.Generic;
using UnityEngine;

using Common.Managers;
using Common.Managers.States;
using Common.Managers.Audio;
using Common.Managers.InputManager;
using Common.Managers.States.UI;

using Gameplay.Audio;
using Common.Crosspromo;

namespace Gameplay.States
{
	public class ChooseLevelState : UIConnectedState<ChooseLevelStateConnector>
	{
		private List<LevelConfig> levelConfigs;
		
		public Sound onStartSoundConfig;
		
		public override void StartState(StartParameter startParameter)
		{
			base.StartState(startParameter);

			// This is a new list, so changes to it do not touch LevelsManager.levels.
			levelConfigs = new List<LevelConfig>(Manager.Get<LevelsManager>().levels);
			connector.FillWithLevels(levelConfigs);
			connector.onLevelClicked = OnLevel;
			connector.onReturnButtonClicked = OnReturn;

			connector.onSoundOnOffButtonClicked = Manager.Get<MixersManager>().SwapMainMute;
			connector.onAchievementsButtonClicked = Social.ShowAchievementsUI;
			
			onStartSoundConfig.Play(null);
			
			if (!Manager.Get<MusicManager>().IsPlaying())
				Manager.Get<MusicManager>().Play();

			if (Manager.Get<ModelManager>().HasToShowAdForState(this))
				Manager.Get<HeyzapManagerV2>().ShowInterstitialAd(AdsContext.StateToStringId(this), delegate(HeyzapManagerV2.InterstitialAdCallbackType result) { });

			Manager.Get<CrosspromoManager>().TryToShowIconAt(Manager.Get<CanvasManager>().canvas, this, new Vector2(1.0f, 0.5f));
		}
		
		private void OnLevel(LevelConfig levelConfig)
		{
			var rankingsEnabled = RankingsIdentifiers.RankingsEnabledForLevelNo(levelConfig.levelNo);

			LoadSceneryStateStartParameter normalParams;
			StartLevelStateStartParameter startLevelParams;
			
			// Ranked levels push StartLevelState on top of this state instead of replacing it, and
			// LoadSceneryState is not set here.
			if (!rankingsEnabled)
			{
				normalParams = new LoadSceneryStateStartParameter();
				
				normalParams.levelConfig = levelConfig;
				Manager.Get<StateMachineManager>().SetState<LoadSceneryState>(normalParams);
			}
			else
			{
				startLevelParams = new StartLevelStateStartParameter();

				startLevelParams.levelConfig = levelConfig;
				Manager.Get<StateMachineManager>().PushState<StartLevelState>(startLevelParams);
			}
			
			// Display shop state (only after configuring level).
			Manager.Get<StateMachineManager>().PushState<ShopState>(new ShopStateStartParameter() { showReturnButton = false, autoEquipWeap = false });
		}
		
		private void OnReturn()
		{
			// This replaces the current state with the title screen; null means no start parameter
			// is passed.
			Manager.Get<StateMachineManager>().SetState<TitleState>(null);
		}
	}
}
