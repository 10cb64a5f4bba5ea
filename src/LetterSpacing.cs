/*
 * Spreads the letters of a UI text apart: ModifyMesh moves each character's six vertices right by
 * spacing times the character's index, e.g. with spacing 2 the fourth letter moves 6 units.
 * A negative spacing draws the letters closer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LetterSpacing : BaseMeshEffect
{
	public float spacing = 1f;

	public override void ModifyMesh(VertexHelper vh)
	{
		if (!IsActive()) return;

		List<UIVertex> verts = ListPool<UIVertex>.Get();
		vh.GetUIVertexStream(verts);

		for (int i = 0; i < verts.Count; i++)
		{
			UIVertex vertex = verts[i];
			vertex.position += Vector3.right * spacing * (i / 6);
			verts[i] = vertex;
		}

		vh.Clear();
		vh.AddUIVertexTriangleStream(verts);
		ListPool<UIVertex>.Release(verts);
	}
}
