/*
 * Makes UI text bob up and down: Update advances a timer and marks the vertices dirty, so Unity
 * rebuilds the mesh and ModifyMesh shifts each character by a cosine wave.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TextController : BaseMeshEffect
{
	private float time;
	private float radius = 1.5f;

	public override void ModifyMesh(VertexHelper vh)
	{
		if (!IsActive()) return;

		var vertices = new List<UIVertex>();
		vh.GetUIVertexStream(vertices);

		TextMove(ref vertices);

		vh.Clear();
		vh.AddUIVertexTriangleStream(vertices);
	}

	private void TextMove(ref List<UIVertex> vertices)
	{
		// Each character is six vertices, so all six get one offset, within ±2 units.
		for (int i = 0; i < vertices.Count; i += 6)
		{
			for (int j = 0; j < 6; j++)
			{
				UIVertex vertex = vertices[i + j];
				vertex.position += Vector3.up * (Mathf.Cos(time * 30f + i * 1.2f)) * 2;
				vertices[i + j] = vertex;
			}
		}
	}

	void Update()
	{
		time += Time.deltaTime;
		GetComponent<Graphic>().SetVerticesDirty();
	}
}
