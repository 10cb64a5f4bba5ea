/*
 * Draws an outline made of rings of offset copies of a UI graphic's mesh. Each ring sits farther
 * out and is sampled with more copies than the one inside it. Property setters clamp their values
 * and mark the vertices dirty so the mesh is rebuilt.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class CircleOutline : ModifiedShadow
{
    [SerializeField] private int                m_circleCount = 2;
    [SerializeField] private int                m_firstSample = 4;
    [SerializeField] private int                m_sampleIncrement = 2;

    public int circleCount
    {
        get { return m_circleCount; }
        set
        {
            m_circleCount = Mathf.Max(value, 1);
            if (graphic != null)
                graphic.SetVerticesDirty();
        }
    }

    public int firstSample
    {
        get { return m_firstSample; }
        set
        {
            m_firstSample = Mathf.Max(value, 2);
            if (graphic != null)
                graphic.SetVerticesDirty();
        }
    }

    public int sampleIncrement
    {
        get { return m_sampleIncrement; }
        set
        {
            m_sampleIncrement = Mathf.Max(value, 1);
            if (graphic != null)
                graphic.SetVerticesDirty();
        }
    }



    public override void ModifyVertices(List<UIVertex> verts)
    {
        if (!IsActive())
            return;

        // The total number of copies is an arithmetic series. With 2 rings, 4 first samples and an
        // increment of 2, (8 + 2) * 2 / 2 = 10, so the list is sized for 11 copies of the original
        // vertices.
        int sampleSum = (m_firstSample * 2 + m_sampleIncrement * (m_circleCount - 1)) * m_circleCount / 2;
        int vertsTail = verts.Count * (sampleSum + 1);

        if (verts.Capacity < vertsTail)
            verts.Capacity = vertsTail;

        int len = verts.Count;
        int vertsIdx = 0;
        int sampleCount = m_firstSample;
        // Ring i sits at i/circleCount of effectDistance, so the outermost ring reaches the full
        // distance.
        float radiusXperCircle = effectDistance.x / circleCount;
        float radiusYperCircle = effectDistance.y / circleCount;
        for(int i=1; i<=m_circleCount; i++)//円を分割するように外に向かって
        {
            float radiusX = radiusXperCircle * i;
            float radiusY = radiusYperCircle * i;
            float rateMove = 2 * Mathf.PI / sampleCount;
            float angle = (i % 2) * rateMove * 0.5f;     //奇数だけが少し回転する

            for(int j=0; j<sampleCount; j++) //サンプル数分回るように
            {
                int newVertsIdx = vertsIdx + len;
                // Each call turns the current block of len vertices into an offset shadow and
                // appends a fresh copy after it, so the unshifted glyph ends up last and draws
                // over every shadow.
                ApplyShadow(verts, effectColor, vertsIdx, newVertsIdx, radiusX * Mathf.Cos(angle), radiusY * Mathf.Sin(angle));
                vertsIdx = newVertsIdx;
                angle += rateMove;
            }
            sampleCount += m_sampleIncrement;  //１周するごとに一つサンプルが増えるように
        }
    }
}
