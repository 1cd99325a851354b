/*
 * Numbering starts at 1, so the default value 0 matches no member; SwapRecipeAdapter is 12.
 */
namespace FenveTro.MVVM.Enums;

public enum AdapterTypes
{
    ChangeProgramListAdapter = 1,
    CustomAdapter,
    CustomSpinnerAdapter,
    CustomTextView,
    DevicesAdapter,
    DialogListAdapter,
    DraggableListAdapter,
    IDraggableListAdapter,
    MeasurementsMenuAdapter,
    WorkoutStatsListAdapter,
    RecipeFavorite,
    SwapRecipeAdapter,
}
