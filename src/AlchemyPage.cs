using UnityEngine;

// A page of the inventory screen: the favored type (one box at a time) is what Transmute makes.
public class AlchemyPage : MonoBehaviour {
    public AlchemyFavorCheckbox[] m_favorCheckboxes;
    private AlchemyFavorCheckbox m_favoredBox;
    private LevelPopulator.EItemType m_favoredType;

    void Awake() {
        if( m_favorCheckboxes != null ) {
            foreach( AlchemyFavorCheckbox box in m_favorCheckboxes ) {
                box.MyAlchemyPage = this;
            }
        }
    }

    public void FavorItemType( AlchemyFavorCheckbox box, LevelPopulator.EItemType type ) {
        if( m_favoredBox != null && m_favoredBox != box ) {
            m_favoredBox.SetUnchecked();
        }
        m_favoredBox = box;
        m_favoredType = type;
    }

    public void StopFavoring() {
        m_favoredBox = null;
    }

    // Sent by a GenericMessageButton: the first unequipped item becomes a new one.
    public void Transmute() {
        Inventory inventory = UIManager.Instance.Inventory;
        foreach( Item item in inventory.Items ) {
            if( item == inventory.m_weaponBox.GetItem() ) continue;
            inventory.RemoveItem( item );
            Destroy( item.gameObject );
            LevelPopulator populator = LevelGraph.Instance.m_populator;
            GameObject prefab = populator.GetRandomAlchemyItemPrefab( m_favoredBox != null ? m_favoredType : populator.GetRandomItemType() );
            inventory.AddItem( ( (GameObject)Instantiate( prefab ) ).GetComponent<Item>() );
            return;
        }
    }
}
