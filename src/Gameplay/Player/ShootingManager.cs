/*
 * Fires the player's arrows and settles what each one hits. RequestShoot spawns an arrow, hands it
 * the shot data and two hit handlers, and tracks it so Clear can destroy it. Enemy hits apply
 * damage, play a sound picked by the hit object's tag, spawn particles and update points, kills
 * and achievements in the shared stats. Scenery hits play the sound and record a miss. Both paths
 * end by building a ShootOutput and calling the shot's own callback.
 */
using UnityEngine;
using System.Collections.Generic;
using Common.Managers;
using Common.Managers.Audio;
using Gameplay.Rules;
using Gameplay.Enemies;
using Gameplay.Audio;

namespace Gameplay.Player
{
    public class ShootingManager : Manager
    {
        public GameObject arrowPrefab;
        List<GameObject> spawnedArrows;

        public Sound soundConfig;
        
        public GameObject hitParticles;

        AchievementsManager achievementsManager;
        RulesManager rulesManager;

        // Properties

        static Dictionary<string, int> materialToSound = new Dictionary<string, int>()
        {
            { "Water" , 0 },
            { "Stone" , 1 },
            { "Wood" , 2 },
            { "Flesh" , 3 }
        };
	
        // Data

        public class ShootInput
        {
            public Vector3 position;
            public Vector3 direction;
            public float wind;
            public float speed;
            public OnHit onHitCallback;
        }
        public delegate void OnHit(ShootOutput output);
        public class ShootOutput
        {
            public bool gotEnemy;
            /// <summary>
            /// -1 marks a result that has no points to show.
            /// </summary>
            public int points = -1;
            public Vector3 hitPosition;
            public Vector3 hitDir;
        }

        public override void Init()
        {
            // Get rules
            rulesManager = Get<RulesManager>();

            // Get achievement manager
            achievementsManager = Get<AchievementsManager>();

            // Setup object lists
            spawnedArrows = new List<GameObject>();
        }
        
        /// <summary>
        /// Destroys every arrow spawned since Init or the last Clear, then empties the list.
        /// </summary>
        public void Clear()
        {
            foreach (var s in spawnedArrows)
            {
                Destroy(s);
            }
            spawnedArrows.Clear();
        }

        public void RequestShoot(ShootInput input)
        {
            Quaternion orientation = Quaternion.LookRotation(input.direction, Vector3.up);
            Arrow instanceArrow = arrowPrefab.Spawn(input.position, orientation).GetComponent<Arrow>();
            // Keeps the arrow's world position and rotation while moving it under this manager.
            instanceArrow.transform.SetParent(transform, true);
            instanceArrow.Go(input,
                OnHitEnemy,
                OnHitScenery);
            spawnedArrows.Add(instanceArrow.gameObject);
        }

        void OnHitEnemy(ShootInput input, Arrow.HitInfo hitInfo)
        {
            // Get enemy
            Enemy enemy = hitInfo.hitGameObject.GetComponentInParent<Enemy>();
            // Reading isDead before and after the hit lets a kill count only when this hit turns
            // the enemy from alive to dead. A hit on an enemy that is already dead still adds
            // points but no kill.
            bool wasDead = enemy.isDead;
            // Got hit: death, anim, sound
            enemy.GotHit(hitInfo.hitPoint, hitInfo.hitDir);
            bool isDead = enemy.isDead;
            // Hit info
            PlaySound(hitInfo);
            SpawnParticles(hitInfo);
            // Particles
            hitInfo.arrow.DisableParticles();
            // Points
            int points = enemy.GetPointsForHitIn(hitInfo.hitPoint);
            // Achievements
            achievementsManager.NotifyHit(points);
            // Stats
            rulesManager.stats.points += points;
            // Increase kill count
            if (!wasDead)
            {
                if (isDead)
                {
                    rulesManager.stats.kills++;
                }
            }
            // Callback
            if (rulesManager.ShowsPoints())
            {
                // Points reach the callback only when the rules show them. Otherwise it gets -1
                // and gotEnemy false, so Player treats the hit like a miss.
                CallCallback(input, hitInfo, points, true);
            }
            else
            {
                CallCallback(input, hitInfo, -1, false);
            }
        }

        void OnHitScenery(ShootInput input, Arrow.HitInfo hitInfo)
        {
            // Achievements
            achievementsManager.NotifyMiss();
            // Hit info
            PlaySound(hitInfo);
            hitInfo.arrow.DisableParticles();
            // Callback
            CallCallback(input, hitInfo, -1, false);
        }

        void CallCallback(ShootInput input, Arrow.HitInfo hitInfo, int points, bool gotEnemy)
        {
            ShootOutput output = new ShootOutput
            {
                gotEnemy = gotEnemy,
                points = points,
                hitPosition = hitInfo.hitPoint,
                hitDir = hitInfo.hitDir
            };
            // Callback to game manager
            if (input.onHitCallback != null)
            {
                input.onHitCallback(output);
            }
        }

        void PlaySound(Arrow.HitInfo info)
        {
            // The tag is looked up in materialToSound, whose value picks a case below. A tag
            // missing from the table keeps the dirt sound.
            GameSound sound = GameSound.HIT_DIRT;

            string material = info.hitGameObject.tag;
            if (material != null && materialToSound.ContainsKey(material))
            {
                switch (materialToSound[material])
                {
                    case 0: 
                        sound = GameSound.HIT_WATER;
                        break;
                    case 1:
                        sound = GameSound.HIT_STONE;
                        break;
                    case 2:
                        sound = GameSound.HIT_WOOD;
                        break;
                    case 3:
                        sound = GameSound.HIT_FLESH;
                        break;
                }
            }

            // With no soundConfig assigned, the hit plays no sound.
            if (soundConfig != null)
            {
                soundConfig.clip = Manager.Get<ClipsManager>().GetClipFor(sound);
                soundConfig.Play(info.arrow.transform);
            }
        }

        void SpawnParticles(Arrow.HitInfo info)
        {
            // Particles
            if (hitParticles == null) return;
            // Only enemy hits reach here, so scenery hits never spawn particles.
            GameObject instantiated = GameObject.Instantiate(hitParticles);
            instantiated.transform.position = info.hitPoint;
            KillGameObject killer = instantiated.AddComponent<KillGameObject>();
            killer.Init(2f);
        }
    }
}
