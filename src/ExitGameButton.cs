/*
 * Button that returns to the front end through Game.LoadFrontEnd when activated.
 */
using UnityEngine;

public class ExitGameButton : Button {
    public override void Activate() {
        Game.Instance.LoadFrontEnd();
    }
}
