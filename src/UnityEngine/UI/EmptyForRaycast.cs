/*
 * UI graphic that draws nothing, clearing its mesh on each rebuild, while still existing as a
 * Graphic that raycasts can hit.
 */
using UnityEngine;
#pragma warning disable 618
namespace UnityEngine.UI
{
    public class EmptyForRaycast : MaskableGraphic
    {
        protected EmptyForRaycast()
        {
			useLegacyMeshGeneration = false;
        }

        protected override void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
        }
    }
}
#pragma warning restore 618
