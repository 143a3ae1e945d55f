/*
 * Maps each food type to fixed health and satiety restore amounts and a special flag. The values
 * come from switches, giving zero or false for any type not listed.
 */
using UnityEngine;

public static class FoodTypeExtensions
{
    public static float HealtRestore(this FoodType corpse)
    {
        switch (corpse)
        {
            case FoodType.SmallCorpse:
                return 15f;
            case FoodType.MediumCorpse:
                return 30f;
            case FoodType.LargeCorpse:
                return 45f;
            case FoodType.SmallPlant:
                return 10f;
            case FoodType.LargePlant:
                return 20f;
            // Spetial restores as much health as a medium corpse.
            case FoodType.Spetial:
                return 30f;
            // Any FoodType value not matched above yields 0 rather than an error.
            default:
                return 0f;
        }
    }

    /// <summary>
    /// Each listed type restores more satiety than health: a medium corpse gives 40 here against 30
    /// health.
    /// </summary>
    public static float SatietyRestore(this FoodType corpse)
    {
        switch (corpse)
        {
            case FoodType.SmallCorpse:
                return 20f;
            case FoodType.MediumCorpse:
                return 40f;
            case FoodType.LargeCorpse:
                return 60f;
            case FoodType.SmallPlant:
                return 15f;
            case FoodType.LargePlant:
                return 30f;
            case FoodType.Spetial:
                return 40f;
            default:
                return 0f;
        }
    }

    public static bool IsSpetial(this FoodType corpse)
    {
        switch (corpse)
        {
            case FoodType.Spetial:
                return true;
            default:
                return false;
        }
    }

    public static bool PercenrRestore(this FoodType corpse)
    {
        return false;
    }
}
