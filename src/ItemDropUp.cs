/*
 * Floating item icon that rises 32 units per second and destroys itself one second after Start.
 */
using UnityEngine;

[DefaultExecutionOrder(201)]
public class ItemDropUp : MonoBehaviour
{
    private float lifeTime = 1f;

    void Awake()
    {

    }

    void Start()
    {
        Destroy(this.gameObject, this.lifeTime);
    }

    // Update is called once per frame
    void Update()
    {
        transform.position += Vector3.up * 32 * Time.deltaTime;
    }

}
