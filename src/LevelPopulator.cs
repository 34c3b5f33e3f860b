/*
 * Fills a dungeon floor on the grid in LevelGraph.Graph with stairs, altars, items and enemies.
 * Init must run first: it collects every open cell into two lists, builds item-type lookups, and
 * re-slots the enemy stats by difficulty. PopulateLevel then places content in a fixed order
 * (stairs, altars, a reserved spot, items, enemies). It removes each cell it uses from the
 * remaining-open list, so later picks skip those cells. Altars and anything passed to
 * AddToKillOnLevelAdvance are destroyed by ClearLevel.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class LevelPopulator
{
	/// <summary>
	/// Per enemy type. m_difficultyWeight is the eligibility cutoff, the selection weight and the
	/// points spent when types are chosen in GetEnemiesForFloor. m_placementWeight weights
	/// individual spawns among the chosen types, and m_placementCost is subtracted from the floor's
	/// enemy quota for each spawn.
	/// </summary>
	[System.Serializable]
	public class EnemyPlacementStats
	{
		public GameObject m_prefab;
		//the bigger this is the more the more dangerous the enemy is at any floor
		//try to place sum of enemy difficulties as class placement requirements
		public int m_difficultyWeight;
		//these weights should be incrementally incresed for ranged and magic users
		//try to place sum of enemy placements up to the lass placement requirements
		public int m_placementWeight;
		public int m_placementCost;

	}
	/// <summary>
	/// One entry per floor, read at index floor-1. m_difficultyWeight is the budget for choosing
	/// enemy types, and m_totalEnemyCost is the quota that spawn costs must use up.
	/// </summary>
	[System.Serializable]
	public class FloorEnemyStats
	{
		public int m_difficultyWeight;
		public int m_totalEnemyCost;
	}
	/// <summary>
	/// Init moves each entry to the slot equal to (int)m_difficulty. A difficulty with no entry
	/// leaves a null slot, and a later duplicate overwrites an earlier one.
	/// </summary>
	[System.Serializable]
	public class DifficultyForEnemyStats
	{
		public Game.Difficulty m_difficulty;
		public FloorEnemyStats[] m_floorDifficultyStats;
	}

	/// <summary>
	/// RarityCheck maps each value to the chance that a picked item is kept.
	/// </summary>
	public enum ERarity
	{
		Common,
		Uncommon,
		SlightlyRare,
		Rare,
		ExtremelyRare
	}

	public enum EItemType
	{
		Potion,
		Wand, //instant things
		Scroll,
		WeaponOrShield
	}

	[System.Serializable]
	public class ItemStats
	{
		public GameObject m_prefab;
		public EItemType m_itemType;
	}

	/// <summary>
	/// Both floor bounds are inclusive, as checked in GetRandomItemToCreate.
	/// </summary>
	[System.Serializable]
	public class ItemPlacementStats : ItemStats
	{
		public ERarity m_rarity = ERarity.Common;
		public int m_firstFloorAppearingOn = 1;
		public int m_lastFloorAppearingOn = 15;
	}

	[System.Serializable]
	public class AltarDetails
	{
		public GameObject m_altarPrefab;
		public int m_firstFloorAppearingOn;
		public int m_lastFloorAppearing;
	}

	/// <summary>
	/// Read at index (int)Game.Instance.m_difficulty with no re-slotting, so the array order must
	/// follow the enum order. The per-floor min and max arrays are read at floor-1, and both ends
	/// are inclusive.
	/// </summary>
	[System.Serializable]
	public class AltarDifficultyWrapper
	{
		public Game.Difficulty m_myDifficulty;
		public AltarDetails[] m_altarDetails;
		public int[] m_maxAltarsPerFloor;
		public int[] m_minAltarsPerFloor;
	}

	/// <summary>
	/// Also read directly by the difficulty's int value. The chance is compared against
	/// Random.value, which lies in 0..1.
	/// </summary>
	[System.Serializable]
	public class EliteSystemDetails
	{
		public Game.Difficulty m_myDifficulty;
		public float m_firstValidEliteFloor;
		public float m_eliteSpawnChancePerFloor; //random.value
	}

	/// <summary>
	/// Used by m_itemsPerFloor, read at floor-1, with both ends inclusive.
	/// </summary>
	[System.Serializable]
	public class MinAndMax
	{
		public int m_min;
		public int m_max;
	}

	public GameObject m_stairsDownPrefab = null;

	/// <summary>
	/// Cells are stored as (x,y). The remaining list shrinks as content is placed, while the
	/// all-spaces list stays as Init built it.
	/// </summary>
	List<Vector2> m_remainingOpenSpaces;
	List<Vector2> m_allOpenSpaces;

	//The percentage of enemies guarding items/stairs
	public float m_percentEnemyGuards = 0.1f;
	public EnemyPlacementStats[] m_enemyPlacementStats;
	public DifficultyForEnemyStats[] m_floorDifficultyStats;

	public ItemPlacementStats[] m_itemPlacementStats;
	Dictionary<EItemType, List<GameObject>> m_itemTypeToArrayOfPrefabs;

	public ItemStats[] m_eliteItemStats;
	public Dictionary<EItemType, List<GameObject>> m_eliteItemTypeToArrayOfPrefabs;

	public AltarDifficultyWrapper[] m_altarDetails;

	/// <summary>
	/// A new list is assigned on each PopulateLevel call, so objects still in the old list drop out
	/// of tracking unless ClearLevel ran first. Until PopulateLevel runs it is null.
	/// </summary>
	List<GameObject> m_toKillOnLevelAdvance;

	//Each floor must have at least this many types of enemies
	public int m_minEnemyTypesPerFloor = 2;

	public EliteSystemDetails[] m_eliteSystemDetails;

	public MinAndMax[] m_itemsPerFloor;

	/// <summary>
	/// The graph is indexed [y,x], and both loops run to width, so the graph must be at least width
	/// by width.
	/// </summary>
	public void Init(int width = 40)
	{
		m_remainingOpenSpaces = new List<Vector2>();
		m_allOpenSpaces = new List<Vector2>();
		for(int x = 0; x < width; x++)
		{
			for(int y = 0; y < width; y++)
			{
				if(LevelGraph.Graph[y,x])
				{
					m_remainingOpenSpaces.Add(new Vector2(x,y));
					m_allOpenSpaces.Add(new Vector2(x,y));
				}
			}
		}
		CreateItemDictionary(ref m_itemTypeToArrayOfPrefabs, m_itemPlacementStats);
		CreateItemDictionary(ref m_eliteItemTypeToArrayOfPrefabs, m_eliteItemStats);

		// Example: an entry whose m_difficulty has int value 2 lands in slot 2, wherever it sat in
		// the inspector array.
		int enumCount = System.Enum.GetValues(typeof(Game.Difficulty)).Length;
		DifficultyForEnemyStats[] statsByDifficulty = new DifficultyForEnemyStats[enumCount];
		foreach(DifficultyForEnemyStats stats in m_floorDifficultyStats)
		{
			statsByDifficulty[(int)stats.m_difficulty] = stats;
		}
		m_floorDifficultyStats = statsByDifficulty;
	}

	/// <summary>
	/// The field is passed by ref so the new dictionary reaches it. All four item types always get
	/// a key, even when their list is empty.
	/// </summary>
	void CreateItemDictionary(ref Dictionary<EItemType, List<GameObject>> dictionary, ItemStats[] itemStats)
	{
		List<GameObject> potions = new List<GameObject>();
		List<GameObject> wands = new List<GameObject>();
		List<GameObject> scrolls = new List<GameObject>();
		List<GameObject> weaponsOrShields = new List<GameObject>();

		foreach(ItemStats stats in itemStats)
		{
			switch(stats.m_itemType)
			{
			case EItemType.Potion:
				potions.Add(stats.m_prefab);
				break;
			case EItemType.Wand:
				wands.Add(stats.m_prefab);
				break;
			case EItemType.Scroll:
				scrolls.Add(stats.m_prefab);
				break;
			case EItemType.WeaponOrShield:
				weaponsOrShields.Add (stats.m_prefab);
				break;
			}
		}
		dictionary = new Dictionary<EItemType, List<GameObject>>();
		dictionary[EItemType.Potion] = potions;
		dictionary[EItemType.Wand] = wands;
		dictionary[EItemType.Scroll] = scrolls;
		dictionary[EItemType.WeaponOrShield] = weaponsOrShields;
	}

	Vector2 GetRandomRemainingOpenSpace()
	{
		return m_remainingOpenSpaces[Random.Range(0,m_remainingOpenSpaces.Count)];
	}

	public Vector2 GetRandomFloorSpace()
	{
		return m_allOpenSpaces[Random.Range(0,m_allOpenSpaces.Count)];
	}

	/// <summary>
	/// Uses rejection sampling by recursion: pick uniformly, then re-pick if the item is outside
	/// its floor range or fails its rarity roll. Each retry adds a stack frame. Across in-range
	/// items, the chance of each is proportional to its rarity pass rate.
	/// </summary>
	public GameObject GetRandomItemToCreate(int curFloor)
	{
		int pick = Random.Range(0, m_itemPlacementStats.Length);
		ItemPlacementStats stats = m_itemPlacementStats[pick];
		if(stats.m_firstFloorAppearingOn > curFloor || stats.m_lastFloorAppearingOn < curFloor)
		{
			return GetRandomItemToCreate(curFloor);
		}
		if(!RarityCheck(stats.m_rarity))
		{
			return GetRandomItemToCreate(curFloor);
		}

		return stats.m_prefab;
	}

	/// <summary>
	/// The int Random.Range(1,100) returns 1..99. So Common always passes, Uncommon passes 75 of
	/// 99, SlightlyRare 50, Rare 25 and ExtremelyRare 10.
	/// </summary>
	public bool RarityCheck(ERarity toCheck)
	{
		//pick a number 1-100, if the number picked <= the return from here, return that true
		int whereDoesDropEnd = 100;
		switch(toCheck)
		{
		case ERarity.Common:
			whereDoesDropEnd = 100;
			break;
		case ERarity.Uncommon:
			whereDoesDropEnd = 75;
			break;
		case ERarity.SlightlyRare:
			whereDoesDropEnd = 50;
			break;
		case ERarity.Rare:
			whereDoesDropEnd = 25;
			break;
		case ERarity.ExtremelyRare:
			whereDoesDropEnd = 10;
			break;
		}
		return Random.Range(1,100) <= whereDoesDropEnd;
	}

	/// <summary>
	/// Checks the eight neighbours. For spot (5,7) it reads x 4..6 and y 6..8, skipping the centre.
	/// </summary>
	bool IsSpotSurroundedByOpenSpaces(Vector2 spot)
	{
		for(int x = -1; x <= 1; x++)
		{
			for(int y = -1; y <= 1; y++)
			{
				if(x == 0 && y == 0)
					continue;
				if(LevelGraph.Graph[(int)spot.y + y,(int)spot.x + x] == false)
					return false;
			}
		}
		return true;
	}

	/// <summary>
	/// whichFloor is 1-based. Returns a cell that is removed from the open list but left empty
	/// here, for the caller to use.
	/// </summary>
	public Vector2 PopulateLevel(int whichFloor)
	{
		Vector2 stairPos;
		//get a floor space that is for sure adjacent to an open area
		do
		{
			stairPos = GetRandomRemainingOpenSpace();
		}
		while(IsSpotSurroundedByOpenSpaces(stairPos) == false);
		LevelGraph.Instance.m_stairsDownPosition = stairPos;

		LevelGraph.Instance.ReplaceTile(stairPos, m_stairsDownPrefab);	

		m_remainingOpenSpaces.Remove(stairPos);

		//get any altars
		AltarDifficultyWrapper myWrapper = m_altarDetails[(int)Game.Instance.m_difficulty]; 
		// Int Random.Range excludes its max, so +1 makes the max inclusive: min 1 and max 3 yields
		// 1, 2 or 3.
		int numAltars = Random.Range(myWrapper.m_minAltarsPerFloor[whichFloor-1], myWrapper.m_maxAltarsPerFloor[whichFloor-1]+1);

		m_toKillOnLevelAdvance = new List<GameObject>();

		for(int i = 0; i < numAltars; ++i)
		{
			Vector2 altarPosition;
			//get a floor space that is for sure adjacent to an open area
			do
			{
				altarPosition = GetRandomRemainingOpenSpace();
			}
			while(IsSpotSurroundedByOpenSpaces(altarPosition) == false);
			//we are guaranteed an open space at this point
			LevelGraph.Instance.MakeIntoWall(altarPosition);
			
	
			List<GameObject> legalAltars = new List<GameObject>();
			foreach(AltarDetails details in myWrapper.m_altarDetails)
			{
				if(details.m_firstFloorAppearingOn <= whichFloor && details.m_lastFloorAppearing >= whichFloor)
				{
					legalAltars.Add(details.m_altarPrefab);
				}
			}
			int altarChoice = Random.Range(0, legalAltars.Count);
			GameObject newAltar = (GameObject)GameObject.Instantiate( legalAltars[altarChoice] );
			Altar newAltarScript = newAltar.GetComponent<Altar>();

			EnvironmentArt tileReplace = LevelGraph.Instance.GetTile(altarPosition);
			Vector3 altarPos = tileReplace.gameObject.transform.position;
			// The altar is placed one unit lower on z than the tile at its cell.
			altarPos.z = altarPos.z - 1;
			newAltar.transform.position = altarPos;

			// Altars are the only objects this method tracks for ClearLevel.
			m_toKillOnLevelAdvance.Add(newAltar);
			newAltarScript.GraphPosition = altarPosition;
			m_remainingOpenSpaces.Remove(altarPosition);
		}

		Vector2 itemPosition;
		//get a floor space that is for sure adjacent to an open area
		do
		{
			itemPosition = GetRandomRemainingOpenSpace();
		}
		while(IsSpotSurroundedByOpenSpaces(itemPosition) == false);
		// Reserved before items and enemies are placed, so nothing else can land on the returned
		// cell.
		m_remainingOpenSpaces.Remove(itemPosition);
		
		//get items on level
		int numItems = Random.Range(m_itemsPerFloor[whichFloor-1].m_min, m_itemsPerFloor[whichFloor-1].m_max+1);
		for(int i = 0; i < numItems; ++i)
		{
			
			// Items use any remaining cell, with no neighbour check, and are not tracked for
			// ClearLevel.
			GameObject itemToCreate = GetRandomItemToCreate(whichFloor);
			
			{	
				itemToCreate = (GameObject)GameObject.Instantiate( itemToCreate );
				
				Vector2 newItemPosition = GetRandomRemainingOpenSpace();
				Item script = itemToCreate.GetComponent<Item>();
				script.SetPosition(newItemPosition);
				
				m_remainingOpenSpaces.Remove(newItemPosition);
			}
		}

		//Get enemies for level
		List<GameObject> enemiesForFloor = GetEnemiesForFloor(whichFloor);

		EliteSystemDetails myDetails = m_eliteSystemDetails[(int)Game.Instance.m_difficulty];

		bool spawnElite = false;
		// m_firstValidEliteFloor is a float compared with the int floor. A chance of 0.3 spawns an
		// elite on roughly 30% of eligible floors.
		if(myDetails.m_firstValidEliteFloor <= whichFloor && Random.value < myDetails.m_eliteSpawnChancePerFloor)
		{
			spawnElite = true;
		}

		foreach(GameObject enemyToCreate in enemiesForFloor)
		{	
			// At most one elite per floor: only the first enemy in the list can be made elite.
			if(spawnElite)
			{
				AddEnemyToFloor(enemyToCreate, true);
				spawnElite = false;
			}
			else
			{
				AddEnemyToFloor(enemyToCreate, false);
			}
		}

		return itemPosition;
	}

	/// <summary>
	/// With m_percentEnemyGuards at 0.1, about one enemy in ten becomes a guard. The spawned enemy
	/// is not tracked for ClearLevel.
	/// </summary>
	public void AddEnemyToFloor(GameObject enemyToCreate, bool makeElite)
	{
		GameObject newEnemy = (GameObject)GameObject.Instantiate(enemyToCreate);
		EnemyController script = newEnemy.GetComponentInChildren<EnemyController>();
		if(Random.value <= m_percentEnemyGuards)
		{
			script.m_isGuard = true;
		}
		else
		{
			script.m_isGuard = false;
		}

		Vector2 startupPosition = GetRandomRemainingOpenSpace();
		//enemy startup position will look 2 spaces around its startup location
		script.SetStartupPosition(startupPosition);
		//enemies should only be able to move into their one space
		m_remainingOpenSpaces.Remove(startupPosition);

		if(makeElite)
		{
			script.MakeElite();
		}
	}


	/// <summary>
	/// Works in two phases. First it draws distinct enemy types weighted by difficulty until the
	/// floor's points are spent. Then it draws individual spawns from those types, weighted by
	/// placement weight, until the cost quota is used.
	/// </summary>
	List<GameObject> GetEnemiesForFloor(int whichFloor)
	{
		FloorEnemyStats myStats = m_floorDifficultyStats[(int)Game.Instance.m_difficulty].m_floorDifficultyStats[whichFloor-1];
		int difficultyPoints = myStats.m_difficultyWeight;

		List<EnemyPlacementStats> eligableStats = new List<EnemyPlacementStats>();
		int totalWeight = 0;
		//find all enemy types whose difficulty weight fits in the floor's difficulty points
		foreach(EnemyPlacementStats stats in m_enemyPlacementStats)
		{
			if(stats.m_difficultyWeight <= difficultyPoints)
			{
				totalWeight += stats.m_difficultyWeight;
				eligableStats.Add(stats);
			}
		}

		//pick those types from there
		List<EnemyPlacementStats> typesChosen = new List<EnemyPlacementStats>();
		while(difficultyPoints>0)
		{
			// Weighted pick example: weights 3, 5 and 2 give a total of 10. A picker of 6 skips
			// the first type (6-3=3), then 3<5 selects the second. Zero-weight types are never
			// selected.
			int picker = Random.Range(0, totalWeight);
			foreach(EnemyPlacementStats stats in eligableStats)
			{
				if(picker < stats.m_difficultyWeight)
				{
					typesChosen.Add(stats);
					difficultyPoints -= stats.m_difficultyWeight;
					break;
				}
				else
				{
					picker -= stats.m_difficultyWeight;
				}
			}

			//remove the one we just added, so infinite loops don't occur if we run out of guys to choose from
			eligableStats.Remove(typesChosen[typesChosen.Count-1]);
			totalWeight -= typesChosen[typesChosen.Count-1].m_difficultyWeight;

			if(eligableStats.Count == 0)
			{
				break;
			}
		}

		if(typesChosen.Count < m_minEnemyTypesPerFloor)
		{
			//try again
			return GetEnemiesForFloor(whichFloor);
		}

		//get weight for those types combined
		List<GameObject> enemyReturn = new List<GameObject>();
		int cost = myStats.m_totalEnemyCost;
		int combinedWeight = 0;
		foreach(EnemyPlacementStats stats in typesChosen)
		{
			combinedWeight += stats.m_placementWeight;
		}
		//see if they can make it into the total quota they must make
		while(cost > 0)
		{
			// Types can repeat here. With a quota of 10 and costs 3 and 4, spawning stops once the
			// costs taken sum to 10 or more.
			int picker = Random.Range(0, combinedWeight);
			foreach(EnemyPlacementStats stats in typesChosen)
			{
				if(picker < stats.m_placementWeight)
				{
					enemyReturn.Add(stats.m_prefab);
					cost -= stats.m_placementCost;
					break;
				}
				else
				{
					picker -= stats.m_placementWeight;
				}
			}
		}

		return enemyReturn;
	}


	/// <summary>
	/// Uniform pick among the normal prefabs of the type.
	/// </summary>
	public GameObject GetRandomAlchemyItemPrefab(EItemType itemType)
	{
		List<GameObject> potentialPrefabs = m_itemTypeToArrayOfPrefabs[itemType];
		int pick = Random.Range(0,potentialPrefabs.Count);
		return potentialPrefabs[pick];
	}

	public GameObject GetRandomEliteAlchemyItemPrefab(EItemType itemType)
	{
		List<GameObject> potentialPrefabs = m_eliteItemTypeToArrayOfPrefabs[itemType];
		int pick = Random.Range(0,potentialPrefabs.Count);
		return potentialPrefabs[pick];
	}

	/// <summary>
	/// Chooses a type first, then a uniform elite prefab of that type.
	/// </summary>
	public GameObject GetRandomEliteItemPrefab()
	{
		EItemType itemType =  GetRandomItemType();
		return GetRandomEliteAlchemyItemPrefab(itemType);
	}

	public EItemType GetRandomItemType()
	{
		// The int Range excludes its max, so only Potion, Wand or Scroll come back, never
		// WeaponOrShield.
		return (EItemType)Random.Range(0,(int)EItemType.WeaponOrShield);
	}

	public void AddToKillOnLevelAdvance(GameObject go)
	{
		m_toKillOnLevelAdvance.Add(go);
	}

	/// <summary>
	/// Destroys the altars and any object passed to AddToKillOnLevelAdvance. Clearing the list
	/// keeps it ready for further adds.
	/// </summary>
	public void ClearLevel()
	{
		foreach(GameObject go in m_toKillOnLevelAdvance)
		{
			GameObject.Destroy(go);
		}
		m_toKillOnLevelAdvance.Clear();
	}
}
