/*
 * Recolours a UI element's mesh as a vertical gradient. ModifyMesh pulls the vertex stream,
 * ModifyVertices colours each vertex from bottomColor at the lowest y to topColor at the highest,
 * and the mesh is rebuilt from the edited triangles.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/Effects/Gradient")]
public class Gradient : BaseMeshEffect
{
    [SerializeField]
    private Color32 topColor = Color.white;
    [SerializeField]
    private Color32 bottomColor = Color.black;

    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive())
        {
            return;
        }

        List<UIVertex> vertexList = new List<UIVertex>();
        vh.GetUIVertexStream(vertexList);

        ModifyVertices(vertexList);

        vh.Clear();
        vh.AddUIVertexTriangleStream(vertexList);
    }

    public void ModifyVertices(List<UIVertex> vertexList)
    {
        var count = vertexList.Count;
        if (count == 0)
        {
            return;
        }
        var bottomY = vertexList[0].position.y;
        var topY = vertexList[0].position.y;

        // The first vertex seeds both extremes, so a single pass finds the lowest and highest y.
        for (var i = 1; i < count; i++)
        {
            var y = vertexList[i].position.y;
            if (y > topY)
            {
                topY = y;
            }
            else if (y < bottomY)
            {
                bottomY = y;
            }
        }

        var uiElementHeight = topY - bottomY;

        for (var i = 0; i < count; i++)
        {
            UIVertex uiVertex = vertexList[i];
            // The blend factor is the vertex's height above the lowest vertex over the full
            // height; e.g. y 25 between 0 and 100 gives 0.25 of the way to topColor.
            uiVertex.color = Color32.Lerp(bottomColor, topColor, (uiVertex.position.y - bottomY) / uiElementHeight);
            vertexList[i] = uiVertex;
        }
    }
}
