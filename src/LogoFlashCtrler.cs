/*
 * Runs in the editor as well as in play mode. It caches the material of the UITexture on this
 * object and watches the bRestart checkbox for changes. The Reset coroutine clears the material's
 * _BRestart value one frame after it starts.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class LogoFlashCtrler : MonoBehaviour
{
    public bool bRestart = false;
    private bool bBackupRestart_ = false;
    private Material material_;
    private UITexture texture_;

    private void Awake()
    {
        texture_ = this.gameObject.GetComponent<UITexture>();
        material_ = texture_.material;
    }

    void Update()
    {
        // Comparing against the stored copy means only a change of bRestart is handled, not every
        // frame while it is set.
        if (bBackupRestart_ != bRestart)
        {
            bBackupRestart_ = bRestart;
            if (bRestart)
            {

            }
        }
    }

    IEnumerator Reset()
    {
        yield return 1;

        material_.SetFloat("_BRestart", 0);
    }
}
