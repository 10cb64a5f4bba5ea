/*
 * Turns Shadow's per-mesh hook into a per-vertex-list hook. ModifyMesh copies the mesh into a
 * pooled triangle list and lets a subclass's ModifyVertices change it. It then rebuilds the mesh
 * from that list and returns the list to the pool.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base class on which shadow effects are built.
/// </summary>
public class ModifiedShadow : Shadow
{

    /// <summary>
    ///   <para>Implementation of IMeshModifier.ModifyMesh.</para>
    /// </summary>
    /// <param name="vh"></param>
    public override void ModifyMesh(VertexHelper vh)
    {

        if (!this.IsActive())
            return;

        List<UIVertex> verts = ListPool<UIVertex>.Get();
        vh.GetUIVertexStream(verts);
        ModifyVertices(verts);

        vh.Clear();
        vh.AddUIVertexTriangleStream(verts);

        ListPool<UIVertex>.Release(verts);
    }

    public virtual void ModifyVertices(List<UIVertex> verts)
    {
    }
}
