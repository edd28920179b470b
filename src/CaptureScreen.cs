/*
 * Captures part of the screen, or one camera rendered offscreen, into a Texture2D once the frame
 * has finished drawing. The ToFile variants also encode a JPEG and write it to a single fixed file
 * under the writable path. Each public method runs a coroutine on this instance, waits one more
 * frame, then passes the texture and the file path to the optional callback; the path is empty
 * when nothing was written. Static helpers build the pixel rects to read.
 */
using UnityEngine;
using System.Collections;


public class CaptureScreen : MonoBehaviour 
{
    public delegate void CaptureScreenDelegate(Texture2D textrue,string filePath);
    
    /// <summary>
    /// Set by the most recently awakened instance; GetInstance returns null until one exists.
    /// </summary>
    public static CaptureScreen instance_;
    public static string ScreenshotFile = "Screenshot.jpg";

    void Awake()
    {
        instance_ = this;
    }

    public static CaptureScreen GetInstance()
    {
        return instance_;
    }

    public static Rect MakeRectForAllScreen()
    {
        return new Rect(0, 0, Screen.width, Screen.height);
    }

    /// <summary>
    /// Bounds are taken in the object's own space, scaled by AdjustScreen.scale and moved by half
    /// the screen to a bottom-left pixel origin. Example: screen 800×600, scale 1, bounds min
    /// (-100,-50) and size (200,100) give Rect(300,250,200,100).
    /// </summary>
    public static Rect MakeRectForGameObject(GameObject obj)
    {
        Bounds bounds =  NGUIMath.CalculateRelativeWidgetBounds(obj.transform);
        Vector3 size = bounds.size * AdjustScreen.scale;
        Vector3 pos = bounds.min * AdjustScreen.scale + new Vector3(Screen.width/2, Screen.height/2, 0);
        return new Rect(pos.x, pos.y, size.x, size.y);
    }

    public void CaptureScreenshotToFile(Rect rect, CaptureScreenDelegate func)
    {
        StartCoroutine(TextureWayToFile(rect,func));
    }

    IEnumerator TextureWayToFile(Rect rect,CaptureScreenDelegate func)
    {
        // ReadPixels has to run after the frame is fully rendered, otherwise it reads an
        // unfinished buffer.
        yield return new WaitForEndOfFrame();

        // Width and height are truncated to whole pixels; RGB24 drops alpha and no mipmaps are
        // made.
        Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        // Copies from the active render target into the texture at (0,0); Apply uploads the
        // pixels.
        screenShot.ReadPixels(rect, 0, 0);
        screenShot.Apply();

        byte[] bytes = screenShot.EncodeToJPG();
        string filename = HTUtility.GetWritablePath(ScreenshotFile);
        // Every capture writes to the same file name, so it replaces the previous screenshot.
        System.IO.File.WriteAllBytes(filename, bytes);

        // Waits one more frame before the callback.
        yield return 1;
        if (func != null)
        {
            func(screenShot, filename);
        }
    }

    public void CaptureCameraToFile(Camera camera, Rect rect, CaptureScreenDelegate func)
    {
        StartCoroutine(CameraWayToFile(camera, rect, func));
    }

    IEnumerator CameraWayToFile(Camera camera, Rect rect,CaptureScreenDelegate func)
    {
        yield return new WaitForEndOfFrame();

        // The render texture is screen-sized so the rect is in screen pixels; making it active
        // lets ReadPixels read the camera's output instead of the screen.
        RenderTexture rt = new RenderTexture(Screen.width, Screen.height, 0);
        camera.targetTexture = rt;
        camera.Render();
        RenderTexture.active = rt;

        Texture2D screenShot = new Texture2D((int)rect.width,(int)rect.height,TextureFormat.RGB24,false);
        screenShot.ReadPixels(rect, 0, 0);
        screenShot.Apply();

        // The camera and the active target are restored before rt is destroyed.
        camera.targetTexture = null;
        RenderTexture.active = null;

        Destroy(rt);

        byte[] bytes = screenShot.EncodeToJPG();
        string filename = HTUtility.GetWritablePath(ScreenshotFile);
        System.IO.File.WriteAllBytes(filename, bytes);
        Debug.Log(string.Format("一张截图位于: {0}", filename));

        yield return 1;

        if (func != null)
        {
            func(screenShot,filename);
        }
    }

    public void CaptureTexture(Rect rect, CaptureScreenDelegate func)
    {
        StartCoroutine(TextureWay(rect, func));
    }

    /// <summary>
    /// Same as the file variant, but nothing is encoded or saved and the callback gets an empty
    /// path.
    /// </summary>
    IEnumerator TextureWay(Rect rect, CaptureScreenDelegate func)
    {
        yield return new WaitForEndOfFrame();

        Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        screenShot.ReadPixels(rect, 0, 0);
        screenShot.Apply();
        
        yield return 1;
        
        if (func != null)
        {
            func(screenShot, string.Empty);
        }
    }

    public void CaptureCamera(Camera camera,Rect rect,CaptureScreenDelegate func)
    {
        StartCoroutine(CameraWay(camera,rect,func));
    }

    /// <summary>
    /// Camera capture without a file; the callback gets an empty path.
    /// </summary>
    IEnumerator CameraWay(Camera camera,Rect rect,CaptureScreenDelegate func)
    {
        yield return new WaitForEndOfFrame();

        RenderTexture rt = new RenderTexture(Screen.width, Screen.height, 0);
        camera.targetTexture = rt;
        camera.Render();
        RenderTexture.active = rt;

        Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        screenShot.ReadPixels(rect, 0, 0);
        screenShot.Apply();
        
        camera.targetTexture = null;
        RenderTexture.active = null;

        Destroy(rt);

        yield return 1;

        if (func!=null)
        {
            func(screenShot,string.Empty);
        }
    }
}
