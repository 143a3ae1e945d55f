using UnityEngine;

/// <summary>
/// Blank placeholders for the art the scenes and prefabs refer to: sound clips and materials.
/// </summary>
public static class Art
{
	public static AudioClip GameMusic, WinSound, LoseSound;
	public static AudioClip Attack, Hit, Dodge, Death, Step1, Step2;
	public static Material Tile, Highlight, SkinA, SkinB;

	public static void Create()
	{
		GameMusic = Clip("GameMusic", 30f);
		WinSound = Clip("WinSound", 2f);
		LoseSound = Clip("LoseSound", 2f);
		Attack = Clip("Attack", 0.5f);
		Hit = Clip("Hit", 0.5f);
		Dodge = Clip("Dodge", 0.5f);
		Death = Clip("Death", 1f);
		Step1 = Clip("Step1", 0.3f);
		Step2 = Clip("Step2", 0.3f);

		Tile = Material("Tile");
		Highlight = Material("Highlight");
		SkinA = Material("SkinA");
		SkinB = Material("SkinB");
	}

	/// <summary> A silent clip of that length </summary>
	private static AudioClip Clip(string name, float seconds)
	{
		const int frequency = 8000;
		return AudioClip.Create(name, (int)(seconds * frequency), 1, frequency, false);
	}

	private static Material Material(string name)
	{
		return new Material { name = name };
	}
}
