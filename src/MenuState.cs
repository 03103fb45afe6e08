/// <summary>
/// Menu screens; GameManager starts at Logo, and Program prints the current one in every state
/// line.
/// </summary>
public enum MenuState {
    Logo,
    Options,
    Credits,
    LevelSelect,
    Shop
}
