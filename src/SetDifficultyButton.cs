/*
 * Stores m_difficulty in Game, then starts the game, when activated.
 */
using UnityEngine;

public class SetDifficultyButton : Button
{
    public Game.Difficulty m_difficulty;
    public override void Activate()
    {
        Game.Instance.m_difficulty = m_difficulty;
        Game.Instance.StartGame();
    }
}
