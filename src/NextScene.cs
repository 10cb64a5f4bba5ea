/*
 * Only logs the object's name when it wakes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class NextScene : MonoBehaviour
{
    void Awake()
    {
        print("NextSnene " + name);
    }
}
