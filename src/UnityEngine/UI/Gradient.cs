/*
 * A UI mesh effect that colors each vertex by its height, blending from bottomColor at the lowest
 * vertex to topColor at the highest. ModifyMesh reads the graphic's vertices as a triangle stream,
 * recolors them, then rebuilds the mesh from that stream.
 */
using UnityEngine;
using System.Collections.Generic;

namespace UnityEngine.UI
{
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

			int nCount = vertexList.Count;
			ApplyGradient(vertexList, 0, nCount);

			vh.Clear();
			vh.AddUIVertexTriangleStream(vertexList);
		}

		private void ApplyGradient(List<UIVertex> vertexList, int start, int end)
		{
			if (vertexList.Count <= 0)
			{
				return;
			}


			// Starts from vertex 0, which matches the range ModifyMesh passes, since it always
			// begins at 0.
			float minY = vertexList[0].position.y;
			float maxY = vertexList[0].position.y;

			for (int i = start; i < end; i++)
			{
				float y = vertexList[i].position.y;
				if (y > maxY)
				{
					maxY = y;
				}
				else if (y < minY)
				{
					minY = y;
				}
			}

			// deltaY is 0 when all vertices share one height, for example an empty text line; they
			// then all take the bottom colour.
			float deltaY = maxY - minY;

			for (int i = start; i < end; i++)
			{
				UIVertex vertex = vertexList[i];
				// Example: minY 0, maxY 20 and a vertex at y 5 take the color a quarter of the way
				// from bottom to top.
				vertex.color = Color32.Lerp(bottomColor, topColor, deltaY > 0 ? (vertex.position.y - minY) / deltaY : 0f);
				vertexList[i] = vertex;
			}
		}

	}
}
