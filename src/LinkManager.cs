/*
 * Loads two JSON configs into lookup tables and serves them to the game through a single instance
 * registered in Awake. Phrase entries go into a dictionary keyed by ID, and the highest difficulty
 * seen is tracked while they load. Level entries and a separate list of combo entries both come
 * from the second config. Each getter checks whether its own table is empty and loads the matching
 * config on first use, so callers do not have to call the Init methods first.
 */
using UnityEngine;
using System.Collections.Generic;

public class LinkManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so GetInstance returns null until this component has awoken, and a later
    /// LinkManager replaces an earlier one.
    /// </summary>
    private static LinkManager instance_;

    private static string CONFIG_PATH = "GameConfigLinkPhrase";

    private Dictionary<int, LinkPhraseConfig> linkData_ = new Dictionary<int, LinkPhraseConfig>();

	private static string CONFIG_LEVEL_PATH = "GameConfigLinkLevel";

	private List<ComboConfig> ComboData_ = new List<ComboConfig>();

	private Dictionary<int, LinkLevelConfig> linkLevelData_ = new Dictionary<int, LinkLevelConfig>();

    /// <summary>
    /// Stays 0 until InitConfig has run.
    /// </summary>
    private int maxDifficulty_ = 0;

    void Awake()
    {
        instance_ = this;
    }

    public static LinkManager GetInstance()
    {
        return instance_;
    }

    public void InitConfig()
    {
        MiniJson.JsonValue jsonObj = HTUtility.LoadJsonConfig(CONFIG_PATH);
        MiniJson.JsonValue arr = jsonObj.Get("root");

        for (int i = 0; i < arr.GetLength(); ++i)
        {
            LinkPhraseConfig config = new LinkPhraseConfig();
            config.Load(arr.Get(i));
            // A repeated ID overwrites the earlier entry, so the last one in the array wins.
            linkData_[config.ID] = config;

            maxDifficulty_ = Mathf.Max(config.Difficulty, maxDifficulty_);
        }
    }

	public void InitLevelConfig()
	{
		MiniJson.JsonValue jsonObj = HTUtility.LoadJsonConfig(CONFIG_LEVEL_PATH);

		MiniJson.JsonValue arr = jsonObj.Get("root");
		
		for (int i = 0; i < arr.GetLength(); ++i)
		{
			LinkLevelConfig config = new LinkLevelConfig();
			config.Load(arr.Get(i));
			
			linkLevelData_[config.ID] = config;
		}
		
		// Combos are read from a "combo" array in the same file, beside "root".
		MiniJson.JsonValue subJsonObj = jsonObj.Get("combo");
		for (int i = 0; i < subJsonObj.GetLength(); ++i)
		{
			ComboConfig config = new ComboConfig();
			config.Load(subJsonObj.Get(i));
			
			ComboData_.Add(config);
		}

	}

    public LinkPhraseConfig GetLinkPhraseByID(int id)
    {
        if (linkData_.Count <= 0)
        {
            InitConfig();
        }

        LinkPhraseConfig config = null;
        // An unknown ID is logged and null is returned, so callers must check for null.
        if (!linkData_.TryGetValue(id, out config))
        {
            Debug.Log("Link GetLinkPhraseByID Error : " + id + "id Config not found!");
        }

        return config;
    }

    public List<LinkPhraseConfig> GetLinkPhraseByDifficulty(int difficulty)
    {
        if (linkData_.Count <= 0)
        {
            InitConfig();
        }

        // Requests above the highest loaded difficulty are clamped. For example, with
        // maxDifficulty_ 5 a request for 8 returns the difficulty-5 phrases. Lower values are not
        // raised, so a difficulty that no phrase has gives an empty list.
        difficulty = Mathf.Min(difficulty, maxDifficulty_);

        List<LinkPhraseConfig> findConfigs = new List<LinkPhraseConfig>();
        foreach (var config in linkData_.Values)
        {
            if (config.Difficulty == difficulty)
            {
                findConfigs.Add(config);
            }
        }

        return findConfigs;
    }

	public List<LinkPhraseConfig> GetLinkPhraseByChallenge(int challenge)
	{
		if (linkData_.Count <= 0)
		{
			InitConfig();
		}

		List<LinkPhraseConfig> findConfigs = new List<LinkPhraseConfig>();
		foreach (var config in linkData_.Values)
		{
			// Exact match with no clamping, so an unused challenge value gives an empty list.
			if (config.Challenge == challenge)
			{
				findConfigs.Add(config);
			}
		}
		
		return findConfigs;
	}

	public List<ComboConfig> GetComboList()
	{
		if (ComboData_.Count <= 0)
		{
			InitLevelConfig();
		}
		
		// Returns the field's own list, so changes a caller makes to it change the stored combos.
		return ComboData_;
	}

	public LinkLevelConfig GetLevelConfig(int id)
	{
		
		if (linkLevelData_.Count <= 0)
		{
			InitLevelConfig();
		}
		
		LinkLevelConfig config = null;
		if (!linkLevelData_.TryGetValue(id, out config))
		{
			Debug.Log("Link GetLevelConfig Error : " + id + "id Config not found!");
		}
		
		return config;
	}

    public int GetMaxDifficulty()
    {
        // Does not trigger loading, so it returns 0 if no phrase lookup has happened yet.
        return maxDifficulty_;
    }

}
