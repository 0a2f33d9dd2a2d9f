// Replaces the minimap asset: the map follows m_Target, and an item's marker is removed from the
// map by DestroyItem.
using UnityEngine;

public class bl_MiniMap : MonoBehaviour
{
    public GameObject m_Target;
}

public class bl_MiniMapItem : MonoBehaviour
{
    /// <summary>This item's icon on the map.</summary>
    public GameObject Marker;

    public void DestroyItem(bool inmediate)
    {
        if (Marker) Destroy(Marker, inmediate ? 0 : 1);
    }
}
