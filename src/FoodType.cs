/// <summary>
/// Kinds of food; FoodTypeExtensions gives what each restores.
/// </summary>
public enum FoodType
{
	SmallCorpse,
	MediumCorpse,
	LargeCorpse,
	SmallPlant,
	LargePlant,
	Spetial
}
