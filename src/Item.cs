/*
 * Registers the item on a tile's square and moves it there, at z 0.5, in front of tiles.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
    public void SetPosition(Vector2 tile)
    {
        LevelGraph.Instance.GetTile(tile).PlaceItemInSquare(this);
        Vector3 position = LevelGraph.Instance.TileToWorldSpace(tile);
        position.z = 0.5f;
        transform.position = position;
    }
}
