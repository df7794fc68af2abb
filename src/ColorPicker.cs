using UnityEngine;

public static class ColorPicker
{
	// Same order as the racer's textures: red, yellow, green, blue, purple.
	static Color[] colors =
	{
		new Color(0.9f, 0.2f, 0.2f),
		new Color(1f, 0.85f, 0.1f),
		new Color(0.2f, 0.8f, 0.3f),
		new Color(0.2f, 0.5f, 1f),
		new Color(0.6f, 0.3f, 0.9f)
	};

	public static Color GetColor(int index)
	{
		return colors[index];
	}

	// Any of the other four colours, whatever pickColor says.
	public static int OtherColor(int colorToTrigger, bool pickColor)
	{
		int color = Random.Range(0, colors.Length - 1);
		return color >= colorToTrigger ? color + 1 : color;
	}
}
