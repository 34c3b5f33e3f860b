// The host's part: the two scenes ("FrontEnd" and "Game") and the prefabs that Unity's scene files would hold,
// built in code with their inspector values. Art is blank: a Sprite component with no image.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds no instances: every builder works through static state, and all prefabs come from one
/// dictionary that is filled on the first Prefab call and then kept, so both scenes share the same
/// prefab objects.
/// </summary>
public static class Scenes
{
    // The UI camera looks at a corner of the world far from the level; the front end uses the main camera.
    public static readonly Vector3 UiCameraPosition = new Vector3( -10000, 0, -1000 );

    /// <summary>
    /// True only while Prefab runs MakePrefabs, so every Make call in that span asks Host.NewPrefab
    /// for the object instead of creating a plain GameObject.
    /// </summary>
    static bool s_prefab;
    /// <summary>
    /// Null until the first Prefab call; keyed by each prefab's object name, so two prefabs with
    /// the same name would leave only the later one.
    /// </summary>
    static Dictionary<string, GameObject> s_prefabs;

    public static void Register()
    {
        // Only registers the two builders under their scene names; nothing is built here.
        Host.AddScene( "FrontEnd", BuildFrontEnd );
        Host.AddScene( "Game", BuildGame );
    }

    static GameObject Make( string name, Vector3 position, GameObject parent = null )
    {
        // The kind of object made depends on s_prefab at the moment of the call, not on the
        // caller.
        GameObject go = s_prefab ? Host.NewPrefab( name ) : new GameObject( name );
        if( parent != null ) {
            go.transform.parent = parent.transform;
        }
        // The position is in world space even for a child, which is why the locked ability sprites
        // pass their button's own position to sit on top of it.
        go.transform.position = position;
        return go;
    }

    // A point given in screen pixels (origin bottom-left) under the front end's main camera or the UI camera.
    static Vector3 At( float x, float y, bool ui )
    {
        // Subtracting 640 and 360 puts pixel (640, 360) at the origin, and the UI case moves over
        // to the UI camera's x: At( 640, 360, false ) is (0, 0, 0) and At( 640, 40, true ) is
        // (-10000, -320, 0).
        return new Vector3( x - 640 + ( ui ? UiCameraPosition.x : 0 ), y - 360, 0 );
    }

    static T Button<T>( string name, float x, float y, GameObject parent, bool ui = true, bool animated = false ) where T : Button
    {
        // Every button gets the same 150 by 36 box collider centred on its point.
        GameObject go = Make( name, At( x, y, ui ), parent );
        go.AddComponent<BoxCollider>().size = new Vector3( 150, 36, 1 );
        // The sprite goes on before T, so by the time T is added the collider and sprite are
        // already on the object.
        if( animated ) {
            go.AddComponent<AnimatingSprite>();
        } else {
            go.AddComponent<Sprite>();
        }
        return go.AddComponent<T>();
    }

    static Camera MakeCamera( string name, Vector3 position, string tag )
    {
        GameObject go = Make( name, position );
        // Unity's Camera.main returns the camera tagged MainCamera, so only the level camera
        // carries that tag and the UI camera stays untagged.
        go.tag = tag;
        return go.AddComponent<Camera>();
    }

    static TutorialManager MakeTutorials( GameObject camera )
    {
        // TutorialManager lives on the camera object, which is also the object the front end's
        // ResetTutorials button sends its message to.
        TutorialManager tutorials = camera.AddComponent<TutorialManager>();
        // Make sets a world position, so the blocker sits at the world origin rather than at the
        // camera's (0, 0, -10).
        tutorials.m_tutorialMouseBlockBox = Make( "TutorialBlocker", Vector3.zero, camera ).AddComponent<BoxCollider>();
        tutorials.m_tutorialContent = new TutorialManager.TutorialContent[] {
            new TutorialManager.TutorialContent { m_title = "ENEMY SPECIAL ATTACKS",
                m_message = "Enemies have special attacks. A Rogue strikes twice as hard from a diagonal tile, a Minotaur charges and a Murderer swipes past you. Elites have one more trick." },
        };
        tutorials.m_preparedTutorialsStartPosition = new Vector2( 0.02f, 0.2f );
        tutorials.m_preparedTutorialsOffset = 20;
        tutorials.m_exitButtonWidth = 20;
        tutorials.m_exitButtonHeight = 20;
        tutorials.m_exitButtonHeightOffset = -20;
        return tutorials;
    }

    static void MakeManagers( bool inGame )
    {
        // Built in both scenes; only the game scene adds the messenger, screen manager and turn
        // manager.
        GameObject managers = Make( "Managers", Vector3.zero );
        managers.AddComponent<GUIManager>();
        managers.AddComponent<AudioSource>();
        AudioManager audio = managers.AddComponent<AudioManager>();
        List<AudioClip> clips = new List<AudioClip>();
        // AudioManager.Play matches clips by name against these strings, so any name passed to
        // Play that is missing here plays nothing.
        foreach( string clip in new string[] { "ClickDown", "ClickUp", "FailNoise", "DeathRattle", "WeaponBreak" } ) {
            // Each clip is an empty AudioClip that carries only its name.
            clips.Add( new AudioClip { name = clip } );
        }
        audio.m_clips = clips.ToArray();
        managers.AddComponent<InputManager>();
        if( inGame ) {
            managers.AddComponent<Messenger>();
            managers.AddComponent<InGameScreenManager>();
            TurnManager turns = managers.AddComponent<TurnManager>();
            turns.m_turnsTillDeathAppears = 30;
            turns.m_remainingTurnsBeforeWarning = 20;
            turns.m_remainingTurnsTillCountdown = 10;
        }
    }

    static void BuildFrontEnd()
    {
        GameObject camera = MakeCamera( "Main Camera", new Vector3( 0, 0, -10 ), "MainCamera" ).gameObject;
        MakeTutorials( camera );

        // Game needs a PlayerCreator, and MakePlayerCreator calls Prefab, so building the front
        // end is what first builds every prefab.
        Game game = Make( "Game", Vector3.zero ).AddComponent<Game>();
        game.m_playerCreator = MakePlayerCreator();
        MakeManagers( false );

        FrontEndScreenManager screens = Make( "Screens", Vector3.zero ).AddComponent<FrontEndScreenManager>();
        // One shared anchor for every description; At( 900, 600, false ) puts it at (260, 240, 0).
        GameObject description = Make( "Description", At( 900, 600, false ) );
        screens.m_classScreen = Make( "ClassScreen", Vector3.zero );
        // The enum values name the buttons.
        foreach( PlayerCreator.EClass whichClass in System.Enum.GetValues( typeof( PlayerCreator.EClass ) ) ) {
            // Each enum value steps the button down 60 pixels from y 500: value 0 sits at 500 and
            // value 2 at 380, which is At( 200, 380, false ) = (-440, 20, 0).
            ClassSelectButton button = Button<ClassSelectButton>( whichClass.ToString(), 200, 500 - (int)whichClass * 60, screens.m_classScreen, false );
            button.m_whichClass = whichClass;
            button.m_descriptionPosition = description;
            button.m_descriptionSize = new Vector2( 300, 200 );
            button.m_screenManager = screens;
        }
        screens.m_raceScreen = Make( "RaceScreen", Vector3.zero );
        foreach( PlayerCreator.ERace whichRace in System.Enum.GetValues( typeof( PlayerCreator.ERace ) ) ) {
            RaceSelectButton button = Button<RaceSelectButton>( whichRace.ToString(), 200, 500 - (int)whichRace * 60, screens.m_raceScreen, false );
            button.m_whichRace = whichRace;
            button.m_descriptionPosition = description;
            button.m_descriptionSize = new Vector2( 300, 200 );
            button.m_screenManager = screens;
        }
        screens.m_nameScreen = Make( "NameScreen", Vector3.zero );
        string[] difficulties = { "Easy", "Normal", "Hard" };
        for( int i = 0; i < difficulties.Length; ++i ) {
            // The value stored is the index cast to Game.Difficulty, not the label, so this array
            // must list the names in the enum's own order.
            Button<SetDifficultyButton>( difficulties[i], 200, 500 - i * 60, screens.m_nameScreen, false ).m_difficulty = (Game.Difficulty)i;
        }
        // Placed 120 pixels below the last difficulty button, with m_levelToLoad set to this
        // scene's own registered name.
        Button<LoadLevelButton>( "Back", 200, 260, screens.m_nameScreen, false ).m_levelToLoad = "FrontEnd";

        // Parented to no screen object, so deactivating a screen's hierarchy leaves it alone; its
        // message goes to the camera holding the TutorialManager.
        GenericMessageButton reset = Button<GenericMessageButton>( "ResetTutorials", 1100, 60, null, false );
        reset.m_messageTarget = camera;
        reset.m_messageToSend = "ResetTutorials";
    }

    static void BuildGame()
    {
        GameObject camera = MakeCamera( "Main Camera", new Vector3( 0, 0, -10 ), "MainCamera" ).gameObject;
        // GhostText hangs under the camera but, like every Make child, starts at the world origin.
        Make( "GhostText", Vector3.zero, camera ).AddComponent<GhostTextMessager>();
        MakeTutorials( camera );
        // Placed at UiCameraPosition, the point that At shifts every ui button toward.
        Camera uiCamera = MakeCamera( "UI Camera", UiCameraPosition, "Untagged" );
        MakeManagers( true );

        UIManager ui = Make( "UI", Vector3.zero ).AddComponent<UIManager>();
        ui.m_uiCamera = uiCamera;
        ui.m_characterSheet = Make( "CharacterSheet", Vector3.zero ).AddComponent<CharacterSheet>();
        ui.m_characterSheet.m_screen = Make( "CharacterScreen", Vector3.zero );
        // At( 640, 160, true ) is (-10000, -200, 0), in the UI camera's corner; as a child of
        // CharacterScreen it is switched along with that screen by SetActiveRecursively.
        Button<ExitCharacterScreenButton>( "CloseCharacter", 640, 160, ui.m_characterSheet.m_screen );

        ui.m_inventory = Make( "Inventory", Vector3.zero ).AddComponent<Inventory>();
        // The chained assignment stores the screen on the Inventory and also keeps it for the
        // buttons below.
        GameObject inventoryScreen = ui.m_inventory.m_screen = Make( "InventoryScreen", Vector3.zero );
        Button<ExitInventoryButton>( "CloseInventory", 640, 160, inventoryScreen );
        AlchemyPage alchemy = Make( "AlchemyPage", Vector3.zero, inventoryScreen ).AddComponent<AlchemyPage>();
        string[] favors = { "FavorPotion", "FavorWand", "FavorScroll", "FavorWeapon" };
        alchemy.m_favorCheckboxes = new AlchemyFavorCheckbox[favors.Length];
        for( int i = 0; i < favors.Length; ++i ) {
            // Boxes step down 50 pixels from y 500, and index i is cast to EItemType, so favors
            // must follow that enum's order; the last flag gives each box an AnimatingSprite.
            alchemy.m_favorCheckboxes[i] = Button<AlchemyFavorCheckbox>( favors[i], 1000, 500 - i * 50, alchemy.gameObject, true, true );
            alchemy.m_favorCheckboxes[i].m_itemType = (LevelPopulator.EItemType)i;
        }
        // Transmute is a method of AlchemyPage, so the message is aimed at the page's own object.
        GenericMessageButton transmute = Button<GenericMessageButton>( "Transmute", 1000, 280, alchemy.gameObject );
        transmute.m_messageTarget = alchemy.gameObject;
        transmute.m_messageToSend = "Transmute";

        // The HUD row sits on y 40 with buttons 160 pixels apart, from x 100 to the sheet checkbox
        // at 740.
        Button<CharacterButton>( "CharacterButton", 100, 40, null );
        Button<InventoryButton>( "InventoryButton", 260, 40, null, true, true );
        Button<MapButton>( "MapButton", 420, 40, null );
        Button<SleepButton>( "SleepButton", 580, 40, null );
        Button<ExitGameButton>( "ExitGame", 1180, 680, null );
        // These message names are the public CharacterSheet methods that open and close its
        // screen.
        GenericMessageCheckbox sheet = Button<GenericMessageCheckbox>( "SheetCheckbox", 740, 40, null, true, true );
        sheet.m_messageTarget = ui.m_characterSheet.gameObject;
        sheet.m_activatedMessageToSend = "OpenCharacterSheet";
        sheet.m_deactivatedMessageToSend = "CloseCharacterSheet";
        ClassAbilityButton classAbility = Button<ClassAbilityButton>( "ClassAbility", 1100, 40, null );
        classAbility.gameObject.AddComponent<MouseOverTooltip>();
        // The locked overlay is a child made at the button's world position, so it sits exactly on
        // the button.
        classAbility.m_notUseableSprite = Make( "ClassAbilityLocked", classAbility.transform.position, classAbility.gameObject );
        RaceAbilityButton raceAbility = Button<RaceAbilityButton>( "RaceAbility", 1100, 100, null );
        raceAbility.gameObject.AddComponent<MouseOverTooltip>();
        raceAbility.m_notUseableSprite = Make( "RaceAbilityLocked", raceAbility.transform.position, raceAbility.gameObject );

        // Last, since its Awake makes the player, whose equipment goes into the inventory.
        LevelGraph level = Make( "Level", Vector3.zero ).AddComponent<LevelGraph>();
        // s_prefabs is static, so if the front end has already built the prefabs, these lookups
        // reuse them instead of building them again.
        level.m_floorTilePrefab = Prefab( "Floor" );
        level.m_wallTilePrefab = Prefab( "Wall" );
        level.m_ghostPrefab = Prefab( "Ghost" );
        level.m_populator = MakePopulator();
    }

    public static GameObject Prefab( string name )
    {
        // Only the first call builds; every later call is a plain lookup, and an unknown name
        // throws KeyNotFoundException from the dictionary.
        if( s_prefabs == null ) {
            s_prefab = true;
            s_prefabs = new Dictionary<string, GameObject>();
            MakePrefabs();
            // Cleared so that Make calls after the build produce ordinary scene objects.
            s_prefab = false;
        }
        return s_prefabs[name];
    }

    static GameObject Add( GameObject prefab )
    {
        // Indexer assignment, so a repeated name replaces the earlier entry without error.
        s_prefabs[prefab.name] = prefab;
        return prefab;
    }

    static T Character<T>( string name, int hp, int strength ) where T : Character
    {
        // Only the root is passed to Add; the Sprite child below also goes through Make but gets
        // no dictionary entry of its own.
        GameObject go = Add( Make( name, Vector3.zero ) );
        T character = go.AddComponent<T>();
        character.m_maxHP = hp;
        character.m_strength = strength;
        character.m_classSprite = Make( "Sprite", Vector3.zero, go ).AddComponent<Sprite>();
        return character;
    }

    static T Enemy<T>( string name, int hp, int strength, int xp, string eliteAbility ) where T : EnemyController
    {
        T enemy = Character<T>( name, hp, strength );
        enemy.m_xpWorth = xp;
        enemy.m_eliteAbilityDescription = eliteAbility;
        enemy.m_healthBar = Make( "HealthBar", Vector3.zero, enemy.gameObject ).AddComponent<PercentBar>();
        // The tooltip and its collider sit on the sprite, which Hide turns off out of the light.
        GameObject sprite = enemy.m_classSprite.gameObject;
        sprite.AddComponent<BoxCollider>().size = new Vector3( 64, 64, 1 );
        // Only the name is spliced in here; each &-prefixed word stays in the string as written.
        sprite.AddComponent<MouseOverTooltip>().m_toolTipText =
            name + " &elite\nHP &hp  Damage &damage\nHits you &toHit, crits &toCrit\nYou hit it &toBeHit, crit &toBeCrit\n&eAbility";
        return enemy;
    }

    static void Item<T>( string name ) where T : Item
    {
        // Items get no stats here; only their component type differs, Weapon for the four weapons
        // and Item for the rest.
        Add( Make( name, Vector3.zero ) ).AddComponent<T>();
    }

    static void MakePrefabs()
    {
        // Everything below runs with s_prefab set, so each root and child is made through
        // Host.NewPrefab.
        Add( Make( "Floor", Vector3.zero ) ).AddComponent<EnvironmentArt>();
        Add( Make( "Wall", Vector3.zero ) ).AddComponent<EnvironmentArt>();
        Add( Make( "Stairs", Vector3.zero ) ).AddComponent<EnvironmentArt>();
        Add( Make( "Altar of Light", Vector3.zero ) ).AddComponent<Altar>();
        Add( Make( "Altar of Shadow", Vector3.zero ) ).AddComponent<Altar>();
        foreach( string weapon in new string[] { "Sword", "Staff", "Dagger", "Axe" } ) {
            Item<Weapon>( weapon );
        }
        foreach( string item in new string[] { "Shield", "Potion", "Wand", "Scroll", "Elixir", "Wand of Lightning", "Tome" } ) {
            Item<Item>( item );
        }
        Add( Make( "FleeEffect", Vector3.zero ) ).AddComponent<FleeEffect>();
        Add( Make( "HealBolt", Vector3.zero ) ).AddComponent<DamageProjectile>();
        Add( Make( "Fireball", Vector3.zero ) ).AddComponent<DamageProjectile>();

        Character<PlayerController>( "Player", 1, 1 );
        Enemy<Imp>( "Imp", 4, 2, 5, "Strikes twice as hard with no other Imp beside you." );
        Enemy<Skeleton>( "Skeleton", 8, 3, 10, "Heals itself with every hit." );
        Enemy<Rogue>( "Rogue", 6, 3, 12, "Dodges one blow in ten." );
        Enemy<Ogre>( "Ogre", 14, 5, 20, "Its blows can break your weapon." );
        Enemy<Minotaur>( "Minotaur", 16, 5, 25, "Its blows can knock you back." );
        Enemy<Murderer>( "Murderer", 12, 4, 25, "Swaps places with you after a hit." );
        FlamingSkull skull = Enemy<FlamingSkull>( "FlamingSkull", 5, 2, 15, "Its heal bolt restores all health." );
        // Read straight from s_prefabs because HealBolt, Fireball and FleeEffect were added above;
        // moving the skull before them would throw.
        skull.m_healBoltPrefab = s_prefabs["HealBolt"];
        skull.m_fireballPrefab = s_prefabs["Fireball"];
        skull.m_damageDealt = 3;
        skull.m_healthHealed = 4;
        skull.m_fleeEffectPrefab = s_prefabs["FleeEffect"].GetComponent<StatusEffect>();
        // Ghost gets a dictionary entry like the others but is not in the placement list;
        // LevelGraph reaches it through m_ghostPrefab.
        Ghost ghost = Enemy<Ghost>( "Ghost", 99, 8, 0, "None needed." );
        ghost.m_wasSummoned = true;
        ghost.m_aggroRadius = 100;
    }

    /// <summary>
    /// Each equipment name is looked up with Prefab, so a misspelled name throws; with no names, as
    /// for the second race, the array is empty.
    /// </summary>
    static PlayerCreator.CreationData Data( string ability, int hp, int strength, int intelligence, int cooldown, params string[] equipment )
    {
        PlayerCreator.CreationData data = new PlayerCreator.CreationData();
        data.m_abilityDescription = ability;
        data.m_hp = hp;
        data.m_strength = strength;
        data.m_intelligence = intelligence;
        // Every class and race gets the same FleeEffect prefab as its ability effect; only the
        // description, stats and cooldown differ.
        data.m_abilityEffect = Prefab( "FleeEffect" );
        data.m_abilityCooldown = cooldown;
        data.m_equipment = new GameObject[equipment.Length];
        for( int i = 0; i < equipment.Length; ++i ) {
            data.m_equipment[i] = Prefab( equipment[i] );
        }
        return data;
    }

    static PlayerCreator MakePlayerCreator()
    {
        PlayerCreator creator = new PlayerCreator();
        creator.m_playerPrefab = Prefab( "Player" );
        creator.m_classData = new PlayerCreator.CreationData[] {
            Data( "War Cry: every enemy flees until the end of its turn. 10 turns to recover.", 12, 4, 1, 10, "Sword", "Shield" ),
            Data( "Fear: every enemy flees until the end of its turn. 6 turns to recover.", 6, 1, 5, 6, "Staff", "Wand" ),
            Data( "Smoke Bomb: every enemy flees until the end of its turn. 8 turns to recover.", 8, 3, 3, 8, "Dagger", "Scroll" ),
        };
        creator.m_raceData = new PlayerCreator.CreationData[] {
            Data( "Rally: every enemy flees until the end of its turn. 12 turns to recover.", 8, 2, 2, 12, "Potion" ),
            Data( "Vanish: every enemy flees until the end of its turn. 9 turns to recover.", 6, 1, 4, 9 ),
            Data( "Stand Firm: every enemy flees until the end of its turn. 15 turns to recover.", 10, 3, 0, 15, "Axe" ),
        };
        return creator;
    }

    static LevelPopulator.EnemyPlacementStats Placement( string enemy, int difficulty, int weight, int cost )
    {
        return new LevelPopulator.EnemyPlacementStats { m_prefab = Prefab( enemy ), m_difficultyWeight = difficulty,
            m_placementWeight = weight, m_placementCost = cost };
    }

    static LevelPopulator.ItemPlacementStats ItemPlacement( string item, LevelPopulator.EItemType type,
        LevelPopulator.ERarity rarity, int firstFloor )
    {
        // Every item stays available through the last floor, Floors; only the first floor varies.
        return new LevelPopulator.ItemPlacementStats { m_prefab = Prefab( item ), m_itemType = type, m_rarity = rarity,
            m_firstFloorAppearingOn = firstFloor, m_lastFloorAppearingOn = Floors };
    }

    /// <summary>
    /// Sets the length of every per-floor array and the last floor for items and altars, so
    /// changing it resizes them all together.
    /// </summary>
    const int Floors = 10;

    static LevelPopulator MakePopulator()
    {
        LevelPopulator populator = new LevelPopulator();
        populator.m_stairsDownPrefab = Prefab( "Stairs" );
        // Placement weights fall and costs rise for the stronger enemies in this list: 5 and 1 for
        // the Imp, down to 1 and 3 for the Murderer.
        populator.m_enemyPlacementStats = new LevelPopulator.EnemyPlacementStats[] {
            Placement( "Imp", 1, 5, 1 ), Placement( "Skeleton", 1, 4, 1 ), Placement( "Rogue", 2, 3, 2 ),
            Placement( "FlamingSkull", 3, 2, 2 ), Placement( "Ogre", 3, 2, 3 ), Placement( "Minotaur", 4, 1, 3 ),
            Placement( "Murderer", 4, 1, 3 ),
        };

        // Three arrays get one entry per Game.Difficulty value, each stored at index d with d cast
        // back to the enum, so index and difficulty match.
        int difficulties = System.Enum.GetValues( typeof( Game.Difficulty ) ).Length;
        populator.m_floorDifficultyStats = new LevelPopulator.DifficultyForEnemyStats[difficulties];
        populator.m_altarDetails = new LevelPopulator.AltarDifficultyWrapper[difficulties];
        populator.m_eliteSystemDetails = new LevelPopulator.EliteSystemDetails[difficulties];
        for( int d = 0; d < difficulties; ++d ) {
            LevelPopulator.FloorEnemyStats[] floors = new LevelPopulator.FloorEnemyStats[Floors];
            // minAltars is never written, so every floor keeps the default minimum of zero.
            int[] minAltars = new int[Floors], maxAltars = new int[Floors];
            for( int f = 0; f < Floors; ++f ) {
                // Both grow by one per floor, while difficulty adds one to the weight and two to
                // the cost: d = 1 and f = 4 give weight 8 and cost 10.
                floors[f] = new LevelPopulator.FloorEnemyStats { m_difficultyWeight = 3 + f + d, m_totalEnemyCost = 4 + f + 2 * d };
                // Integer division: floors 0 to 3 allow one altar, floors 4 to 7 two, and floors 8
                // and 9 three.
                maxAltars[f] = 1 + f / 4;
            }
            populator.m_floorDifficultyStats[d] = new LevelPopulator.DifficultyForEnemyStats {
                m_difficulty = (Game.Difficulty)d, m_floorDifficultyStats = floors };
            populator.m_altarDetails[d] = new LevelPopulator.AltarDifficultyWrapper {
                m_myDifficulty = (Game.Difficulty)d, m_minAltarsPerFloor = minAltars, m_maxAltarsPerFloor = maxAltars,
                m_altarDetails = new LevelPopulator.AltarDetails[] {
                    new LevelPopulator.AltarDetails { m_altarPrefab = Prefab( "Altar of Light" ), m_firstFloorAppearingOn = 1, m_lastFloorAppearing = Floors },
                    new LevelPopulator.AltarDetails { m_altarPrefab = Prefab( "Altar of Shadow" ), m_firstFloorAppearingOn = 3, m_lastFloorAppearing = Floors },
                } };
            // d = 0, 1 and 2 give first elite floors 2, 1.5 and 1, and chances 0.3, 0.5 and 0.7.
            populator.m_eliteSystemDetails[d] = new LevelPopulator.EliteSystemDetails {
                m_myDifficulty = (Game.Difficulty)d, m_firstValidEliteFloor = 2 - d * 0.5f, m_eliteSpawnChancePerFloor = 0.3f + d * 0.2f };
        }

        populator.m_itemPlacementStats = new LevelPopulator.ItemPlacementStats[] {
            ItemPlacement( "Sword", LevelPopulator.EItemType.WeaponOrShield, LevelPopulator.ERarity.Common, 1 ),
            ItemPlacement( "Axe", LevelPopulator.EItemType.WeaponOrShield, LevelPopulator.ERarity.Uncommon, 2 ),
            ItemPlacement( "Shield", LevelPopulator.EItemType.WeaponOrShield, LevelPopulator.ERarity.SlightlyRare, 1 ),
            ItemPlacement( "Potion", LevelPopulator.EItemType.Potion, LevelPopulator.ERarity.Common, 1 ),
            ItemPlacement( "Wand", LevelPopulator.EItemType.Wand, LevelPopulator.ERarity.Rare, 1 ),
            ItemPlacement( "Scroll", LevelPopulator.EItemType.Scroll, LevelPopulator.ERarity.Uncommon, 1 ),
        };
        // One elite item each for potion, wand and scroll; none for WeaponOrShield.
        populator.m_eliteItemStats = new LevelPopulator.ItemStats[] {
            new LevelPopulator.ItemStats { m_prefab = Prefab( "Elixir" ), m_itemType = LevelPopulator.EItemType.Potion },
            new LevelPopulator.ItemStats { m_prefab = Prefab( "Wand of Lightning" ), m_itemType = LevelPopulator.EItemType.Wand },
            new LevelPopulator.ItemStats { m_prefab = Prefab( "Tome" ), m_itemType = LevelPopulator.EItemType.Scroll },
        };
        populator.m_itemsPerFloor = new LevelPopulator.MinAndMax[Floors];
        for( int f = 0; f < Floors; ++f ) {
            // The minimum stays 2 while the maximum rises by one every three floors: 4 on floors 0
            // to 2, 5 on 3 to 5, 6 on 6 to 8, and 7 on floor 9.
            populator.m_itemsPerFloor[f] = new LevelPopulator.MinAndMax { m_min = 2, m_max = 4 + f / 3 };
        }
        return populator;
    }
}
