/*
 * Drives the front-end menu through Play's text commands and checks what each step leaves behind.
 * Hovering a class or race button draws its description, and clicking it stores the choice on
 * Game.Instance and swaps in the next set of buttons: class, then race, then difficulty. Picking a
 * difficulty loads the Game scene with the player's stats and starting items. Every test begins
 * with Play.FrontEnd or Play.NewGame, which reset Host and restart the program, so no scene state
 * carries over between tests.
 */
using UnityEngine;
using Xunit;

public class FrontEndTests
{
    [Fact]
    public void ClassButtonDescribesOnHoverAndStoresTheClass()
    {
        // Host.Reset runs before Program.Start, so objects from an earlier test are not found by
        // GameObject.Find here.
        Play.FrontEnd();
        Play.Do( "hover Wizard" );
        Assert.True( Play.Shown( "Wizard\nFear: every enemy flees" ) );
        Assert.True( Play.Shown( "HP 6\nStr 1\nInt 5\nStarting Equipment: Staff, Wand" ) );
        Play.Do( "click Wizard" );
        Assert.Equal( PlayerCreator.EClass.Wizard, Game.Instance.m_class );
        // GameObject.Find only returns active objects, so the class buttons are gone and the race
        // step has replaced them.
        Assert.NotNull( GameObject.Find( "Elf" ) );
        Assert.Null( GameObject.Find( "Wizard" ) );
    }

    [Fact]
    public void RaceButtonDescribesOnHoverAndStoresTheRace()
    {
        Play.FrontEnd();
        // Race buttons exist only after a class is picked, so the Thief click must come before the
        // hover.
        Play.Do( "click Thief", "hover Elf" );
        Assert.True( Play.Shown( "Elf\nVanish" ) );
        // Only the label is matched, so any item list after it passes.
        Assert.True( Play.Shown( "Starting Equipment: " ) );
        Play.Do( "click Elf" );
        Assert.Equal( PlayerCreator.ERace.Elf, Game.Instance.m_race );
        // The difficulty buttons appearing shows that choosing a race moves the menu on to the
        // last step.
        Assert.NotNull( GameObject.Find( "Hard" ) );
    }

    [Fact]
    public void ButtonGrowsOnHoverShrinksOnPressAndActivatesOnRelease()
    {
        Play.FrontEnd();
        GameObject thief = GameObject.Find( "Thief" );
        Play.Do( "hover Thief" );
        // The third argument is decimal precision, so the hover scale must be 1.1 to three places.
        Assert.Equal( 1.1f, thief.transform.localScale.x, 3 );
        Vector3 point = Camera.main.WorldToScreenPoint( thief.transform.position );
        // The two flags act as press and then release, as the asserts after each frame show:
        // shrinking to 0.8 and ClickDown on press, and the selection and ClickUp only on release.
        Host.SetMouse( point, true, false );
        Host.Frame();
        Assert.Equal( 0.8f, thief.transform.localScale.x, 3 );
        Assert.Equal( "ClickDown", AudioManager.Instance.GetComponent<AudioSource>().clip.name );
        // The button still exists after the press alone, so pressing does not pick the class.
        Assert.NotNull( GameObject.Find( "Thief" ) );
        Host.SetMouse( point, false, true );
        Host.Frame();
        Assert.Equal( PlayerCreator.EClass.Thief, Game.Instance.m_class );
        Assert.Equal( "ClickUp", AudioManager.Instance.GetComponent<AudioSource>().clip.name );
    }

    [Fact]
    public void DifficultyStartsTheGameWithClassAndRaceAdded()
    {
        PlayerController player = Play.NewGame( "Thief", "Dwarf", "Hard" );
        Assert.Equal( "Game", Application.loadedLevelName );
        Assert.Equal( Game.Difficulty.eHard, Game.Instance.m_difficulty );
        // A Thief Dwarf on Hard starts at 18 of 18 HP, Str 6 and Int 3; HP equal to max shows the
        // character starts unhurt.
        Assert.Equal( new[] { 18, 18, 6, 3 }, new[] { player.HP, player.m_maxHP, player.m_strength, player.m_intelligence } );
        Inventory inventory = UIManager.Instance.Inventory;
        // Unity names instantiated prefabs with a "(Clone)" suffix; the list order is the order
        // the items were added.
        Assert.Equal( new[] { "Dagger(Clone)", "Scroll(Clone)", "Axe(Clone)" }, inventory.Items.ConvertAll( i => i.name ) );
        // The dagger, listed first, is also the item equipped in the weapon box.
        Assert.Equal( "Dagger(Clone)", inventory.m_weaponBox.GetItem().name );
    }

    [Fact]
    public void BackReloadsTheFrontEndAndResetClearsSeenTutorials()
    {
        Play.FrontEnd();
        // Back is pressed after class and race are both chosen, and "wait 1" runs before the scene
        // name is read.
        Play.Do( "click Warrior", "click Human", "click Back", "wait 1" );
        Assert.Equal( "FrontEnd", Application.loadedLevelName );
        Assert.NotNull( GameObject.Find( "Warrior" ) );
        // The seen flag is set by hand so that the reset has a stored value to clear back to 0.
        PlayerPrefs.SetInt( "tutorialENEMY SPECIAL ATTACKS", 1 );
        Play.Do( "click ResetTutorials" );
        Assert.Equal( 0, PlayerPrefs.GetInt( "tutorialENEMY SPECIAL ATTACKS" ) );
    }
}
