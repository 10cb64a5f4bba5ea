/*
 * Handles a bullet's hit on solid geometry from a child collider. The parent object carries the
 * Rigidbody2D and the optional Bullet, so every check and velocity change goes through
 * transform.parent. A hit either spends one bounce and reflects the parent's velocity, or destroys
 * both objects and spawns a one-second impact effect on whatever was hit. The contact normal picks
 * the upward or the sideways effect prefab.
 */
using UnityEngine;

public class BulletBlockHit : MonoBehaviour
{
    public GameObject upEffect;
    public GameObject sideEffect;


    Vector3 oldpos;

    Vector2 move;
    Rigidbody2D rb;
    public GameObject myParent;
    bool destroy;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (destroy)
        {
        }
    }
    void FixedUpdate()
    {
    }
    void OnCollisionEnter2D(Collision2D coll)
    {
        // Moving up through a Chest is ignored, so a bullet rising into it neither bounces nor
        // breaks; falling onto it counts as a hit.
        if (coll.gameObject.tag == "Chest")
        {
            //上向きに動いていたら
            if (transform.parent.GetComponent<Rigidbody2D>().velocity.y > 0f)
            {
                return;
            }
        }

        // Destroy only takes effect after the frame, so more contacts can still arrive this frame;
        // the flag makes them return here.
        if (destroy)
        {
            return;
        }

        if (transform.parent.GetComponent<Bullet>())
        {
            int boundCnt = transform.parent.GetComponent<Bullet>().boundCnt;

            if (boundCnt > 0)
            {
                // Each bounce uses one count: boundCnt 2 gives two reflections, and the third hit
                // falls through to destruction.
                transform.parent.GetComponent<Bullet>().boundCnt -= 1;



                var velocity = transform.parent.GetComponent<Rigidbody2D>().velocity;
                transform.parent.GetComponent<Rigidbody2D>().velocity =
                    Vector2.Reflect(
                        velocity,
                        coll.contacts[0].normal
                        );
                return;
            }
        }
        if (transform.parent.GetComponent<Bullet>() && transform.parent.GetComponent<Bullet>().SetExplosion())
        {
        }

        Destroy(gameObject);
        Destroy(transform.parent.gameObject);
        destroy = true;
        // Contact normals are unit length, so y above 0.5 means the surface faces within 60
        // degrees of straight up; steeper surfaces get the side effect.
        if (coll.contacts[0].normal.y > 0.5f)
        {
            if (!upEffect) return;
            var effect = Instantiate(
                         upEffect,
                         coll.gameObject.transform,
                         false);
            // The effect is parented to the hit object and placed at the contact point in that
            // object's local space, so it moves with it.
            effect.transform.localPosition = coll.transform.InverseTransformPoint(coll.contacts[0].point);
            effect.transform.localPosition += Vector3.back;
            if (effect.GetComponent<Weapons>())
            {
                effect.GetComponent<Weapons>().SetParent(myParent);
            }
            Destroy(effect, 1);
        }
        else
        {
            if (!sideEffect) return;
            print(coll.contacts[0].point);
            var effect = Instantiate(
                         sideEffect,
                         coll.gameObject.transform,
                         false);
            effect.transform.localPosition = coll.transform.InverseTransformPoint(coll.contacts[0].point);

            // The side effect takes the sign of this collider's x scale, so it faces the same way
            // as the bullet.
            if (transform.localScale.x > 0)
            {
                effect.transform.localScale = new Vector3(Mathf.Abs(effect.transform.localScale.x) * 1, effect.transform.localScale.y, effect.transform.localScale.z);
            }
            else
            {
                effect.transform.localScale = new Vector3(Mathf.Abs(effect.transform.localScale.x) * -1, effect.transform.localScale.y, effect.transform.localScale.z);

            }


            if (effect.GetComponent<Weapons>())
            {
                effect.GetComponent<Weapons>().SetParent(myParent);
            }
            effect.transform.localPosition += Vector3.back;
            Destroy(effect, 1);


        }
    }
}
