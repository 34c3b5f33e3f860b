/*
 * CreatePlayer instantiates the player prefab, copies the chosen class and race from Game onto it,
 * sets its stats, registers it on Game and hands every listed equipment prefab to the UI
 * inventory, which hides each item and equips the first weapon it receives.
 */
using UnityEngine;

// Inspector data on Game: class and race stats are added together when the player is made.
[System.Serializable]
public class PlayerCreator {
    public enum EClass { Warrior, Wizard, Thief }
    public enum ERace { Human, Elf, Dwarf }

    [System.Serializable]
    public class CreationData {
        public string m_abilityDescription;
        public int m_hp;
        public int m_strength;
        public int m_intelligence;
        public GameObject[] m_equipment;
        public GameObject m_abilityEffect;
        public int m_abilityCooldown;
    }

    /// <summary>
    /// Order must match EClass: entry 0 is Warrior, 1 Wizard and 2 Thief; an array too short for
    /// the chosen class throws an index error.
    /// </summary>
    public CreationData[] m_classData;  // indexed by (int)EClass
    /// <summary>
    /// Order must match ERace: entry 0 is Human, 1 Elf and 2 Dwarf.
    /// </summary>
    public CreationData[] m_raceData;   // indexed by (int)ERace
    public GameObject m_playerPrefab;

    public CreationData GetClassData( EClass whichClass ) {
        return m_classData[(int)whichClass];
    }

    public CreationData GetRaceData( ERace whichRace ) {
        return m_raceData[(int)whichRace];
    }

    public PlayerController CreatePlayer() {
        Game game = Game.Instance;
        PlayerController player = ( (GameObject)Object.Instantiate( m_playerPrefab ) ).GetComponent<PlayerController>();
        player.m_myClass = game.m_class;
        player.m_myRace = game.m_race;
        CreationData classData = GetClassData( game.m_class ), raceData = GetRaceData( game.m_race );
        // Each stat is a plain sum: class hp 20 with race hp 5 gives 25.
        player.SetStats( classData.m_hp + raceData.m_hp, classData.m_strength + raceData.m_strength,
                         classData.m_intelligence + raceData.m_intelligence );
        game.PlayerControllerObject = player;

        // Class equipment first, so a class weapon is the one equipped.
        foreach( CreationData data in new CreationData[] { classData, raceData } ) {
            // Each prefab is instantiated and passed to the inventory. With a class sword and a
            // race axe, the sword is equipped and the axe is only held. An entry with no equipment
            // needs an empty array rather than null.
            foreach( GameObject prefab in data.m_equipment ) {
                UIManager.Instance.Inventory.AddItem( ( (GameObject)Object.Instantiate( prefab ) ).GetComponent<Item>() );
            }
        }
        return player;
    }
}
