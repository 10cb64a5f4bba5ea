/*
 * Stores an integer textID set in the inspector for other code to read; it has no behavior.
 */
using UnityEngine;

public class TitleTextID : MonoBehaviour
{
    public int textID;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
