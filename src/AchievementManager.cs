using UnityEngine;

public class AchievementManager {
    private static AchievementManager instance;

    public static AchievementManager Instance {
        get { return instance ?? (instance = new AchievementManager()); }
    }

    /// <summary>
    /// Reports the achievement, by its name, as fully reached.
    /// </summary>
    public void ReportAchievement(AchievementEnum achievement) {
        Social.ReportProgress(achievement.ToString(), 100, success => {
            if(!success)
                Debug.LogError("Achievement " + achievement + " could not be reported");
        });
    }
}
