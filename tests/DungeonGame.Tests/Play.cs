using UnityEngine;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

/// <summary>
/// Drives the example's scenes through its own commands.
/// </summary>
public static class Play
{
    public static void FrontEnd()
    {
        Host.Reset();
        Program.Start();
    }

    public static PlayerController NewGame( string playerClass = "Warrior", string race = "Human", string difficulty = "Normal" )
    {
        FrontEnd();
        Do( "click " + playerClass, "click " + race, "click " + difficulty, "wait 2" );
        return Game.Instance.PlayerControllerObject;
    }

    public static void Do( params string[] lines )
    {
        foreach( string line in lines ) {
            Program.Execute( line );
        }
    }
}
