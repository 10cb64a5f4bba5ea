/*
 * Holds the effect prefabs a Bullet spawns on top contact, side contact and on striking an
 * opponent.
 */
using UnityEngine;

public class BulletEffect : MonoBehaviour
{
    public GameObject breakUpEffect;
    public GameObject breakSideEffect;
    public GameObject bodyHit;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
