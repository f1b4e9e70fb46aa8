/// <summary>
/// The tutorial steps; LogRule compares GameState.tutorialState against one of these values.
/// </summary>
public enum TutorialState {
    Tap,
    Upgrade,
    TapMore,
    Recruit,
    RecruitMore,
    Infect,
    Mutate,
    Boost,
    LevelBonus,
    DailyBonus,
    DailyQuest,
    Achievements,
    Completed,
    MutateSpecial
}
