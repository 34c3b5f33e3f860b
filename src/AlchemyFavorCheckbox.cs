/*
 * Checkbox that tells its alchemy page to favor m_itemType, passing itself, when checked, and to
 * stop favoring when unchecked; MyAlchemyPage must be set before any click.
 */
using UnityEngine;

public class AlchemyFavorCheckbox : Checkbox {
    public LevelPopulator.EItemType m_itemType;
    private AlchemyPage m_alchemyPage;


    public AlchemyPage MyAlchemyPage
    {
        set { m_alchemyPage = value; }
    }

	protected override void PressedCheck()
	{
		base.PressedCheck();
		
		m_alchemyPage.FavorItemType( this, m_itemType );
	}

	protected override void PressedUncheck()
	{
		base.PressedUncheck();
		
		m_alchemyPage.StopFavoring();
	}
}
