/// <summary>
/// Groups of collectables counted by Groups quests.
/// </summary>
public enum Groups
{
    None
}
