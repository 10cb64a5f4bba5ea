/*
 * Outlines a UI graphic with eight copies offset by effectDistance in every direction around it,
 * skipping the zero offset.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class Outline8 : ModifiedShadow
{
    public override void ModifyVertices(List<UIVertex> verts)
	{
		if (!IsActive())
			return;

        // This makes room for eight shadow copies plus the original, which ApplyShadow keeps
        // pushing to the end of the list.
        int vertsTail   = verts.Count * 9;

        if (verts.Capacity < vertsTail)
            verts.Capacity = vertsTail;

        int len = verts.Count;
        int vertsIdx = 0;

        for (int x = -1; x <= 1; x++)
        {
            for (int y = -1; y <= 1; y++)
            {
                if (x == 0 && y == 0) continue;
                int newVertsIdx = vertsIdx + len;
                ApplyShadow(verts, effectColor, vertsIdx, newVertsIdx, effectDistance.x * x , effectDistance.y * y);
                vertsIdx = newVertsIdx;
            }
        }
    }

}
