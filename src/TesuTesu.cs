/*
 * A.aaa starts the virtual Load, which XXX overrides, and XXX.Start runs Load3. Each coroutine
 * disables its component and deactivates the object before its real-time wait; deactivation stops
 * the object's coroutines, so the print after the wait is not reached.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class XXX : A
{
    public override IEnumerator Load() {
        print("B: started");
        print("B: load more stuff");
		enabled = false;
		gameObject.SetActive(false);
        yield return new WaitForSecondsRealtime(1f);
        print("B: finished");
    }
    public IEnumerator Load3() {
        print("B: started");
        print("B: load more stuff");
		enabled = false;
		gameObject.SetActive(false);
        yield return new WaitForSecondsRealtime(1f);
        print("B: finished");
    }

	void Start() {
		StartCoroutine(Load3());
	}
}


public class A : MonoBehaviour
{
    public virtual IEnumerator Load() {
        print("A: load something");
		enabled = false;
		gameObject.SetActive(false);
        yield return new WaitForSecondsRealtime(1.5f);//何か重い処理
        print("A: finished");
    }
	public void aaa() {
        StartCoroutine(Load());
	}
}
