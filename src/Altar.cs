using UnityEngine;

public class Altar : MonoBehaviour
{
    //Set by LevelPopulator when the altar is placed
    public Vector2 GraphPosition;
}
