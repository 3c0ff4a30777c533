/*
 * Returns the AudioClip for a GameSound from the EnumToClip component on the same GameObject,
 * cached by Init, which must run first.
 */
using UnityEngine;
using Common.Managers;

namespace Gameplay.Audio
{
[RequireComponent(typeof(EnumToClip))]
public class ClipsManager : Manager
{
    private EnumToClip enumToClip;

    public override void Init()
    {
        enumToClip = GetComponent<EnumToClip>();
    }

    public AudioClip GetClipFor(GameSound soundType)
    {
        return enumToClip.GetValueFor(soundType);
    }
}
}
