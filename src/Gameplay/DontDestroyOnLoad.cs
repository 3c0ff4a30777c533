/*
 * Keeps the GameObject this is attached to alive across scene loads, starting from Awake.
 */
using UnityEngine;

namespace Gameplay
{
public class DontDestroyOnLoad : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
}
