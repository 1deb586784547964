/// <summary>
/// AiActionManager indexes its provider table by value, so the values run 0 to 4 without gaps.
/// </summary>
public enum AiActionType
{
    Attack = 0,
    DeclareWar = 1,
    FarmersToSoldiers = 2,
    AttackFort = 3,
    BuildUpgradeFort = 4
}
