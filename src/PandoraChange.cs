/*
 * Holds enemy, chest, trap and pandora object references and has no behaviour of its own.
 */
using UnityEngine;

public class PandoraChange : MonoBehaviour
{
	public GameObject tempEnemy;
	public GameObject tempChest;
	public GameObject tempTrap;

	public GameObject tempPandora;
	void Start()
	{

	}

	void Update()
	{

	}
}
