/*
 * Lets particle systems under an NGUI panel draw in the right place among its widgets. A UITexture
 * on this object, given a helper image, joins the panel's draw calls; each update reads its final
 * render queue and copies it onto every child particle material. Awake collects the systems,
 * records their start sizes and gives each a UIWidget. Start rescales sizes for the screen ratio
 * in play mode, then stops the systems. With runOnlyOnce, play mode disables the component after
 * five updates.
 */
using UnityEngine;

[RequireComponent(typeof(UITexture))]
[ExecuteInEditMode]
public class ParticleRenderDepth : MonoBehaviour
{
    static string ADD_HELP_IMG = "Particles/particleHelper";

    /// <summary>
    /// Assigned to the texture and every particle widget whenever bReset is handled; it decides
    /// where the texture's draw call sorts.
    /// </summary>
    public int depth = 10;
    public bool runOnlyOnce = true;
    public bool bRestart = false;
    private bool bBackupRestart = false;
    public bool bReset = true;
    [HideInInspector]
    private int renderQueue = 0;
    

    private ParticleSystem root_;
    private ParticleSystem[] all_;
    private UIWidget[] widgets_;
    private UITexture texture_;
    private UIPanel rootPanel_;
    private float[] parSizeList_ = null;

    private int updateCount_;

    void Awake()
    {
        texture_ = this.gameObject.GetComponent<UITexture>();
        texture_.mainTexture = (Texture2D)Resources.Load(ADD_HELP_IMG, typeof(Texture2D));
        all_ = GetComponentsInChildren<ParticleSystem>();
        // root_ is the first system found; Play(true) and Stop(true) on it also act on its child
        // systems.
        root_ = GetComponentInChildren<ParticleSystem>();

        //初始化
        int i = 0;
        widgets_ = new UIWidget[all_.Length];
        parSizeList_ = new float[all_.Length];
        foreach (ParticleSystem sys in all_)
        {
            parSizeList_[i] = sys.startSize;
            UIWidget w = sys.gameObject.GetComponent<UIWidget>();
            if (w == null)
            {
                // Every particle object needs a UIWidget so its depth can be set along with the
                // texture's.
                w = sys.gameObject.AddComponent("UIWidget") as UIWidget;
            }

            widgets_[i] = w;
            ++i;
        }

        //父UIPanel
        rootPanel_ = NGUITools.FindInParents<UIPanel>(this.gameObject);
    }

    void Start()
    {
        if (Application.isPlaying)
        {
            foreach (ParticleSystem sys in all_)
            {
                // The factor reduces to StdRatio / screenRation; for example, with StdRatio 1.5
                // and a screen ratio of 1.0, sizes are multiplied by 1.5.
                sys.startSize *= (1 + (AdjustScreen.StdRatio - AdjustScreen.screenRation) / AdjustScreen.screenRation);
            }
        }
        

        root_.Stop(true);
        // Calling Update directly applies the depth and render queue at once instead of waiting
        // for the first frame.
        Update();
    }

    void Update()
    {
        if (bBackupRestart != bRestart)
        {
            bBackupRestart = bRestart;
            if (bRestart)
            {
                bReset = true;
                root_.Play(true);
            }
            else
            {
                root_.Stop(true);
            }
        }

        if (bReset)
        {
            // Zeroing renderQueue makes this update look the queue up again after the depth
            // change.
            renderQueue = 0;
            texture_.depth = depth;
            foreach (UIWidget w in widgets_)
            {
                w.depth = depth;
            }
            bReset = false;
            updateCount_ = 0;
        }
        ++updateCount_;

        //获取renderQueue
        if (texture_ != null && texture_.drawCall)
        {
            renderQueue = texture_.drawCall.finalRenderQueue;
        }

        // When the texture has no draw call yet, the parent panel is searched for one; if none is
        // found either, 0 is what gets written to the materials this update.
        if (renderQueue == 0)
        {
            if (rootPanel_ == null)
            {
                rootPanel_ = NGUITools.FindInParents<UIPanel>(this.gameObject);
            }
            UIDrawCall drawCall = rootPanel_.FindDrawCall(texture_);
            if (drawCall != null)
            {
                renderQueue = drawCall.finalRenderQueue;
            }
        }

        //设置粒子的renderQueue
        foreach (ParticleSystem sys in all_)
        {
            if (Application.isPlaying)
            {
                // In play mode, .material yields a per-renderer instance, so other users of the
                // asset are unaffected, and HideAndDontSave keeps that instance out of the
                // hierarchy and unsaved. In the editor, the shared asset itself is changed.
                if (sys.renderer != null && sys.renderer.material != null)
                {
                    sys.renderer.material.hideFlags = HideFlags.HideAndDontSave;
                    sys.renderer.material.renderQueue = renderQueue;
                }
            }
            else
            {
                if (sys.renderer != null && sys.renderer.sharedMaterial != null)
                {
                    sys.renderer.sharedMaterial.renderQueue = renderQueue;
                }
            }
        }

        // Updates continue for five frames after each reset before disabling, so a draw call
        // created a few frames late is still picked up.
        if (updateCount_ >= 5 && runOnlyOnce && Application.isPlaying)
        {
            enabled = false;
        }
    }
}
