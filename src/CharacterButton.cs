/*
 * Toggles the character sheet: closes it if UIManager reports it open, otherwise opens it.
 */
using UnityEngine;

public class CharacterButton : Button {
    public override void Activate() {
        if( UIManager.Instance.CharacterSheet.IsCharacterSheetOpen() ) {
            UIManager.Instance.CharacterSheet.CloseCharacterSheet();
        } else {
            UIManager.Instance.CharacterSheet.OpenCharacterSheet();
        }
    }
}
