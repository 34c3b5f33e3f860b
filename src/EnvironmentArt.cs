using UnityEngine;

/// <summary>
/// One floor or wall tile of the level. Holds the item lying on it.
/// </summary>
public class EnvironmentArt : MonoBehaviour
{
    private Item m_item;

    public Item PeekAtItem()
    {
        return m_item;
    }

    //Passing null empties the square
    public void PlaceItemInSquare(Item item)
    {
        m_item = item;
        if(item != null)
        {
            LevelGraph.Instance.m_populator.AddToKillOnLevelAdvance(item.gameObject);
        }
    }
}
