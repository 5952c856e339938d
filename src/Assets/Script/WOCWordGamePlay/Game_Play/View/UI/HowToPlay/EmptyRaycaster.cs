/*
 * Invisible UI graphic that clears its mesh, so nothing draws, yet it still catches raycasts.
 */
using UnityEngine;
using UnityEngine.UI;

public class EmptyRaycaster : MaskableGraphic
{

    protected EmptyRaycaster()
    {
        useLegacyMeshGeneration = false;
    }

    protected override void OnPopulateMesh(VertexHelper vh)
    {
        vh.Clear();
    }
}
