/*
 * Stores one AudioClip per GameSound member in a serialized list indexed by the member's integer
 * value. UpdateEnum brings the list's names in line with the enum.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace Gameplay.Audio
{
public class EnumToClip : MonoBehaviour
{
    [Serializable]
    public class NameAndClip
    {
        public string name;
        public AudioClip clip;
    }

    public List<NameAndClip> pairs = new List<NameAndClip>();

    private Type GetEnumType()
    {
        return typeof(GameSound);
    }

    public void UpdateEnum()
    {
        Type enumType = GetEnumType();

        string[] names = Enum.GetNames(enumType);

        if (names != null && names.Length > 0)
        {
            // Entries are matched by position: existing entries are renamed but keep their clips,
            // missing ones are appended with no clip, and extra trailing entries are left in
            // place.
            for (int i = 0; i < names.Length; i++)
            {
                if (i == pairs.Count)
                {
                    pairs.Add(new NameAndClip() { name = names[i], clip = null });
                } else
                {
                    pairs[i].name = names[i];
                }
            }
        }
    }

    public AudioClip GetValueFor(GameSound gameSound)
    {
        // For example, a member with value 2 returns pairs[2].clip, whatever that entry's name is.
        int index = (int)gameSound;

        if (index < 0 || index >= pairs.Count)
        {
            Debug.LogWarning("Invalid enum value key in " + this.GetType() + "!");
            return null;
        }

        return pairs[index].clip;
    }
}
}
