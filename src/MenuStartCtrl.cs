/*
 * Holds an isTutorial flag and logs its class name as an error on Awake.
 */
using UnityEngine;

[DefaultExecutionOrder(-1)]
public class MenuStartCtrl : MonoBehaviour
{
	public bool isTutorial;

	void Awake()
	{
		Debug.LogError("MenuStartCtrl");
	}

	void Start()
	{

	}

	void Update()
	{

	}
}
