/*
 * Holds one grid cell's state together with its NGUI background sprite and label. All members are
 * plain properties over private fields, except Text, which also writes to the label. A new cell
 * has ResultIndex -1 and every flag false until LinkMatrix sets them.
 */
using UnityEngine;

public class LinkMatrixItem : MonoBehaviour
{
    public UISprite sptBG;
    public UILabel lbWord;
    private Vector2 vector2xy_;
    private string strWord_;
    private Vector2 xy2_;
    private MatrixType type_;
    /// <summary>
    /// Stays -1 unless Init assigns it while making the cell open.
    /// </summary>
    private int resultIndex_ = -1;
    private bool isSolved_ = false;
    private bool isRight_ = false;
    private bool isLock_ = false;
    private bool isPrompt_ = false;

    public Vector2 XY
    {
        get { return vector2xy_; }
        set { vector2xy_ = value; }
    }

    public Vector2 XY2
    {
        get { return xy2_; }
        set { xy2_ = value; }
    }

    public int ResultIndex
    {
        get { return resultIndex_; }
        set { resultIndex_ = value; }
    }

    public MatrixType Type
    {
        get { return type_; }
        set { type_ = value; }
    }

    public bool IsSolved
    {
        get { return isSolved_; }
        set { isSolved_ = value; }
    }

    public bool IsRight
    {
        get { return isRight_; }
        set { isRight_ = value; }
    }

    public bool IsLock
    {
        get { return isLock_; }
        set { isLock_ = value; }
    }

    public bool IsPrompt
    {
        get { return isPrompt_; }
        set { isPrompt_ = value; }
    }

    public string Text
    {
        get { return strWord_; }
        set { 
            // Keeps the shown label in step with the stored word, so lbWord must be assigned
            // before Text is set.
            this.lbWord.text = value;
            strWord_ = value;
        }
    }
}
