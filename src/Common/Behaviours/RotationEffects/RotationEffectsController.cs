/*
 * Keeps rotation effects keyed by an integer order in a sorted map, so reading them walks in
 * ascending order. Adding at an order that is already used replaces the earlier effect.
 */
using System;
using System.Collections.Generic;

namespace Common.Behaviours.RotationEffects
{
    [Serializable]
    public class LerpRotationEffect
    {
    }

    /// <summary>
    /// Holds rotation effects by their order.
    /// </summary>
    public class RotationEffectsController
    {
        bool enabled;
        SortedDictionary<int, LerpRotationEffect> modifiers = new SortedDictionary<int, LerpRotationEffect>();

        public RotationEffectsController(bool enabled)
        {
            this.enabled = enabled;
        }

        public void AddModifier(int order, LerpRotationEffect modifier)
        {
            // The indexer overwrites an existing key instead of throwing, as Add would.
            modifiers[order] = modifier;
        }
    }
}
