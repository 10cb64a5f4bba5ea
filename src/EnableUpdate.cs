/*
 * Fires eventStart each time the component is enabled, running after scripts with the default
 * order.
 */
using UnityEngine;
using UnityEngine.Events;

[DefaultExecutionOrder(1)]
public class EnableUpdate : MonoBehaviour
{
    public UnityEvent eventStart;

    void Start()
    {
    }

    void OnEnable()
    {
        eventStart.Invoke();
    }

    void Update()
    {
    }
}
