/*
 * Colors UI geometry with a vertical gradient: bottomColor at the lowest vertex, topColor at the
 * highest. A first pass finds the vertical extent, and a second lerps each vertex color by its
 * height within that extent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>文本从下到上的渐变色</summary>
[AddComponentMenu("UI/Effects/Gradient")]
public class Gradient : BaseVertexEffect
{
    [SerializeField]
    private Color32 topColor = Color.white;
    [SerializeField]
    private Color32 bottomColor = Color.black;

    public override void ModifyVertices(List<UIVertex> vertexList)
    {
        if (!IsActive())
            return;

        int count = vertexList.Count;
        if (count > 0)
        {
            // Seeding both bounds from vertex 0 lets the scan start at 1; else-if is enough
            // because one value cannot both exceed the maximum and fall below the minimum.
            float bottomY = vertexList[0].position.y;
            float topY = vertexList[0].position.y;

            for (int i = 1; i < count; i++)
            {
                float y = vertexList[i].position.y;
                if (y > topY)
                    topY = y;
                else if (y < bottomY)
                    bottomY = y;
            }

            float uiElementHeight = topY - bottomY;

            for (int i = 0; i < count; i++)
            {
                UIVertex uiVertex = vertexList[i];
                // Example: with bottomY 0 and topY 20, a vertex at y 5 gets 25 percent of the way
                // from bottomColor to topColor.
                uiVertex.color = Color32.Lerp(bottomColor, topColor, (uiVertex.position.y - bottomY) / uiElementHeight);
                vertexList[i] = uiVertex;
            }
        }
    }
}
