/*
 * Fires the eventStart set in the inspector each time this component is disabled.
 */
using UnityEngine;
using UnityEngine.Events;

public class DisableUpdate : MonoBehaviour
{
    public UnityEvent eventStart;

    void Start()
    {
    }

    void OnDisable()
    {
        eventStart.Invoke();
    }
}
