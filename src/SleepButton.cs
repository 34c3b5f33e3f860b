/*
 * Button that makes the player controller sleep when activated.
 */
using UnityEngine;

public class SleepButton : Button
{
	public override void Activate()
    {
        base.Activate();
        Game.Instance.PlayerControllerObject.Sleep();
    }
}
