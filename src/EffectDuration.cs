public enum EffectDuration
{
    eUntilEndOfEnemyTurn, // The enemies' group closes the turn, so the effect ends when NumTurns moves on
}
