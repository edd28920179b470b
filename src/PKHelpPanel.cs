/*
 * Builds the PK help popup from the PKHelpData JSON config when Create instantiates the prefab.
 * Init adds one cloned label per string in the table array, then copies the name and content of
 * six sections into fixed title and content labels. The close button is bound to UIComponent.End,
 * which dismisses the panel.
 */
using UnityEngine;

public class PKHelpPanel : MonoBehaviour
{
    private const string TABLE_DATA_PATH = "PKHelpData";

    public GameObject parentGridObj;
    public GameObject contentObj;
    public UILabel depictTitle;
    public UILabel depictContent;
    public UILabel outTitle;
    public UILabel outContent;
    public UILabel punishmentTitle;
    public BJLabel punishmentContent;
    public UILabel weekRewardTitle;
    public BJLabel weekRewardContent;
    public UILabel bellTitle;
    public BJLabel bellContent;
    public UILabel levelTitle;
    public UILabel levelContent;
    public UIButton closeBtn;

    private UIComponent component_;
    private string table_key = "table";
    private string depict_key = "depict";
    private string out_key = "out";
    private string punishment_key = "punishment";
    private string level_key = "level";

    private static string GUI_PATH = "PK/PKHelpPanel";
    public static PKHelpPanel Create()
    {
        // Init runs before the caller receives the panel, so it is already filled when first
        // shown.
        GameObject obj = (GameObject)Instantiate(Resources.Load(GUI_PATH));
        PKHelpPanel panel = obj.GetComponent<PKHelpPanel>();
        panel.Init();
        return panel;
    }


    private void Init()
    {
        component_ = GetComponent<UIComponent>();
        // The config must contain the table array and the six section objects read below.
        MiniJson.JsonValue json = HTUtility.LoadJsonConfig(TABLE_DATA_PATH);

        MiniJson.JsonValue tableJson = json.Get(table_key);
        SetTableInfo(tableJson);

        SetDepictInfo(json);



        EventDelegate.Add(closeBtn.onClick, component_.End);
    }

    private void SetTableInfo(MiniJson.JsonValue json)
    {
        // Strings appear in config order; an empty array leaves the grid empty.
        for (int i = 0; i < json.GetLength(); i++)
        {
            string str = json.Get(i).GetString();
            GameObject label = NGUITools.AddChild(parentGridObj, contentObj);
            label.GetComponent<UILabel>().text = str;
            // Each clone of contentObj is activated only after its text is set.
            label.SetActive(true);
        }
    }

    /// <summary>
    /// Each section needs name and content entries; the section keys are literal strings here, so
    /// renaming one in the config requires changing it here too.
    /// </summary>
    private void SetDepictInfo(MiniJson.JsonValue json)
    {
        MiniJson.JsonValue section = json.Get("depict");
        depictTitle.text = section.Get("name").GetString();
        depictContent.text = section.Get("content").GetString();

        section = json.Get("out");
        outTitle.text = section.Get("name").GetString();
        outContent.text = section.Get("content").GetString();

        section = json.Get("punishment");
        punishmentTitle.text = section.Get("name").GetString();
        punishmentContent.text = section.Get("content").GetString();

        section = json.Get("weekReward");
        weekRewardTitle.text = section.Get("name").GetString();
        weekRewardContent.text = section.Get("content").GetString();

        section = json.Get("bell");
        bellTitle.text = section.Get("name").GetString();
        bellContent.text = section.Get("content").GetString();

        section = json.Get("level");
        levelTitle.text = section.Get("name").GetString();
        levelContent.text = section.Get("content").GetString();
    }
}
