/*
 * Button whose activation closes the character sheet through UIManager.
 */
using UnityEngine;

public class ExitCharacterScreenButton : Button {
    public override void Activate()
    {
        base.Activate();
        UIManager.Instance.CharacterSheet.CloseCharacterSheet();
    }
}
