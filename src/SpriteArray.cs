/*
 * Holds a texture and a sprite array set in the inspector for other components, such as Roll2, to
 * read.
 */
using UnityEngine;

public class SpriteArray : MonoBehaviour
{
    public Texture texture;
    public Sprite[] sprite;


    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
