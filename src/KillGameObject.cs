/*
 * Destroys its GameObject dieTime seconds after Init is called; without Init nothing happens.
 */
using UnityEngine;

public class KillGameObject : MonoBehaviour
{

    public void Init(float dieTime)
    {
        Invoke("KillMe", dieTime);
    }

    void KillMe()
    {
        Destroy(gameObject);
    }
}
