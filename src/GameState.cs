/// <summary>
/// Phases of play: GameManager starts in MainMenu, LoadLevel sets Playing and LevelCompleted sets
/// WinScreen.
/// </summary>
public enum GameState {
    MainMenu,
    Playing,
    Paused,
    WinScreen,
    Shop
}
