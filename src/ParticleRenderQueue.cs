/*
 * Forces a fixed render queue on this object's renderer material: per instance in play mode, and
 * on the shared material in the editor. It also plays or stops the particle system when bRestart
 * changes. Start stops the system and applies the queue immediately.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ParticleRenderQueue : MonoBehaviour
{
    /// <summary>
    /// 3000 is Unity's Transparent queue.
    /// </summary>
    public int renderQueue = 3000;

    public bool runOnlyOnce = false;

    public bool bRestart = false;
    private bool bBackupRestart = false;

    void Start ()
    {
        particleSystem.Stop();
        Update();
    }

    void Update()
    {
        if (Application.isPlaying)
        {
            if (renderer != null && renderer.material != null)
            {
                renderer.material.hideFlags = HideFlags.HideAndDontSave;
                renderer.material.renderQueue = renderQueue;
            }
        }
        else
        {
            if (renderer != null && renderer.sharedMaterial != null)
            {
                renderer.sharedMaterial.renderQueue = renderQueue;
            }
        }

        // With runOnlyOnce, play mode disables the component after its first update, so later
        // bRestart changes go unseen; the check below still runs within that same call.
        if (runOnlyOnce && Application.isPlaying)
        {
            enabled = false;
        }

        if (bBackupRestart != bRestart)
        {
            bBackupRestart = bRestart;
            if (bRestart)
            {
                particleSystem.Play();
            }
            else
            {
                particleSystem.Stop();
            }
        }
    }
}
