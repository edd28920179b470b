/*
 * Drives the first UISpriteAnimation found on this object or its children: changes its sprite
 * prefix, frame rate or loop flag, then calls Reset so the change restarts the animation. Awake
 * caches that component, and every method here assumes one was found.
 */
using UnityEngine;

public class FrameAniReset : MonoBehaviour 
{
    private UISpriteAnimation sptAni_;

    void Awake()
    {
        sptAni_ = gameObject.GetComponentInChildren<UISpriteAnimation>();
    }

    public void IsAni(string aniName)
    {
        // Resets only when the requested name differs from the current prefix; it never switches
        // the prefix to aniName.
        if (sptAni_.namePrefix != aniName)
        {
            sptAni_.Reset();
        }
    }

    public void ResetAni()
    {
        sptAni_.Reset();
    }

    public void RenameAni(string aniName)
    {
        sptAni_.namePrefix = aniName;
        sptAni_.Reset();
    }

    public void ReframeAni(int frames)
    {
        sptAni_.framesPerSecond = frames;
        sptAni_.Reset();
    }

    public void RenameAniLoop(string aniName)
    {
        sptAni_.loop = true;
        sptAni_.namePrefix = aniName;
        sptAni_.Reset();
    }
    
    public void ReformatAni(string format)
    {
        // Expects "fps,loop,prefix"; for example, "12,true,run" gives 12 fps, looping, prefix run.
        // A string with any other field count is ignored, and a bad number or bool makes Parse
        // throw.
        string[] param = format.Split(new char[]{','});
        if (param.Length != 3) return;

        int iFrame = int.Parse(param[0]);
        bool bLoop = bool.Parse(param[1]);
        sptAni_.framesPerSecond = iFrame;
        sptAni_.loop = bLoop;
        sptAni_.namePrefix = param[2];
        sptAni_.Reset();
    }

    public void RandomAni(string format)
    {
        string[] aniList = format.Split(new char[]{','});
        // The int overload of Random.Range excludes its max, so any index from 0 to the last entry
        // can be picked.
        int rand = Random.Range(0, aniList.Length);
        RenameAni(aniList[rand]);
    }
}
