/*
 * Stores an integer id set in the inspector for other code to read; it has no behavior.
 */
using UnityEngine;

public class UpdateItem : MonoBehaviour
{
    public int id;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
