/*
 * On Awake, with isSaveInit set, deletes every PlayerPrefs entry unless Info.isRetry is set. The
 * execution order of -10 makes this run before scripts at the default order.
 */
using UnityEngine;

[DefaultExecutionOrder(-10)]
public class SaveInit : MonoBehaviour
{
    public bool isSaveInit;
    // Start is called before the first frame update
    void Start()
    {
    }

    void Awake()
    {

        if (isSaveInit)
        {
            if (Info.isRetry)
            {
                return;
            }

            PlayerPrefs.DeleteAll();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
