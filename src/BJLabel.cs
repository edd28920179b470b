/*
 * Renders a string as a row of NGUI labels in which markers of the form slash, digits, pipe become
 * separate face labels and the other runs become text labels. Setting text clears the old children
 * and splits the string into segments in ParseSymbol. Add gives each segment a line number and
 * splits a text segment that overflows MaxLineLength. ShowSymbol then clones preLb or preFc under
 * mountObj for each segment and centers mountObj. Two helper labels under staticObj do the
 * measuring; they are kept in static fields so the nested LabelType can reach them, so Init must
 * run before text is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

[ExecuteInEditMode]
public class BJLabel : MonoBehaviour
{
    public Color frontColor = Color.white;

    /// <summary>
    /// lbSize is the font size and height of text labels and faceSize of face labels; the larger of
    /// the two is the line step in ShowSymbol.
    /// </summary>
    public int lbSize = 24;
    public int faceSize = 24;

    /// <summary>
    /// These statics are shared by every BJLabel, so the text setter points them back at this
    /// instance's own helpers before parsing.
    /// </summary>
    public static UILabel TEMP_LB;
    public static UILabel CLAMP_LB;

    /// <summary>
    /// Width budget per line, compared in Add against the summed segment lengths; it is also the
    /// clamp label's initial width.
    /// </summary>
    public int MaxLineLength = 50;
    public bool IsCenter = true;

    public string content;
    public int depth;
    public bool IsOutline;
    public Vector2 outlineDis;
    public Color outlineColor;
    /// <summary>
    /// Set by Refresh and consumed once by Update, which recenters mountObj and clears it.
    /// </summary>
    public bool bReset = false;
    public GameObject mountObj;
    public GameObject staticObj;
    public GameObject preLb;
    public GameObject preFc;

    private string text_;
    private Color color_;
    private float alpha_;
    /// <summary>
    /// Running length of the current line, used only to detect overflow in Add.
    /// </summary>
    private int curLineLength_ = 0;
    /// <summary>
    /// Width already occupied on the current line, used to size the clamp label to the space that
    /// is left.
    /// </summary>
    private int curUsedLineLength_ = 0;
    /// <summary>
    /// Zero-based line index given to each segment as it is added.
    /// </summary>
    private int curLineCount_ = 0;
    private UILabel tempLb_;
    private UILabel clampLb_;

    private List<LabelType> list_ = new List<LabelType>();
    /// <summary>
    /// Vertical step between lines; after a build it is reduced to lbSize when no face was placed,
    /// which changes only the centering offset.
    /// </summary>
    private int lineSize_ = 0;

    [ContextMenu("Refresh")]
    public void Refresh()
    {
        // Clears both containers, then Init makes fresh helper labels and reapplies content;
        // centering waits for Update.
        MyMathf.PurgeChildren(mountObj, true, true);
        MyMathf.PurgeChildren(staticObj, true, true);
        Init();
        bReset = true;
    }

    void Awake()
    {
        if (!Application.isPlaying)
        {
            MyMathf.PurgeChildren(mountObj, true, true);
            MyMathf.PurgeChildren(staticObj, true, true);
        }
        else
        {
            MyMathf.PurgeChildren(mountObj, false, true);
            MyMathf.PurgeChildren(staticObj, false, true);
        }

        Init();
    }

    void Init()
    {
        // The prefabs stay inactive so they act only as templates; ShowSymbol activates them only
        // while cloning, so the clones come out active.
        preLb.SetActive(false);
        preFc.SetActive(false);

        var lb = preLb.GetComponent<UILabel>();
        var fc = preFc.GetComponent<UILabel>();

        lb.fontSize = lbSize;
        lb.height = lbSize;
        lb.color = frontColor;
        lb.effectStyle = IsOutline ? UILabel.Effect.Outline : UILabel.Effect.None;
        lb.effectColor = outlineColor;
        lb.effectDistance = outlineDis;
        lb.depth = depth;

        fc.fontSize = faceSize;
        fc.height = faceSize;
        fc.depth = depth;

        AddTempLb();
        AddClampLb();

        // Goes through the setter, which runs Reset and rebuilds from content.
        if (!string.IsNullOrEmpty(content))
        {
            this.text = content;
        }

        // Reset inside the setter writes white and 0 into these, so they are restored from
        // frontColor afterwards.
        color_ = frontColor;
        alpha_ = frontColor.a;
    }

    void AddTempLb()
    {
        // Both helpers are cloned from preLb after its size and effect are set, so measured widths
        // match the displayed text.
        GameObject obj = NGUITools.AddChild(staticObj,preLb);
        TEMP_LB = tempLb_ = obj.GetComponent<UILabel>();
        TEMP_LB.gameObject.SetActive(true);
    }

    void AddClampLb()
    {
        GameObject obj = NGUITools.AddChild(staticObj, preLb);
        CLAMP_LB = clampLb_ = obj.GetComponent<UILabel>();
        CLAMP_LB.gameObject.SetActive(true);
        CLAMP_LB.gameObject.name = "clampLB";
        // With ClampContent, processedText holds only the part of the text that fits in the width,
        // which Add uses to cut an overflowing segment.
        CLAMP_LB.overflowMethod = UILabel.Overflow.ClampContent;
        CLAMP_LB.width = MaxLineLength;
    }

    public string text
    {
        set
        {
            // Another instance may have changed the shared statics, so they are pointed back here
            // before Reset and parsing.
            TEMP_LB = tempLb_;
            CLAMP_LB = clampLb_;
            Reset();
            content = value;
            text_ = value;
            ParseSymbol(value);
            ShowSymbol(list_);
        }
        get 
        {
            return text_;
        }
    }

    public Color color
    {
        get
        {
            return color_;
        }
        set
        {
            color_ = value;
            frontColor = color_;
            // Applies to every existing label under mountObj, text and face alike; frontColor is
            // kept so the next Init gives it to preLb.
            UILabel[] lbs = mountObj.GetComponentsInChildren<UILabel>();
            foreach (UILabel lb in lbs)
            {
                lb.color = color_;
            }
        }
    }

    public float alpha
    {
        get
        {
            return alpha_;
        }
        set
        {
            alpha_= value;
            frontColor.a = alpha_;
            // Like the color setter, this changes only labels that already exist under mountObj.
            UILabel[] lbs = mountObj.GetComponentsInChildren<UILabel>();
            foreach (UILabel lb in lbs)
            {
                lb.alpha = alpha_;
            }
        }
    }

    /// <summary>
    /// Clears the layout counters and destroys only the labels under mountObj; the helpers under
    /// staticObj stay. Destroy cannot be used outside play mode, hence DestroyImmediate there.
    /// </summary>
    void Reset()
    {
        curLineLength_ = 0;
        curUsedLineLength_ = 0;
        curLineCount_ = 0;
        content = string.Empty;
        text_ = string.Empty;
        color_ = Color.white;
        alpha_ = 0;
        UILabel[] chs = mountObj.GetComponentsInChildren<UILabel>();
        foreach (UILabel child in chs)
        {
            if (!Application.isPlaying)
            {
                DestroyImmediate(child.gameObject);   
            }
            else
            {
                Destroy(child.gameObject);
            }
        }
        list_.Clear();
    }

    /// <summary>
    /// Example: "hi/12|yo" adds Text "hi", Face "/12|" and Text "yo" in that order, which is the
    /// order Add lays them out. Null or empty input adds nothing, and input with no marker becomes
    /// one text segment.
    /// </summary>
    void ParseSymbol(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return;
        }

        int index = 0;
        int end = 0;
        string info = string.Empty;
        string str = value;
        string pattern = @"\/\d\d*\|";
        MatchCollection matches = Regex.Matches(value, pattern);
        if (matches.Count > 0)
        {
            foreach (Match match in matches)
            {
                string valueInMatch = match.Value;
                // Each match is searched in the shrinking remainder rather than at its index in
                // value, so repeated identical markers are found one after another as earlier ones
                // are cut away.
                index = str.IndexOf(valueInMatch);
                end = index + valueInMatch.Length;
                if (index > -1)
                {
                    info = str.Substring(0, index);
                    if (!string.IsNullOrEmpty(info))
                    {
                        Add(new LabelType(info, InfoType.Text, lbSize));
                    }
                    if (!string.IsNullOrEmpty(valueInMatch))
                    {
                        Add(new LabelType(valueInMatch, InfoType.Face, faceSize));
                    }
                    str = str.Substring(end);
                }
            }
            if (!string.IsNullOrEmpty(str))
            {
                Add(new LabelType(str, InfoType.Text, lbSize));
            }
        }
        else
        {
            Add(new LabelType(str, InfoType.Text, lbSize));
        }
    }

    void ShowSymbol(List<LabelType> list)
    { 
        lineSize_ = Mathf.Max(lbSize, faceSize);
        preLb.SetActive(true);
        preFc.SetActive(true);
        int len = 0;
        int lineCount = 0;
        bool hasFace = false;
        foreach (LabelType lt in list)
        {
            if (lt.lineCount != lineCount)
            {
                len = 0;
                lineCount = lt.lineCount;
            }
            switch(lt.type)
            {
                case InfoType.Text:
                    GameObject lb = NGUITools.AddChild(mountObj, preLb);
                    lb.GetComponent<UILabel>().text = lt.info;
                    lb.GetComponent<UILabel>().width = lt.length;
                    lb.transform.localPosition = new Vector3(len, -lt.lineCount * lineSize_, 0);
                    break;
                case InfoType.Face:
                    hasFace = true;
                    GameObject fc = NGUITools.AddChild(mountObj, preFc);
                    fc.GetComponent<UILabel>().text = lt.info;
                    fc.GetComponent<UILabel>().width = lt.length;
                    fc.transform.localPosition = new Vector3(len, -lt.lineCount * lineSize_, 0);
                    break;
                default:
                    break;
            }
            len = len + lt.length;
        }

        preLb.SetActive(false);
        preFc.SetActive(false);

        // Done after positioning, so line spacing still uses the larger size but the centering
        // below uses lbSize when there are no faces.
        lineSize_ = hasFace ? lineSize_ : lbSize;
        if (TEMP_LB != null)
        {
             TEMP_LB.gameObject.SetActive(false);
        }
        if (CLAMP_LB != null)
        {
            CLAMP_LB.gameObject.SetActive(false);
        }
        // Shifts mountObj left by half the content width and up by half its height less half a
        // line, so the block is centered on this object.
        if (IsCenter)
        {
            Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(this.gameObject.transform, mountObj.transform, true);
            mountObj.transform.localPosition = new Vector3(-bounds.size.x / 2, bounds.size.y / 2 - lineSize_/2, 0);
        }

        // Centering again later covers the case where the bounds were still empty and left x at 0.
        StartCoroutine(DelayCenterAgain());
    }

    IEnumerator DelayCenterAgain()
    {
        // Runs once per frame (an int yield waits one frame) while x is still 0 and text is
        // non-empty, recentering each time when IsCenter is set.
        while (mountObj.transform.localPosition.x == 0 && !string.IsNullOrEmpty(this.text))
        {
            yield return 5;

            if (IsCenter)
            {
                Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(this.gameObject.transform, mountObj.transform, true);
                mountObj.transform.localPosition = new Vector3(-bounds.size.x / 2, bounds.size.y / 2 - lineSize_ / 2, 0);
            }
        }
    }

    void Update()
    {
        if (bReset)
        {
            // This one-shot recenter after Refresh does not check IsCenter.
            Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(this.gameObject.transform, mountObj.transform, true);
            mountObj.transform.localPosition = new Vector3(-bounds.size.x / 2, bounds.size.y / 2 - lineSize_ / 2, 0);
            bReset = false;
        }
    }

    /// <summary>
    /// Example: MaxLineLength 50, 30 already used, a text segment of length 40 gives a remainder of
    /// 20. The clamp label is set to width 20, the part that fits stays on the current line, the
    /// line index goes up, and the rest is added again as a new segment on the next line. A face
    /// that overflows moves whole to the next line and starts that line's length.
    /// </summary>
    void Add(LabelType lb)
    {
        curLineLength_ += lb.length;
        string info = lb.info;
        int remainder = curLineLength_ - MaxLineLength;
        if (remainder > 0)//超过一行
        {
            curLineLength_ = 0;

            if (lb.type == InfoType.Text)//如果是文字需要分开
            {
                CLAMP_LB.width = MaxLineLength - curUsedLineLength_;
                CLAMP_LB.text = info;
                string text = CLAMP_LB.processedText;
                // Assigning info re-derives this segment's length as character count × cellLength
                // instead of the measured width.
                lb.info = text;
                lb.lineCount = curLineCount_;
                list_.Add(lb);
                curLineCount_++;

                curUsedLineLength_ = 0;

                // The rest of the text is measured anew in the LabelType constructor and goes back
                // through Add, so a long run may split over several lines.
                string next = info.Substring(text.Length, info.Length - text.Length);
                LabelType lbNext = new LabelType(next, InfoType.Text, lbSize);
                lbNext.lineCount = curLineCount_;
                Add(lbNext);
            }
            else//如果是表情就直接换行
            {
                curLineCount_++;
                lb.lineCount = curLineCount_;
                curLineLength_ += lb.length;
                curUsedLineLength_ = lb.length;
                list_.Add(lb);
            }
        }
        else//没超过一行
        {
            curUsedLineLength_ += lb.length;
            lb.lineCount = curLineCount_;
            list_.Add(lb);
        }
    }

    enum InfoType
    {
        Text,
        Face
    }

    /// <summary>
    /// One parsed segment: its string, kind, line index and the horizontal length used for layout
    /// and wrapping.
    /// </summary>
    class LabelType
    {
        public int cellLength;
        public InfoType type;
        public int length;
        public int lineCount;
        public string info_;

        /// <summary>
        /// Text length is the width TEMP_LB reports after being given the text, which overrides the
        /// estimate from the info setter; a face always takes cellLength.
        /// </summary>
        public LabelType(string text, InfoType type, int cellLength)
        {
            this.info = text;
            this.type = type;
            this.cellLength = cellLength;
            if (type == InfoType.Text)
            {
                if (!Application.isPlaying)
                {
                    // ShowSymbol hides TEMP_LB after each build, so in edit mode it is switched
                    // back on before measuring.
                    TEMP_LB.gameObject.SetActive(true);
                }
                
                TEMP_LB.text = text;
                length = TEMP_LB.width;
            }
            else
            {
                length = cellLength;
            }
        }

        /// <summary>
        /// Setting info recomputes length: for text, characters × cellLength (e.g. "abc" at 24
        /// gives 72); for a face, cellLength.
        /// </summary>
        public string info 
        {
            get
            {
                return info_;
            }
            set
            {
                info_ = value;
                if (type == InfoType.Text)
                {
                    length = info_.Length * cellLength;
                }
                else
                {
                    length = cellLength;
                }
            }
        }
    }
}
