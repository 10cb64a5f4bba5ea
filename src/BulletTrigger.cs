/*
 * Forwards trigger contacts from this child collider to the Bullet on its parent, which handles
 * them with explosion allowed.
 */
using UnityEngine;

public class BulletTrigger : MonoBehaviour
{

    Bullet  colliderTriggerParent;

  

    void Awake()
    {
        
        // Kept off until Start has found the parent Bullet, so no trigger can arrive before the
        // reference is set.
        GetComponent<CircleCollider2D>().enabled = false;

    }
    // Use this for initialization
    void Start()
    {
        GameObject parentObject = gameObject.transform.parent.gameObject;
        colliderTriggerParent = parentObject.GetComponent<Bullet>();
        GetComponent<CircleCollider2D>().enabled = true;
    }

   

    void OnTriggerEnter2D(Collider2D collider)
    {
        colliderTriggerParent.RelayOnTriggerEnter(collider);
    }
    // Update is called once per frame
    void Update()
    {

    }
}
