using UnityEngine;
using UnityEngine.UI;

public class EmptyRacasty : MaskableGraphic
{

    protected EmptyRacasty()
    {
        useLegacyMeshGeneration = false;
    }

    protected override void OnPopulateMesh(VertexHelper vh)
    {
        vh.Clear();
    }
}
