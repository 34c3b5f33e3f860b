/*
 * Generate carves random rectangular rooms into a width-by-width grid of open flags, joins each
 * room's centre to the previous room's centre with an L-shaped corridor, and resets every tile's
 * path weight to DEFAULT_WEIGHT. LevelGraph stores the result in the static LevelGraph.Graph,
 * which InBounds and CreatePath read, so paths work only after that assignment. SetWeight changes
 * the cost of entering a tile. CreatePath runs Dijkstra over open tiles and can treat tiles held
 * by the given faction as blocked.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Builds floor layouts and finds weighted paths over LevelGraph.Graph.
/// </summary>
public class LevelGenerator
{
    public const int DEFAULT_WEIGHT = 5;
    /// <summary>
    /// Indexed [y,x] like LevelGraph.Graph and rebuilt by each Generate call, so weights set on one
    /// floor are lost on the next.
    /// </summary>
    private int[,] m_weights;

    public bool[,] Generate(int width)
    {
        bool[,] graph = new bool[width, width];
        m_weights = new int[width, width];
        for(int y = 0; y < width; y++)
            for(int x = 0; x < width; x++)
                m_weights[y,x] = DEFAULT_WEIGHT;
        // Unity's integer Random.Range excludes its upper bound, which gives 6 to 9 rooms here and
        // sides of 4 to 9 below.
        int numRooms = Random.Range(6, 10);
        int lastX = 0, lastY = 0;
        for(int i = 0; i < numRooms; i++)
        {
            //Rooms of at least 4x4 keep plenty of spots with all 8 neighbours open
            int w = Random.Range(4, 10), h = Random.Range(4, 10);
            // left runs from 1 to width - w - 1, so a room ends no further than width - 2 and the
            // outer ring stays wall. For example, with width 40 and w 9, left is at most 30 and
            // the right edge is 38.
            int left = Random.Range(1, width - w), bottom = Random.Range(1, width - h);
            Carve(graph, left, bottom, left + w - 1, bottom + h - 1);
            // The centre uses integer division: a 5-wide room at left 10 gives cx 12.
            int cx = left + w / 2, cy = bottom + h / 2;
            //An L shaped corridor to the previous room keeps every room reachable
            if(i > 0)
            {
                // The corridor runs along the previous centre's row to the new centre's column,
                // then along that column to the new centre. Both corridors link centres that lie
                // inside rooms, so the border is never opened.
                Carve(graph, lastX, lastY, cx, lastY);
                Carve(graph, cx, lastY, cx, cy);
            }
            lastX = cx;
            lastY = cy;
        }
        return graph;
    }

    /// <summary>
    /// Opens every cell of the inclusive rectangle between the two corners, whichever way round the
    /// corners are given.
    /// </summary>
    private void Carve(bool[,] graph, int x0, int y0, int x1, int y1)
    {
        for(int y = Mathf.Min(y0, y1); y <= Mathf.Max(y0, y1); y++)
            for(int x = Mathf.Min(x0, x1); x <= Mathf.Max(x0, x1); x++)
                graph[y,x] = true;
    }

    /// <summary>
    /// Checks against the graph currently stored in LevelGraph.Graph, not the one being generated,
    /// and gives false while no graph exists.
    /// </summary>
    private bool InBounds(int x, int y)
    {
        bool[,] g = LevelGraph.Graph;
        return g != null && x >= 0 && y >= 0 && y < g.GetLength(0) && x < g.GetLength(1);
    }

    public void SetWeight(Vector2 tile, int weight)
    {
        // The cast truncates, so tile (3.7, 2.2) sets the weight of (3, 2); off-grid tiles are
        // ignored.
        int x = (int)tile.x, y = (int)tile.y;
        if(InBounds(x, y))
            m_weights[y,x] = weight;
    }

    /// <summary>
    /// Only an occupant whose Character belongs to the same faction blocks; objects without a
    /// Character and characters of other factions do not.
    /// </summary>
    private bool IsBlocked(int x, int y, Character.Faction faction)
    {
        GameObject occupant = LevelGraph.Instance.GetOccupant(new Vector2(x, y));
        if(occupant == null)
            return false;
        Character character = occupant.GetComponent<Character>();
        return character != null && character.m_myFaction == faction;
    }

    /// <summary>
    /// Dijkstra over the 8 neighbours; entering a tile costs its weight. Returns from..to inclusive, or null.
    /// </summary>
    public List<Vector2> CreatePath(Vector2 from, Vector2 to, bool ignoreCharacters, Character.Faction faction)
    {
        // Off-grid ends give null. A wall target is never entered, so it also ends in null unless
        // it equals from.
        int fx = (int)from.x, fy = (int)from.y, tx = (int)to.x, ty = (int)to.y;
        if(!InBounds(fx, fy) || !InBounds(tx, ty))
            return null;
        bool[,] g = LevelGraph.Graph;
        int rows = g.GetLength(0), cols = g.GetLength(1);
        // cost holds the cheapest known total from the start, previous holds the flat index (y *
        // cols + x) of the tile each tile was reached from, and done marks tiles whose cost is
        // final.
        int[,] cost = new int[rows, cols];
        int[,] previous = new int[rows, cols];
        bool[,] done = new bool[rows, cols];
        for(int y = 0; y < rows; y++)
            for(int x = 0; x < cols; x++)
                cost[y,x] = int.MaxValue;
        cost[fy,fx] = 0;
        List<int> open = new List<int>();
        open.Add(fy * cols + fx);
        while(open.Count > 0)
        {
            // Finds the cheapest queued tile with a linear scan, so each pick costs time in
            // proportion to the size of the open list.
            int best = 0;
            for(int i = 1; i < open.Count; i++)
                if(cost[open[i] / cols, open[i] % cols] < cost[open[best] / cols, open[best] % cols])
                    best = i;
            int cur = open[best];
            open.RemoveAt(best);
            int cx = cur % cols, cy = cur / cols;
            // A tile is queued again each time its cost improves; only its first pop, at the
            // lowest cost, is expanded, and later copies are skipped.
            if(done[cy,cx])
                continue;
            done[cy,cx] = true;
            // The target is tested when it is popped, not when it is queued, so its cost is
            // already final; with from equal to to, the path is just that one tile.
            if(cx == tx && cy == ty)
            {
                List<Vector2> path = new List<Vector2>();
                // Follows previous links back to the start, inserting at the front so the list
                // runs from..to. For example, from (1,1) to (3,1) gives [(1,1), (2,1), (3,1)].
                for(int node = cur; ; node = previous[node / cols, node % cols])
                {
                    path.Insert(0, new Vector2(node % cols, node / cols));
                    if(node == fy * cols + fx)
                        return path;
                }
            }
            for(int dx = -1; dx <= 1; dx++)
            {
                for(int dy = -1; dy <= 1; dy++)
                {
                    int nx = cx + dx, ny = cy + dy;
                    if((dx == 0 && dy == 0) || !InBounds(nx, ny) || !g[ny,nx] || done[ny,nx])
                        continue;
                    //no cutting corners: both orthogonal neighbours must be open floor
                    if(dx != 0 && dy != 0 && (!g[cy,nx] || !g[ny,cx]))
                        continue;
                    // The target tile is exempt, so a path may end on a tile held by the same
                    // faction; ignoreCharacters turns the check off entirely.
                    if(!ignoreCharacters && !(nx == tx && ny == ty) && IsBlocked(nx, ny, faction))
                        continue;
                    // Straight and diagonal steps cost the same: three diagonal moves over default
                    // tiles cost 3 * 5 = 15.
                    int newCost = cost[cy,cx] + m_weights[ny,nx];
                    if(newCost < cost[ny,nx])
                    {
                        cost[ny,nx] = newCost;
                        previous[ny,nx] = cur;
                        open.Add(ny * cols + nx);
                    }
                }
            }
        }
        // Reached once every reachable tile is final and the target was not among them.
        return null;
    }
}
