/*
 * Lazily created singleton. On the first GetConfig call it builds a LevelBtnPositionConfig from
 * the "root" member of the JSON resource named by CONFIG_PATH, and returns that same config
 * afterwards.
 */
using UnityEngine;

public class LevelBtnPositionManager : MonoBehaviour
{
    private const string CONFIG_PATH = "LevelBtnPositionConfig";

	private LevelBtnPositionConfig config_;

	private LevelBtnPositionManager()
    {
    }

    private static LevelBtnPositionManager instance_ = null;
    public static LevelBtnPositionManager Instance()
    {
        if (ReferenceEquals(instance_, null))
        {
            instance_ = new LevelBtnPositionManager();
        }
        return instance_;
    }

	private void InitConfig() {

		MiniJson.JsonValue json = HTUtility.LoadJsonConfig(CONFIG_PATH);
		MiniJson.JsonValue root = json.Get ("root");
		config_ = new LevelBtnPositionConfig ();
		config_.Init (root);
	}

	public LevelBtnPositionConfig GetConfig() {

		// Later calls return the cached config without reading the file again.
		if(config_ == null) {
			InitConfig();
		}
		return config_;
	}
}
