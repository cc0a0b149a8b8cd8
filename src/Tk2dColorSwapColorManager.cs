/*
 * Turns any color into white with alpha equal to the mean of its RGB channels: (0.3, 0.6, 0.9)
 * gives alpha 0.6.
 */
using UnityEngine;

public class Tk2dColorSwapColorManager : Tk2dColorManager
{
	public override Color
	ModifyColor(Color color)
	{
		return new Color(1f, 1f, 1f, (color.r + color.g + color.b) / 3f);
	}
}
