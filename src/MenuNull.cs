/*
 * Has empty Start and Update, so attaching it adds no behaviour.
 */
using UnityEngine;

public class MenuNull : MonoBehaviour
{
	void Start() {
	}
	void Update() {
	}
}
