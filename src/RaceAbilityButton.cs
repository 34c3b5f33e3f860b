/*
 * Button for the player's race special ability: the tooltip shows the race ability description, an
 * overlay is shown while the ability can't be used, and clicking uses it only when allowed, with
 * no sound otherwise.
 */
using UnityEngine;

public class RaceAbilityButton : Button {
    public GameObject m_notUseableSprite;
    private MouseOverTooltip m_tooltip;

    protected override void Start()
    {
        base.Start();

        m_tooltip = GetComponent<MouseOverTooltip>();
        var raceData = Game.Instance.PlayerCreator.GetRaceData( Game.Instance.PlayerControllerObject.m_myRace );
        m_tooltip.ToolTipText = raceData.m_abilityDescription;
    }

    protected override void Update()
    {
        base.Update();
        bool useable = Game.Instance.PlayerControllerObject.CanUseRaceSpecialAbility();

        // Written only on a mismatch, so the overlay's active flag ends equal to !useable.
        if( m_notUseableSprite.active == useable )
            m_notUseableSprite.active = !useable;
    }

    public override void Activate()
    {
        PlayerController controller = Game.Instance.PlayerControllerObject;
        if( controller.CanUseRaceSpecialAbility() )
        {
            controller.UseRaceSpecialAbility();
        }
    }
}
