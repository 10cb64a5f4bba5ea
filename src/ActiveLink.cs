/*
 * Mirrors this object's active state onto target: enabling turns target on (off with reverse), and
 * disabling does the opposite. Each change is printed to the console. OnDisable skips a null or
 * destroyed target; OnEnable does not check it.
 */
using UnityEngine;

public class ActiveLink : MonoBehaviour
{
    public GameObject target;
    public bool reverse;
    // Start is called before the first frame update
    void Start()
    {
    }

    void OnEnable()
    {
        print("OnEnable " + gameObject.activeInHierarchy);
        if (reverse)
        {
            target.SetActive(false);
        }
        else
        {
            target.SetActive(true);
        }
    }
    void OnDisable()
    {
        print("OnDisable " + gameObject.activeInHierarchy);
        if (reverse)
        {
            if(target)
                target.SetActive(true);
        }
        else
        {
            if (target)
                target.SetActive(false);
        }
    }
}
