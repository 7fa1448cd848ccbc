/// <summary>
/// Bonus forms and collectables; Any matches every bonus in a quest.
/// </summary>
public enum BonusTypes
{
    None, Any, Cage, Bubble, Armor, Fireball, Card, Chest
}
