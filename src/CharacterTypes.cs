/// <summary>
/// The playable characters; None stands for any character in a quest.
/// </summary>
public enum CharacterTypes
{
    Lil, Fat, Mazo, None
}
