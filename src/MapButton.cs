/*
 * Button that starts the player controller's auto zoom when activated.
 */
using UnityEngine;

public class MapButton : Button {
	public override void Activate()
    {
        base.Activate();
        Game.Instance.PlayerControllerObject.InitiateAutoZoom();
    }
}
