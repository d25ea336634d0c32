using UnityEngine;

/// <summary>
/// Class containing all the information about a player.
/// </summary>
public class ProfileData
{
    /// <summary>Profile name</summary>
    [Tooltip("Profile name.")]
    public string name;

    /// <summary>Profile favourite character</summary>
    [Tooltip("Profile favourite character.")]
    public CharacterType type;

    /// <summary>Profile data is not going to be stored</summary>
    [Tooltip("Profile data is not going to be stored")]
    public bool temporary;

    /// <summary>Value used to flag the profile has been already selected</summary>
    [Tooltip("Value used to flag the profile has been already selected")]
    internal bool selected;

    /// <summary>Player statistics</summary>
    [Tooltip("Player statistics")]
    public Stats stats = new Stats();

    /// <summary>
    /// Creates an empty <see cref="ProfileData"/> instance.
    /// </summary>
    public ProfileData()
    {
    }

    /// <summary>
    /// Creates a new <see cref="ProfileData"/> instance with the 
    /// specified name, favourite character and whether is a temporary profile or not.
    /// </summary>
    /// <param name="name">Player name.</param>
    /// <param name="type">Player favourite character type.</param>
    /// <param name="temporary">Defines if the data is going to be stored or not.</param>
    public ProfileData(string name, CharacterType type, bool temporary = false)
    {
        // temporary defaults to false, so the profile is stored unless the caller asks otherwise.
        this.name = name;
        this.type = type;
        this.temporary = temporary;

        // The name is also copied into stats. Later changes to either one are not carried over, so
        // the two can differ.
        this.stats.playerName = name;
    }
}
