/*
 * Runs a scripted session on the built scene and prints each step. It enters the choose-level
 * state and lists the level tiles, clicks the first tile and starts level 1. It then holds the
 * mouse at the screen centre until the bow reports ready, releases it and lets the arrow fly.
 * Last, it prints where the arrow stuck, the hit close-up, the stats, the rule outcome and the
 * achievement progress, and returns 0 on a win and 1 otherwise.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Common.Managers;
using Common.Managers.States;
using Gameplay;
using Gameplay.Player;
using Gameplay.Rules;
using Gameplay.States;

namespace Example
{
    /// <summary>
    /// Plays a short session on the example scene: choose level 1, draw the bow, shoot at the
    /// target, and print what the game did.
    /// </summary>
    public static class Program
    {
        public static int Main()
        {
            Scene scene = Scene.Build();
            Host.Step();
            PrintStates(scene, "scene loaded");

            // SetState ends every state on the stack, top first, before it starts
            // ChooseLevelState.
            Manager.Get<StateMachineManager>().SetState<ChooseLevelState>();
            PrintStates(scene, "choose level");
            Transform grid = scene.canvas.GetComponentInChildren<GridLayoutGroup>().transform;
            for (int i = 0; i < grid.childCount; i++)
            {
                // Each level tile holds several alternative view children, and only the active one
                // is read.
                Transform view = ActiveView(grid.GetChild(i));
                Console.WriteLine("  level " + view.GetComponentInChildren<Text>().text + ": view \"" + view.name + "\", icon "
                    + view.FindChild("Background").GetComponent<Image>().sprite.name);
            }

            // Calls the click listeners of the first tile's active view directly, as a tap on it
            // would.
            ActiveView(grid.GetChild(0)).GetComponent<Button>().onClick.Invoke();
            Host.Step();
            PrintStates(scene, "level 1 clicked");

            scene.StartLevel(1);
            Host.Step();
            RulesManager rules = Manager.Get<RulesManager>();
            Console.WriteLine("level 1 started: player at " + scene.player.transform.position + ", targets " + rules.stats.remainingTargets);
            PrintStats(scene, rules);

            // The pointer goes to the screen centre, for example (960, 540, 0) on a 1920 by 1080
            // screen.
            Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            Input.SetMouseButton(0, true);
            PlayerWeaponAnimator weaponAnimator = scene.player.GetComponent<PlayerWeaponAnimator>();
            float pressTime = Time.time;
            do
            {
                Host.Step();
            }
            while (!weaponAnimator.ReadyToShoot() && Time.time - pressTime < 10f);
            Console.WriteLine("bow drawn after " + (Time.time - pressTime).ToString("0.00") + " s, field of view " + scene.mainCamera.fieldOfView.ToString("0.0"));

            Input.SetMouseButton(0, false);
            Host.Step();
            Console.WriteLine("released: arrows flying " + UnityEngine.Object.FindObjectsOfType<Arrow>().Length);
            Host.Run(1f);

            Arrow arrow = UnityEngine.Object.FindObjectOfType<Arrow>();
            // On a hit the arrow is reparented to the object it struck, so the parent's name tells
            // what it hit.
            Console.WriteLine("arrow stuck in " + arrow.transform.parent.name + " at " + arrow.transform.position);
            PlayerHitCamera hitCamera = scene.player.GetComponent<PlayerHitCamera>();
            Console.WriteLine("hit close-up: " + (hitCamera.runHitAnimator.GetBool("Visible") ? "shown" : "ended")
                + (hitCamera.runHitTextContainer.activeSelf ? " with " + hitCamera.runHitText.text + " points" : " without points"));
            PrintStats(scene, rules);

            // Both rules are checked, and the printout puts a win ahead of a loss when both hold.
            bool won = rules.CheckWinRules();
            bool lost = rules.CheckLoseRules();
            Console.WriteLine(won ? "level won" : lost ? "level lost: " + rules.GetLoseDescription() : "level goes on");

            Manager.Get<AchievementsManager>().NotifyLevelFinished(1, won);
            foreach (KeyValuePair<string, double> achievement in Manager.Get<SocialPlatformManager>().social.progress)
            {
                Console.WriteLine("achievement reported: " + achievement.Key + " " + achievement.Value + "%");
            }
            return won ? 0 : 1;
        }

        /// <summary>
        /// Returns the first child whose own active flag is set, or null when every child is off.
        /// </summary>
        static Transform ActiveView(Transform level)
        {
            for (int i = 0; i < level.childCount; i++)
            {
                if (level.GetChild(i).gameObject.activeSelf) return level.GetChild(i);
            }
            return null;
        }

        /// <summary>
        /// Lists the type names of the enabled State components on the managers object; StartState
        /// enables a state and EndState disables it.
        /// </summary>
        static void PrintStates(Scene scene, string when)
        {
            List<string> names = new List<string>();
            foreach (State state in scene.managers.GetComponents<State>())
            {
                if (state.enabled) names.Add(state.GetType().Name);
            }
            Console.WriteLine(when + ": states " + string.Join(", ", names));
        }

        static void PrintStats(Scene scene, RulesManager rules)
        {
            // The rules are applied to the HUD first, so the ammo and kills texts match the
            // current stats before they are read.
            rules.ApplyRulesToGameplayConnector(scene.gameplayConnector);
            Console.WriteLine("  ammo " + scene.gameplayConnector.ammoText.text + ", kills " + scene.gameplayConnector.killsText.text
                + ", points " + rules.stats.points);
        }
    }
}
