/*
 * Button for the player's class special ability: its tooltip shows the class ability description,
 * an overlay object is shown while the ability can't be used, and clicking uses the ability or
 * plays a fail sound.
 */
using UnityEngine;

public class ClassAbilityButton : Button {
    public GameObject m_notUseableSprite;
    private MouseOverTooltip m_tooltip;

    protected override void Start()
    {
        base.Start();

        m_tooltip = GetComponent<MouseOverTooltip>();
        var classData = Game.Instance.PlayerCreator.GetClassData( Game.Instance.PlayerControllerObject.m_myClass );
        m_tooltip.ToolTipText = classData.m_abilityDescription;
    }

    protected override void Update()
    {
        base.Update();
        bool useable = Game.Instance.PlayerControllerObject.CanUseClassSpecialAbility();

        // The overlay's active flag is written only when it disagrees with the new state, so it
        // ends equal to !useable.
        if( m_notUseableSprite.active == useable )
            m_notUseableSprite.active = !useable;
    }

    public override void Activate() {
        PlayerController controller = Game.Instance.PlayerControllerObject;
        if( controller.CanUseClassSpecialAbility() )
        {
            controller.UseClassSpecialAbility();
        }
        else
        {
            AudioManager.Instance.Play("FailNoise");
        }
    }
}
