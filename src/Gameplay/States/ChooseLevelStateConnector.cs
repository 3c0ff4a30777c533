/*
 * Builds the level selection grid and forwards button clicks to delegates that the state assigns.
 * FillWithLevels instantiates one tile per level, activates the child that matches the level's
 * lock state, labels it with the level number, binds its button to onLevelClicked and gives it a
 * cached icon. Awake wires the fixed return, sound and achievements buttons, and each of those
 * calls is skipped while its delegate is null.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using Common.Managers.States.UI;

namespace Gameplay.States
{
	public class ChooseLevelStateConnector : UIConnector
	{
		public delegate void OnLevelClicked(LevelConfig levelConfig);
		public delegate void OnReturnClicked();
		public delegate void OnSoundOnOffButtonClicked();
		public delegate void OnAchievementsButtonClicked();
		
		public GridLayoutGroup levelsGrid;
		public GameObject levelPrefab;
		public ScrollRect scrollRect;
		
		public Button returnButton;
		public Button soundOnOffButton;
		public Button achievementsButton;
		
		/// <summary>
		/// The icon cache is keyed by resource path, so levels that share an icon load it once per
		/// fill.
		/// </summary>
		private Dictionary<string, Sprite> loadedLocationIcons = new Dictionary<string, Sprite>();
		
		public OnLevelClicked onLevelClicked;
		public OnReturnClicked onReturnButtonClicked;
		public OnSoundOnOffButtonClicked onSoundOnOffButtonClicked;
		public OnAchievementsButtonClicked onAchievementsButtonClicked;
		
		private void Awake()
		{
			soundOnOffButton.onClick.AddListener(delegate()
			{
				if (onSoundOnOffButtonClicked != null) onSoundOnOffButtonClicked();
			});
			
			returnButton.onClick.AddListener(delegate()
			{
				if (onReturnButtonClicked != null) onReturnButtonClicked();
			});
			
			achievementsButton.onClick.AddListener(delegate()
			{
				if (onAchievementsButtonClicked != null) onAchievementsButtonClicked();
			});
		}

		public void FillWithLevels(List<LevelConfig> levelConfigs)
		{
			loadedLocationIcons.Clear();
			var levelsManager = Common.Managers.Manager.Get<LevelsManager>();
			foreach (LevelConfig config in levelConfigs)
			{
				var go = GameObject.Instantiate(levelPrefab);
				FillLevelObject(levelsManager, go, config);
				// Passing false for worldPositionStays keeps the prefab's local layout under the
				// grid.
				go.transform.SetParent(levelsGrid.transform, false);
			}
			// A value of 1 scrolls the list to the top.
			scrollRect.verticalNormalizedPosition = 1.0f;
		}
		
		private void FillLevelObject(LevelsManager manager, GameObject levelGO, LevelConfig config)
		{
			var levelState = manager.GetStateFor(config);
			string tagToEnable;
			
			switch (levelState)
			{
				case LevelsManager.LevelState.BLOCKED:
					// Tile children are named "1", "2" and "3", and only children whose name
					// matches the state are shown. For example, a blocked level shows "3", and any
					// state other than BLOCKED or AVAIBLE shows "1".
					tagToEnable = "3";
					break;
				case LevelsManager.LevelState.AVAIBLE:
					tagToEnable = "2";
					break;
				default:
					tagToEnable = "1";
					break;
			}
			
			for (int i = 0; i < levelGO.transform.childCount; i++)
			{
				var child = levelGO.transform.GetChild(i);
				
				if (child.name == tagToEnable)
				{
					child.gameObject.SetActive(true);
					
					var text = child.GetComponentInChildren<Text>();
					
					if (text != null)
					{
						text.text = config.levelNo.ToString();
					}
					
					var button = child.GetComponentInChildren<Button>();
					
					if (button != null)
					{
						// The listener captures this local copy, so each tile reports its own
						// config.
						LevelConfig thatConfig = config;
						
						button.onClick.AddListener(delegate() 
						{
							onLevelClicked(thatConfig);
						});
					}
					
					var icon = child.FindChild("Background");
					if (icon != null)
					{
						var image = icon.GetComponent<Image>();
						
						if (image != null)
						{
							image.sprite = LoadBackgroundSprite(config);
						}
					}
				}
				else
					child.gameObject.SetActive(false);
			}
		}
		
		private Sprite LoadBackgroundSprite(LevelConfig config)
		{
			Sprite sprite;
			if (!loadedLocationIcons.TryGetValue(config.pathToIcon, out sprite))
			{
				sprite = Resources.Load<Sprite>(config.pathToIcon);
				// A failed load caches null as well, so that path is not retried during this fill.
				loadedLocationIcons[config.pathToIcon] = sprite;
			}
			return sprite;
		}
	}
}
