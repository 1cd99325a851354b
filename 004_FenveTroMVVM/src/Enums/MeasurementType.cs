namespace FenveTro.MVVM.Enums;

public enum MeasurementType
{
    A1C = 1,
    SystolicBP = 2,
    DiastolicBP = 3,
    BeforeFirstMealBS = 4, // Before First Meal
    AfterLastMealBS = 5,
    HeadInjury = 6,
    LeftShoulderInjury = 7,
    RightShoulderInjury = 8,
    LeftElbowInjury = 9,
    RightElbowInjury = 10,
    LeftWristInjury = 11,
    RightWristInjury = 12,
    ChestInjury = 13,
    StomachInjury = 14,
    LeftHipInjury = 15,
    RightHipInjury = 16,
    LeftKneeInjury = 17,
    RightKneeInjury = 18,
    LeftAnkleInjury = 19,
    RightAnkleInjury = 20,
    NeckInjury = 21,
    LeftBicep = 22,
    RightBicep = 23,
    Chest = 24,
    Waist = 25,
    Hips = 26,
    LeftThigh = 27,
    RightThigh = 28,
    LeftCalf = 29,
    RightCalf = 30,
    Weight = 31,
    UpperBackInjury = 32,
    LowerBackInjury = 33
}
