/*
 * Wraps one letter button, covering its label text, a collider toggle, its sprites and a game-type
 * icon. Flags record the active states that were last set through its own methods. GuessPanel uses
 * it for both candidate and answer-slot buttons.
 */
using UnityEngine;

public class SelectBtn : MonoBehaviour
{
    public UILabel label;
    public UISprite iconSpr;
    public LanguageBtnsPair textPair;

    private Collider collider_;
    private UISprite sprite_;
    /// <summary>
    /// Starts false until SetColliderActive is first called, whatever the collider's real state is.
    /// </summary>
    private bool colliderIsActive_;
    /// <summary>
    /// Starts true and changes only through SetGameObjectActive, so activation made elsewhere is
    /// not reflected.
    /// </summary>
    private bool gameObjectIsActive_ = true;

    public bool GameObjectIsActive
    {
        get
        {
            return gameObjectIsActive_;
        }
    }
    public bool ColliderIsActive
    {
        get
        {
            return colliderIsActive_;
        }
    }

    private void Awake()
    {
        collider_ = this.gameObject.GetComponent<Collider>();
        sprite_ = this.gameObject.GetComponent<UISprite>();
        textPair.Refresh();
    }

    /// <summary>
    /// 获取按钮里的文字
    /// </summary>
    /// <returns>The label text.</returns>
    public string GetLabelText()
    {
        return label.text;
    }

    /// <summary>
    /// 改变按钮里的文字
    /// </summary>
    /// <param name="value">Value.</param>
    public void SetLabelText(string value)
    {
        label.text = value;
    }

    public void SetLabelActive(bool value)
    {
        label.gameObject.SetActive(value);
    }

    /// <summary>
    /// 开启关闭按钮本身
    /// </summary>
    /// <param name="value">If set to <c>true</c> value.</param>
    public void SetGameObjectActive(bool value)
    {
        this.gameObject.SetActive(value);
        this.gameObjectIsActive_ = value;
    }

    /// <summary>
    /// 开启关闭按钮对应的碰撞体
    /// </summary>
    /// <param name="value">If set to <c>true</c> value.</param>
    public void SetColliderActive(bool value)
    {
        // Awake runs only once the object is first active, so a call on a never-activated clone
        // fetches the collider here.
        if (collider_ == null)
        {
            collider_ = this.gameObject.GetComponent<Collider>();
        }
        collider_.enabled = value;
        this.colliderIsActive_ = value;
    }

    public void SetSprite(string name)
    {
        sprite_.spriteName = name;
        this.gameObject.GetComponent<UIButton>().normalSprite = name;
		// Normal and disabled sprites get the same name, so the button looks the same when
		// disabled.
		this.gameObject.GetComponent<UIButton>().disabledSprite = name;
    }

    public void RefreshMe()
    {
        // Turning the object off and on reruns OnDisable and OnEnable on its components.
        this.gameObject.SetActive(false);
        this.gameObject.SetActive(true);
    }

    public void SetIconSprite(GameType type)
    {
        switch (type)
        {
            case GameType.ImageGuess:
                iconSpr.spriteName = "level_btn_kantu";
                break;
            case GameType.Mole:
                iconSpr.spriteName = "level_btn_dishu";
                break;
            case GameType.Link:
                iconSpr.spriteName = "level_btn_jielong";
                break;
            case GameType.Quiz:
                iconSpr.spriteName = "level_btn_dati";
                break;
            case GameType.FlyBird:
                iconSpr.spriteName = "level_btn_feixing";
                break;
            case GameType.Ballute:
                iconSpr.spriteName = "level_btn_qiqiu";
                break;
            // Unlisted types fall back to the same icon as ImageGuess.
            default:
                iconSpr.spriteName = "level_btn_kantu";
                break;
        }
    }
}
