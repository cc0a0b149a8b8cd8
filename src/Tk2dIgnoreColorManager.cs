/*
 * A color manager whose hook replaces any input color with white.
 */
using UnityEngine;

public class Tk2dIgnoreColorManager : Tk2dColorManager
{
	public override Color
	ModifyColor(Color color)
	{
		return Color.white;
	}
}
