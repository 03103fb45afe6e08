/// <summary>
/// Each value's name, as text, is the id sent to Social.ReportProgress.
/// </summary>
public enum AchievementEnum {
    WrongWay,
    TheBlueBird,
    WeLikeYouToo
}
