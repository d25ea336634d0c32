/*
 * Scene singleton that caches the game's setup components, all taken from its own GameObject, and
 * offers lookups that forward to them. The first Database to run Awake becomes the instance. If
 * the instance getter is read before any Awake has run, it finds a Database in the scene and
 * initializes it right there.
 */
using UnityEngine;

public class Database : MonoBehaviour
{
	private static Database _instance;

	internal CharactersSetup      characters;
    internal InputsSetup          inputs;
    internal TeamsSetup           teams;
    internal ItemsSetup           items;
    internal HeadsSetup           heads;
    internal LevelsSetup          levels;
    internal SpawnModelsSetup     spawnModels;
    internal TrialsSetup		  trialsSetup;
    internal MatchTypesSetup      matchTypes;
    internal StatsSetup           statsSetup;
    internal TitlesSetup          titlesSetup;
    internal UnlockablesSetup	  unlockablesSetup;

    void Awake()
	{
		// Only the first instance caches its components here; a later Database skips this and
		// keeps its fields unset.
		if(_instance == null)
		{
			_instance = this;
			InitializeInstance();
		}
	}

	private void InitializeInstance()
	{
        characters      = GetComponent<CharactersSetup>();
        inputs          = GetComponent<InputsSetup>();
        items           = GetComponent<ItemsSetup>();
        teams           = GetComponent<TeamsSetup>();
        heads           = GetComponent<HeadsSetup>();
        levels          = GetComponent<LevelsSetup>();
        spawnModels     = GetComponent<SpawnModelsSetup>();
        trialsSetup     = GetComponent<TrialsSetup>();
        matchTypes      = GetComponent<MatchTypesSetup>();
        statsSetup      = GetComponent<StatsSetup>();
        titlesSetup     = GetComponent<TitlesSetup>();
        unlockablesSetup  = GetComponent<UnlockablesSetup>();
	}

	public static Database instance
	{
		get
		{
			// When read before Awake, the object is found and initialized here; its own Awake then
			// sees _instance already set and does not initialize it again.
			if (_instance == null)
			{              
				_instance = FindObjectOfType<Database>();
                _instance.InitializeInstance();
            }

			return _instance;
		}
	}

    /// <summary>
    /// Each Get*Setup method forwards to the matching cached component, so it needs that component
    /// to be on this GameObject.
    /// </summary>
    internal CharacterSetup GetCharacterSetup(CharacterType character)
    {
        return characters.GetCharacterSetup(character);
    }

    internal HeadSetup GetHeadSetup(HeadType head)
    {
        return heads.GetHeadSetup(head);
    }

    internal ItemSetup GetItemSetup(ItemType type)
    {
        return items.GetItemSetup(type);
    }

    internal LevelSetup GetLevelSetup(SelectableLevelType level)
    {
        return levels.GetLevelSetup(level);
    }

    public MatchTypeSetup GetMatchTypeSetup(MatchType type)
    {
        return matchTypes.GetMatchTypeSetup(type);
    }

    internal TeamSetup GetTeamSetup(TeamColor team)
    {
        return teams.GetTeamSetup(team);
    }

	internal UnlockableSetup GetUnlockableSetup(UnlockableType type)
	{
		return unlockablesSetup.GetUnlockableSetup(type);
	}
}
