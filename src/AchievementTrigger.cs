/*
 * Entering this trigger while level index 0 is current reports the WrongWay achievement.
 */
using UnityEngine;

public class AchievementTrigger: MonoBehaviour {
    public void OnTriggerEnter() {

        if(GameManager.Instance.CurrentLevel == 0) {
            AchievementManager.Instance.ReportAchievement(AchievementEnum.WrongWay);
        }
    }
}
