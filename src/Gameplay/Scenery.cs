/*
 * Supplies the player's start position for a level and may randomly turn on a weather effect.
 * Awake can activate the weather object once. The first position request picks a spawn point by
 * level number, snaps that transform to the ground and, if weather is used, places the effect
 * relative to it. Later calls reuse the cached point.
 */
using UnityEngine;

namespace Gameplay
{
	public class Scenery : MonoBehaviour
	{
		public Transform[] playerPositionTransforms;
		
		public bool useWeatherSystem;
		
		public GameObject weatherPrefab;
		
		[Range(0.0f, 1.0f)]
		public float weatherProbability;
		
		private Transform preparedPlayerPositionTransform;
		
		public Transform GetPlayerPositionTransformForLevelNo(int levelNo)
		{
			if (preparedPlayerPositionTransform == null) PreparePlayerPositionTransform(levelNo);
			return preparedPlayerPositionTransform;
		}
		
		void Awake()
		{
			if (useWeatherSystem)
			{
				// A random value drawn from [0, 1] falls below weatherProbability with exactly that
				// chance.
				float val = Random.Range(0.0f, 1.0f);
				if (val < weatherProbability)
				{
					weatherPrefab.SetActive(true);
				}
			}
		}
		
		private void PreparePlayerPositionTransform(int levelNo)
		{
			// The index wraps by level number, so level 7 with 3 points uses index 1.
			preparedPlayerPositionTransform = playerPositionTransforms[levelNo % playerPositionTransforms.Length];

			preparedPlayerPositionTransform.position = PhysicsUtils.FindGroundAtPos(preparedPlayerPositionTransform.position);
			
			if (useWeatherSystem)
			{
				weatherPrefab.transform.position = new Vector3(preparedPlayerPositionTransform.position.x, 30.0f, preparedPlayerPositionTransform.position.z);
				weatherPrefab.transform.rotation = preparedPlayerPositionTransform.rotation;
				weatherPrefab.transform.localPosition += weatherPrefab.GetComponent<ParticleSystem>().shape.radius * weatherPrefab.transform.forward;
				weatherPrefab.transform.Rotate(new Vector3(-90.0f, 0.0f, 0.0f));
			}
		}
	}
}
