using UnityEngine;
using Xunit;

public class FrontEndTests
{
    [Fact]
    public void ClassButtonDescribesOnHoverAndStoresTheClass()
    {
        Play.FrontEnd();
        Play.Do( "hover Wizard" );
        Assert.Contains( Host.Drawn, d => d.text.StartsWith( "eWizard\n" ) && d.text.Contains( "HP 6\nStr 1\nInt 5\nStarting Equipment: Staff, Wand" ) );
        Play.Do( "click Wizard" );
        Assert.Equal( PlayerCreator.EClass.eWizard, Game.Instance.m_class );
        Assert.NotNull( GameObject.Find( "Elf" ) );
        Assert.Null( GameObject.Find( "Wizard" ) );
    }
}
