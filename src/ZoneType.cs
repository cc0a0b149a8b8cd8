/*
 * Zone kinds numbered mostly in tens; HIGHGRASS takes 61, right after GRASS at 60.
 */
using UnityEngine;

public enum ZoneType
{
	//error value
	DEFAULT		= 0,

	SNOW		= 10,
	ICE			= 20,
	LAVA		= 30,
	CLOUD		= 40,
	LEAF		= 50,
	GRASS 		= 60,
	HIGHGRASS 	= 61,
    MUD         = 70,
    WOOD        = 80,
    METAL       = 90
};
