///<summary>
///An Achievement object which contains the id, name, description, and achievement result
///</summary>
public class Achievement
{
    /// <summary>
    /// SocialBridge.GetAchievement matches on this field and returns the first hit, so each
    /// AchievementType should appear once in a list.
    /// </summary>
    public AchievementType achievementId; //Steamworks achievement id
    public string name; //Achievement name
    public string description; //Achievement description
    public bool achieved; //Whether or not the user has achieved the achievement

    /// <summary>
    /// Initialize all variables to their initial value
    /// </summary>
    /// <param name="achievementID">The type of achievement</param>
    /// <param name="name">The name of the achievement</param>
    /// <param name="desc">The description of the achievement</param>
    public Achievement(AchievementType achievementID, string name, string desc)
    {
        this.achievementId = achievementID;
        this.name = name;
        this.description = desc;
        // Every achievement starts locked. Only SocialBridge.UnlockAchievement sets it to true,
        // and nothing here sets it back.
        this.achieved = false;
    }
}
