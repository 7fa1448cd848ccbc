/// <summary>
/// The event a quest counts.
/// </summary>
public enum QuestTypes
{
    Distance, Damadge, Groups, Money, Bonuses, Death, Boss, LastDiedRecordBeat
}
