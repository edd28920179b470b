/*
 * Keeps the lookup tables used to style balloons: balloon colors, sixteen sprite names and combo
 * colors. It is reached through a static instance that Awake sets. The random helpers return
 * indexes, and the getters clamp any index into range. Name-based helpers map each sprite group to
 * a color and raise the sprites whose names end in _3.
 */
using UnityEngine;

public class BalluteFactory : MonoBehaviour
{
    public Color[] balluteColors = new Color[]{
        new Color(199 / 255.0f, 117 / 255.0f, 0 / 255.0f, 1),
        new Color(73 / 255.0f, 141 / 255.0f, 1 / 255.0f, 1),
        new Color(0 / 255.0f, 124 / 255.0f, 160 / 255.0f, 1),
        new Color(165 / 255.0f, 25 / 255.0f, 148 / 255.0f, 1)
    };

    public string[] balluteNames = new string[]{"huang_1", "huang_2", "huang_3", "huang_4", "lan_1", "lan_2", "lan_3", "lan_4", "lv_1", "lv_2", "lv_3", "lv_4", "zi_1", "zi_2", "zi_3", "zi_4"};
    /// <summary>
    /// Starts as ten default colors; values set on the component in the editor replace them.
    /// </summary>
    public Color[] comboColor = new Color[10]; 

    static BalluteFactory instance_ = null;

    void Awake()
    {
        // GetInstance returns null until some instance has woken, and the last one to wake wins.
        instance_ = this;
        
    }

    public static BalluteFactory GetInstance()
    {
        return instance_;
    }
    public int GetBalluteRandomColorValue()
    {
        return Random.Range(0, balluteColors.Length);
    }

    public Color GetBalluteColor(int colorValue)
    {
        // Out-of-range values are clamped rather than rejected. With four colors, -1 maps to 0 and
        // 7 maps to 3.
        int index = Mathf.Clamp(colorValue, 0, balluteColors.Length - 1);
        return balluteColors[index];
    }

    public int GetRandomModelTypeValue()
    {
        return Random.Range(0, balluteNames.Length);
    }

    public string GetRandomModelType(int nameValule)
    {
        int index = Mathf.Clamp(nameValule, 0, balluteNames.Length - 1);
        return balluteNames[index];
    }

    public Color GetComboColor(int colorValue)
    {
        int index = Mathf.Clamp(colorValue, 0, comboColor.Length - 1);
        return comboColor[index];
    }

    public Color GetCurBalluteColor(string name)
    {
        Color color = new Color(0, 0, 0, 0);
        // huang_* maps to index 0, lv_* to 1, lan_* to 2 and zi_* to 3. Any other name gives
        // transparent black.
        switch (name)
        {
            case "huang_1":
            case "huang_2":
            case "huang_3":
            case "huang_4":
                color = balluteColors[0];
                break;
            case "lan_1":
            case "lan_2":
            case "lan_3":
            case "lan_4":
                color = balluteColors[2];
                break;
            case "lv_1":
            case "lv_2":
            case "lv_3":
            case "lv_4":
                color = balluteColors[1];
                break;
            case "zi_1":
            case "zi_2":
            case "zi_3":
            case "zi_4":
                color = balluteColors[3];
                break;
            default:
                break;
        }
        return color;
    }

    public void SetLocalPosition(GameObject go)
    {
        string spriteName = go.GetComponent<UISprite>().spriteName;
        Vector3 raised = go.GetComponent<UISprite>().transform.localPosition;
        // Only the four _3 sprites are moved up by 20 local units; every other name leaves the
        // position unchanged. The object must carry a UISprite.
        raised.y += 20;
        switch (spriteName)
        {
            case "huang_3":
                go.GetComponent<UISprite>().transform.localPosition = raised;
                break;
            case "lan_3":
                go.GetComponent<UISprite>().transform.localPosition = raised;
                break;
            case "lv_3":
                go.GetComponent<UISprite>().transform.localPosition = raised;
                break;
            case "zi_3":
                go.GetComponent<UISprite>().transform.localPosition = raised;
                break;
            default:
                break;
        }
    }
}
