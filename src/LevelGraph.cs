/*
 * Owns the current floor. Each build asks LevelGenerator for the open-tile grid, places a floor or
 * wall tile object for every cell, has the populator fill the level and puts the player at the
 * position it returns. m_occupants records which GameObject stands on each tile and, together with
 * Graph, answers IsOpen, GetOccupant and path queries. GoDownStairs tears down the tiles, the
 * populator's objects and every occupant except the player, resets TurnManager and builds the next
 * floor. Tile (x, y) maps to world (x, y) times m_tileSize.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelGraph : MonoBehaviour
{
    public static LevelGraph Instance;
    //Indexed [y,x], true is an open floor space
    public static bool[,] Graph;

    public LevelPopulator m_populator;
    public Vector2 m_stairsDownPosition;
    /// <summary>
    /// The side of the square grid in tiles; Graph, m_tiles and m_occupants are all sized from it.
    /// </summary>
    public int m_width = 40;
    /// <summary>
    /// World units per tile: with the default 64, tile (3, 2) sits at (192, 128).
    /// </summary>
    public float m_tileSize = 64;
    public float m_lightRadius = 6;
    public GameObject m_floorTilePrefab, m_wallTilePrefab, m_ghostPrefab;

    private EnvironmentArt[,] m_tiles;
    private GameObject[,] m_occupants;
    /// <summary>
    /// Incremented before each build, so the first floor is 1.
    /// </summary>
    private int m_currentFloor = 0;
    private LevelGenerator m_pathConstructor;

    public int CurrentFloor { get { return m_currentFloor; } }
    public LevelGenerator PathConstructor { get { return m_pathConstructor; } }

    void Awake()
    {
        Instance = this;
        m_pathConstructor = new LevelGenerator();
        // The player is made in Awake, before any Start runs, so BuildFloor can place it;
        // Game.Instance must already exist.
        Game.Instance.PlayerCreator.CreatePlayer();
    }

    void Start()
    {
        BuildFloor();
    }

    private void BuildFloor()
    {
        m_currentFloor++;
        // Replaces the static grid, so LevelGenerator's bounds and path checks see the new floor
        // from here on.
        Graph = m_pathConstructor.Generate(m_width);
        m_tiles = new EnvironmentArt[m_width, m_width];
        m_occupants = new GameObject[m_width, m_width];
        for(int y = 0; y < m_width; y++)
        {
            for(int x = 0; x < m_width; x++)
            {
                PlaceTile(new Vector2(x, y), Graph[y,x] ? m_floorTilePrefab : m_wallTilePrefab);
            }
        }
        m_populator.Init(m_width);
        // The populator gets the floor number, and its result becomes the player's position.
        Game.Instance.PlayerControllerObject.SetPosition(m_populator.PopulateLevel(m_currentFloor), true);
    }

    private void PlaceTile(Vector2 tile, GameObject prefab)
    {
        GameObject go = (GameObject)Instantiate(prefab);
        Vector3 pos = TileToWorldSpace(tile);
        // Tiles at z 1 sit behind items, which Item.SetPosition places at z 0.5.
        pos.z = 1;
        go.transform.position = pos;
        // Stored [y,x] like Graph; the entry is null if the prefab has no EnvironmentArt.
        m_tiles[(int)tile.y, (int)tile.x] = go.GetComponent<EnvironmentArt>();
    }

    public void GoDownStairs()
    {
        // The populator clears its objects first. The loop then destroys every tile and removes
        // each occupant other than the player through its Character, so the player carries over to
        // the next floor.
        m_populator.ClearLevel();
        GameObject player = Game.Instance.PlayerGameObject;
        for(int y = 0; y < m_width; y++)
        {
            for(int x = 0; x < m_width; x++)
            {
                Destroy(m_tiles[y,x].gameObject);
                GameObject occupant = m_occupants[y,x];
                if(occupant != null && occupant != player)
                    occupant.GetComponent<Character>().RemoveMeFromTheGame();
            }
        }
        // Turn state is reset before the next floor is built.
        TurnManager.Instance.ClearEnemies();
        TurnManager.Instance.StartNewFloor();
        BuildFloor();
    }

    private bool InBounds(Vector2 tile)
    {
        // The bounds test uses floats, so (39.5, 0) passes on a 40-wide grid and the int casts in
        // callers truncate it to 39.
        return tile.x >= 0 && tile.y >= 0 && tile.x < m_width && tile.y < m_width;
    }

    public bool IsTileLit(Vector2 tile)
    {
        PlayerController player = Game.Instance.PlayerControllerObject;
        // Straight-line distance in tiles: with radius 6, an offset of (4, 4), about 5.66, is lit,
        // while (5, 4), about 6.40, is not.
        return player != null && (tile - player.GraphPosition).magnitude <= m_lightRadius;
    }

    public bool IsOpen(Vector2 tile)
    {
        // A tile closed by MakeIntoWall counts as not open here even though its floor art remains.
        return InBounds(tile) && Graph[(int)tile.y, (int)tile.x] && m_occupants[(int)tile.y, (int)tile.x] == null;
    }

    public GameObject GetOccupant(Vector2 tile)
    {
        return InBounds(tile) ? m_occupants[(int)tile.y, (int)tile.x] : null;
    }

    public void SetOccupant(Vector2 tile, GameObject occupant)
    {
        if(InBounds(tile))
            m_occupants[(int)tile.y, (int)tile.x] = occupant;
    }

    public EnvironmentArt GetTile(Vector2 tile)
    {
        return InBounds(tile) ? m_tiles[(int)tile.y, (int)tile.x] : null;
    }

    public Vector2 GetRandomOpenSpace()
    {
        return m_populator.GetRandomFloorSpace();
    }

    public List<Vector2> CreatePath(Vector2 from, Vector2 to, bool ignoreCharacters, Character.Faction faction)
    {
        return m_pathConstructor.CreatePath(from, to, ignoreCharacters, faction);
    }

    public Vector3 TileToWorldSpace(Vector2 tile)
    {
        return new Vector3(tile.x * m_tileSize, tile.y * m_tileSize, 0);
    }

    public Vector2 WorldToTile(Vector3 world)
    {
        // Rounds to the nearest tile: with size 64, world x 95 (1.48) gives 1 and 97 (1.52) gives
        // 2.
        return new Vector2(Mathf.RoundToInt(world.x / m_tileSize), Mathf.RoundToInt(world.y / m_tileSize));
    }

    public void ReplaceTile(Vector2 tile, GameObject prefab)
    {
        // Swaps only the art object; Graph is left as it is, so walkability does not change.
        EnvironmentArt old = GetTile(tile);
        if(old != null)
            Destroy(old.gameObject);
        PlaceTile(tile, prefab);
    }

    //The tile art stays (an altar is drawn over it); only the graph closes
    public void MakeIntoWall(Vector2 tile)
    {
        if(InBounds(tile))
            Graph[(int)tile.y, (int)tile.x] = false;
    }

    public void AddGhost()
    {
        m_populator.AddEnemyToFloor(m_ghostPrefab, false);
    }
}
