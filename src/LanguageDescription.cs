/// <summary>
/// Languages of the dialogs; None means the player has not chosen one yet.
/// </summary>
public enum LanguageDescription
{
    None, English, Russian
}
