/*
 * Empty behaviour with no fields or logic; attaching it only adds the component.
 */
using UnityEngine;

public class BloackPandora : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
