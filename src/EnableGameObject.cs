/*
 * Calling activateObject deactivates this object's parent GameObject, taking this object down with
 * it.
 */
using UnityEngine;

public class EnableGameObject : MonoBehaviour {

    public void activateObject()
    {
        gameObject.transform.parent.gameObject.SetActive(false);
    }
}
