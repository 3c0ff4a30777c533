using System.Collections;
using UnityEngine;

public class ShieldWallAnimationController : MonoBehaviour
{
    public GameObject[] shield;
    private int currentShield;

    [SerializeField] private float animationDelay = 0.5f;

    void Start ()
    {
        // Integer Random.Range excludes the upper bound, so the index is 0 to Length-1; an empty
        // array throws here.
        currentShield = Random.Range(0, shield.Length);
        shield[currentShield].SetActive(true);
        StartCoroutine(GetNextShield());
    }

    IEnumerator GetNextShield()
    {
        yield return new WaitForSeconds(animationDelay);
        shield[currentShield].GetComponentInChildren<Animator>().SetTrigger("Hide");

        // Another shield than the one hiding is picked. Each run starts a new one, so the cycle
        // repeats with no end.
        currentShield = (currentShield + Random.Range(1, shield.Length)) % shield.Length;
        shield[currentShield].SetActive(true);
        StartCoroutine(GetNextShield());
    }
}
