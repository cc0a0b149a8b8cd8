using UnityEngine;

/// <summary>
/// This enum defines all available flags and also its values.
/// For specification on the synchronization you can recognize a pattern of which bits are set.
/// For example for Yggdrasil all bits from 300-350 are reserved and all are set in the 320s. The 350 flag is synchronized after the Boss is dead.
/// Nature uses 200-213 (200s), Winter uses 0-21 (no tens), Storm uses 300-350 (300s), Fire uses 400-451 (400s) and Loot 30-51 (30s). 
/// </summary>
public enum JotunFlag
{
    /// <summary> This flag is active once you finished the tutorial</summary>
    INTRO_DONE = 100,
    /// <summary> This value is needed for the Brain because a list that is passed around cannot be empty.
    /// If you want to use it please be warned that this value is synchronized and can be easily triggered via the debug gui.</summary>
    DUMMY_FLAG = 101,
    /// <summary> This value is active after the message in f_start_ending is displayed to the player.</summary>
    BETA_END_MESSAGE_DONE = 102,
    /// <summary> This value becomes active once the scene of the fake window (f_intro_006) arrives at the node with the script OnAfterWindowBreak on it.
    /// Used to display the Introduction Video once, if the player enters the cutscene again (even across game sessions).</summary>
    INTRO_VIDEO_DONE = 103,
    /// <summary> This flag is activated once the menu handler script gets to its initialize method and and the player previously started the game and proceeded past the intro window cutscene</summary>
    ODIN_SEEN = 104,
    /// <summary>
    /// 105 has no member. A new flag needs a value no other member uses, since C# accepts duplicate
    /// values and the two names then become the same flag.
    /// </summary>
    ODIN_FIGHT_STARTED = 106,
    /// <summary>This flag should be set after the basic gameplay is done. 
    /// The exact point varies per environment, but the flag should be set on an area transition.</summary>
    COMPLETED_GAME = 107,

    #region Intro
    /// <summary>
    /// Intro tutorial flags take 120 to 123, in the range of the game-wide flags above.
    /// </summary>
    APPLE_TUTORIAL_DONE = 120,
    MIMIR_TUTORIAL_DONE = 121,

    //The Door to the 5 realms
    GAME_FLOW_TUTORIAL_DONE = 122,
    RUNE_TUTORIAL_DONE = 123,
    #endregion

    /// <summary>Use this to temporarily enable or disable specific pieces of code for the Microsoft build. You can find all usages be searching for FEATURE_TRANSFER_STONE</summary>
    MICROSOFT_BUILD = 130,

    //VALHALLA
    /// <summary>Use this to enable the special bonus button in the main menu</summary>
    VALHALLA_MODE_ACTIVATED = 140,
    /// <summary>
    /// Valhalla menu flags sit at 140 to 142; the TEMP checkpoint and boss flags after them use
    /// 150, 151 and 160.
    /// </summary>
    VALHALLA_MODE_UNLOCKED = 141,
    TEMP_VALHALLA_MODE_BOSS_DOWN = 142,
    TEMP_MIMIR_WELL_CHECKPOINT = 150,
    TEMP_MIMIR_WELL_CHECKPOINT2 = 151,
    TEMP_BOSS_FIGHT = 160,

    #region Winter
    /// <summary>
    /// Winter starts at 0, so WINTER_RUNE_LAKE equals default(JotunFlag) and an unassigned
    /// JotunFlag field reads as this flag. From here on members are listed out of numeric order.
    /// </summary>
    WINTER_RUNE_LAKE = 0,
    WINTER_APPLE_LAKE = 1,
    WINTER_VISTA_RIVERS_LAKE = 2,
    WINTER_VISTA_TOP_LAKE = 3,
    WINTER_GODSHRINE_LAKE = 4,
    WINTER_MIMIR_WELL_LAKE = 5,

    /// <summary>
    /// Rivers flags use 10 to 14, boss flags 20 and 21.
    /// </summary>
    WINTER_RUNE_RIVERS = 10,
    WINTER_DWARF_RIVERS = 11,
    WINTER_GODSHRINE_RIVERS = 12,
    WINTER_APPLE_RIVERS = 13,
    WINTER_MIMIR_WELL_RIVERS = 14,

    WINTER_RUNE_BOSS = 20,
    WINTER_BOSS_DOOR_OPEN = 21,
    #endregion

    #region Loot
    /// <summary>
    /// Loot city flags fill 30 to 39, Nidhogg 40 to 43, boss 50 and 51.
    /// </summary>
    LOOT_RUNE_CITY = 30,
    LOOT_APPLE_CITY = 31,
    LOOT_GODSHRINE_CITY = 32,
    LOOT_MJOLLNIR_CITY = 33,
    LOOT_MIMIR_WELL_CITY = 34,
    LOOT_PILLAR1_CITY = 35,
    LOOT_PILLAR2_CITY = 36,
    LOOT_PILLAR3_CITY = 37,
    LOOT_PILLAR4_CITY = 38,
    LOOT_APPLE_BRIDGE_UNLOCKED = 39, 

    LOOT_RUNE_NIDHOGG = 40,
    LOOT_APPLE_NIDHOGG = 41,
    LOOT_GODSHRINE_NIDHOGG = 42,
    LOOT_MIMIR_WELL_NIDHOGG = 43,

    LOOT_RUNE_BOSS = 50,
    LOOT_BOSS_DOOR_OPEN = 51,
    #endregion

    #region Nature
    /// <summary>
    /// Nature lists its boss rune first at 200, then the Draugr flags 201 to 213.
    /// </summary>
    NATURE_RUNE_BOSS = 200,
    NATURE_DRAUGR_RUNE = 201,
    NATURE_DRAUGR_APPLE = 202,
    NATURE_DRAUGR_GODSHRINE = 203,
    NATURE_DRAUGR_RUNESTONE = 204,
    NATURE_DRAUGR_VISTA = 205,
    NATURE_DRAUGR_DISIR1 = 206,
    NATURE_DRAUGR_DISIR2 = 207,
    NATURE_DRAUGR_DISIR3 = 208,
    NATURE_DRAUGR_BARROW_OPEN = 209,
    NATURE_DRAUGR_MIMIR_WELL = 210,
    NATURE_DRAUGR_DISIR_VO = 211,
    NATURE_DRAUGR_BARROW_VO = 212,
    NATURE_DRAUGR_LOADED = 213,

    /// <summary>
    /// The Nature boss door is 220, outside the 200 to 213 run.
    /// </summary>
    NATURE_BOSS_DOOR_OPEN = 220,
    #endregion

    #region Storm
    /// <summary>
    /// The Storm boss rune is 300; Solmani flags follow at 301 to 310.
    /// </summary>
    STORM_RUNE_BOSS = 300,
    STORM_SOLMANI_RUNE = 301,
    STORM_SOLMANI_GODSHRINE = 302,
    STORM_SOLMANI_APPLE = 303,
    STORM_SOLMANI_MIMIR_WELL = 304,
    STORM_SOLMANI_DVALIN_TEMP = 305,
    STORM_SOLMANI_DAIN_TEMP = 306,
    STORM_SOLMANI_DURATHOR_TEMP = 307,
    STORM_SOLMANI_DUNEYR_TEMP = 308,
    STORM_SOLMANI_VEDRFOLNIR_TEMP = 309,
    STORM_SOLMANI_RATATOSK_TEMP = 310,

    STORM_YGGDRASIL_RUNE = 320,
    STORM_YGGDRASIL_GODSHRINE = 321,
    STORM_YGGDRASIL_APPLE = 322,
    STORM_YGGDRASIL_MIMIR_WELL = 323,
    STORM_YGGDRASIL_RATATOSK_BOTTOM = 324,
    STORM_YGGDRASIL_RATATOSK_TOP = 325,


    /// <summary>
    /// Bridge n has value 329 + n, so BRIDGE1 is 330 and BRIDGE12 is 341.
    /// </summary>
    STORM_YGGDRASIL_BRIDGE1 = 330,
    STORM_YGGDRASIL_BRIDGE2 = 331,
    STORM_YGGDRASIL_BRIDGE3 = 332,
    STORM_YGGDRASIL_BRIDGE4 = 333,
    STORM_YGGDRASIL_BRIDGE5 = 334,
    STORM_YGGDRASIL_BRIDGE6 = 335,
    STORM_YGGDRASIL_BRIDGE7 = 336,
    STORM_YGGDRASIL_BRIDGE8 = 337,
    STORM_YGGDRASIL_BRIDGE9 = 338,
    STORM_YGGDRASIL_BRIDGE10 = 339,
    STORM_YGGDRASIL_BRIDGE11 = 340,
    STORM_YGGDRASIL_BRIDGE12 = 341,

    STORM_BOSS_DOOR_OPEN = 350,
    #endregion

    #region Fire
    FIRE_RUNE_BOSS = 400,
    FIRE_MARSH_RUNE = 401,
    FIRE_MARSH_GODSHRINE = 402,
    FIRE_MARSH_APPLE = 403,
    FIRE_MARSH_MIMIR_WELL = 404,
    FIRE_MARSH_LORE1 = 405,
    FIRE_MARSH_LORE2 = 406,
    FIRE_MARSH_LORE3 = 407,
    FIRE_MARSH_LORE4 = 408,
    FIRE_MARSH_LORE5 = 409,

    /// <summary>
    /// Tree bridges 1 to 5 are 409 + n (410 to 414); 6 to 15 are 410 + n, so TREEBRIDGE6 is 416 and
    /// 415 has no member.
    /// </summary>
    FIRE_MARSH_TREEBRIDGE1 = 410,
    FIRE_MARSH_TREEBRIDGE2 = 411,
    FIRE_MARSH_TREEBRIDGE3 = 412,
    FIRE_MARSH_TREEBRIDGE4 = 413,
    FIRE_MARSH_TREEBRIDGE5 = 414,
    FIRE_MARSH_TREEBRIDGE6 = 416,
    FIRE_MARSH_TREEBRIDGE7 = 417,
    FIRE_MARSH_TREEBRIDGE8 = 418,
    FIRE_MARSH_TREEBRIDGE9 = 419,
    FIRE_MARSH_TREEBRIDGE10 = 420,
    FIRE_MARSH_TREEBRIDGE11 = 421,
    FIRE_MARSH_TREEBRIDGE12 = 422,
    FIRE_MARSH_TREEBRIDGE13 = 423,
    FIRE_MARSH_TREEBRIDGE14 = 424,
    FIRE_MARSH_TREEBRIDGE15 = 425,

    /// <summary>
    /// Sons flags use 430 to 435; the Fire boss door is 450.
    /// </summary>
    FIRE_SONS_RUNE = 430,
    FIRE_SONS_GODSHRINE = 431,
    FIRE_SONS_APPLE = 432,
    FIRE_SONS_MIMIR_WELL = 433,
    FIRE_SONS_BRIDGE_VISTA = 434,
    FIRE_SONS_MIMIR_WELL2 = 435,

    FIRE_BOSS_DOOR_OPEN = 450,

    #endregion

    #region Heim
    /// <summary>
    /// Heim holds a single flag at 500.
    /// </summary>
    FINAL_BOSS_DONE = 500,
    #endregion


    //Valhalla
    VALHALLA_NATURE_JOTUN = 600,
    /// <summary>
    /// 600 plus a ValhallaBoss value gives the flag here: FIRE is 4 and VALHALLA_FIRE_JOTUN is 604;
    /// ODIN is 5 and VALHALLA_ODIN is 605.
    /// </summary>
    VALHALLA_LOOT_JOTUN   = 601,
    VALHALLA_WINTER_JOTUN = 602,
    VALHALLA_STORM_JOTUN  = 603,
    VALHALLA_FIRE_JOTUN   = 604,
    VALHALLA_ODIN         = 605,
    /// <summary>
    /// 606 falls where ValhallaBoss.NONE (6) would map.
    /// </summary>
    VALHALLA_ODIN_SEEN    = 606,

    #region Black World Builds
    ///<summary>All other activities "below" this flag will be deactivated. This flag is used for the Showfloor demo.</summary>
    SHOWFLOOR_BUILD = 900,
    /// <summary>N - The level select on the showfloor will teleport you to nature. Remove this flag to deactivate this level. You should also remove the Showfloor Build flag to let the game know that we are on a showfloor game build and configure the remaining flags appropriately.</summary>
    DEMO_NATURE = 901,
    /// <summary>C - The level select on the showfloor will teleport you to the cave. Remove this flag to deactivate this level. You should also remove the Showfloor Build flag to let the game know that we are on a showfloor game build and configure the remaining flags appropriately.</summary>
    DEMO_CAVE = 902,
    /// <summary>W - The level select on the showfloor will teleport you to winter. Remove this flag to deactivate this level. You should also remove the Showfloor Build flag to let the game know that we are on a showfloor game build and configure the remaining flags appropriately.</summary>
    DEMO_WINTER = 903,
    /// <summary>S - The level select on the showfloor will teleport you to storm. Remove this flag to deactivate this level. You should also remove the Showfloor Build flag to let the game know that we are on a showfloor game build and configure the remaining flags appropriately.</summary>
    DEMO_STORM = 904,
    /// <summary>F - The level select on the showfloor will teleport you to fire. Remove this flag to deactivate this level. You should also remove the Showfloor Build flag to let the game know that we are on a showfloor game build and configure the remaining flags appropriately.</summary>
    DEMO_FIRE = 905,
    /// <summary>A - DEPRECATED (NOT ENABLED). The level select on the showfloor will teleport you to the area between all bosses. Remove this flag to deactivate this level. You should also remove the Showfloor Build flag to let the game know that we are on a showfloor game build and configure the remaining flags appropriately.</summary>
    DEMO_ALL_BOSSES = 906,
    #endregion


    /// <summary>Set this to allow access to the level select button on the pause screen.</summary>
    ENABLE_SHOWFLOOR_TOGGLE = 1000,
    /// <summary>If this flag is active we will keep god powers that were previously active and activate them again.</summary>
    PRESERVE_GODPOWERS_ON_NEW_GAME = 1001,

    #region Temporary achievements
    /// <summary>This is a temporary flag to trigger the appropriate achievement.</summary>
    TEMP_ACHIEVEMENT_KILLED_VINE = 2000,

    /// <summary>This is a temporary flag to trigger the appropriate achievement.</summary>
    TEMP_ACHIEVEMENT_KILLED_SPEAR = 2001,

    /// <summary>This is a temporary flag to trigger the appropriate achievement.</summary>
    TEMP_ACHIEVEMENT_STORM_KO = 2002,

    #endregion
};
