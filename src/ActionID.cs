/*
 * Holds an inspector-set array of Action entries labelled as AI action IDs; Start and Update do
 * nothing.
 */
using UnityEngine;

public class ActionID : MonoBehaviour
{
    [Header("Element=行動ID(AI)")]
    public Action[] ids;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
