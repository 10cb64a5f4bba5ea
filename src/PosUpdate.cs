/*
 * Stores a position passed to SetPosEnable; its execution order of 500 runs it after scripts with
 * the default order.
 */
using UnityEngine;

//LateUpdateの前に実行
//フェードの前に実行
[DefaultExecutionOrder(500)]
public class PosUpdate : MonoBehaviour
{
	private Vector3 pos;

	private void Start()
	{
	}

	public void SetPosEnable(Vector3 position)
	{
		this.pos = position;
	}
}
