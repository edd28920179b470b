/*
 * Scales this object so that a fixed design resolution fits the current screen, and publishes the
 * resulting sizes through static fields that other code reads. Awake compares the screen's
 * long-to-short aspect with the design aspect and scales by whichever side is tighter. It then
 * derives WorldToUI from that scale and the parent's scale. Update re-runs Awake whenever the
 * screen size changes. FixedWidth switches to a scale based on fixedWidth and can switch back; it
 * and GetFixedWidthParam act on the single instance last stored by Awake.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AdjustScreen : MonoBehaviour {
	public int stdHeight = 960;
	public int stdWidth = 640;
	public int fixedWidth = 720;
	public static float StdLength;
	public static float StdWidth;
	public static float StdRatio;
	public static float WorldToUI = 1f;

	
	public static int length;
	public static int width;
	public static float screenRation;
	public static float scale;
	private int screenPreWidth_;
	private int screenPreHeight_;

	private static AdjustScreen instance_;
	
	void Awake(){
		instance_ = this;
		screenPreWidth_ = Screen.width;
		screenPreHeight_ = Screen.height;
		StdLength = Mathf.Max( stdHeight , stdWidth );
		StdWidth = Mathf.Min( stdHeight , stdWidth );
		StdRatio = StdLength / StdWidth ;
		
		float screenLength = Mathf.Max(Screen.width,Screen.height);
		float screenWidth = Mathf.Min(Screen.width,Screen.height);
		screenRation =  screenLength / screenWidth ;
		
        float rate = 0;
		scale = 0;
		// Example with a 960x640 design (ratio 1.5): a 1920x1080 screen has ratio 1.78, so scale =
		// 1080/640 = 1.6875, width = 640 and length = round(1920/1.6875) = 1138. A 1024x768 screen
		// (ratio 1.33) takes the else branch: scale = 1024/960 ≈ 1.067, width = 720 and length =
		// 960.
		if( screenRation > StdRatio){
			scale = screenWidth / StdWidth;
			width = Mathf.RoundToInt (StdWidth);
			length = Mathf.RoundToInt (screenLength / scale);
		}
		else{
			scale = screenLength / StdLength;
			width = Mathf.RoundToInt (screenWidth / scale);
			length = Mathf.RoundToInt (StdLength);
		}
		transform.localScale = new Vector3(scale , scale ,scale);

		// Needs a parent transform, and reads only the parent's x scale, so it assumes uniform
		// scaling.
		WorldToUI =   1/scale * (1/transform.parent.localScale.x);
		Debug.Log("WorldToNGUIWord "+WorldToUI);
		Debug.Log ("screenMax "+screenLength + "screenMin " + screenWidth);
		Debug.Log("screenRation"+screenRation+"AdjustScreenTwo"+scale);
		Debug.Log("length "+length + "width " + width);
		}

	public static Vector2 GetFixedWidthParam()
	{
		return new Vector2(
									width * 1f / instance_.fixedWidth,
									instance_.fixedWidth * 1f / width ) ;
	}

	public static void FixedWidth(bool bFixed)
	{
		if (bFixed)
        {
			Vector3 vScale = instance_.transform.localScale;
			Vector2 vFixed = GetFixedWidthParam();
			// Multiplies the current local scale, so a second true call compounds it, while the
			// false branch restores the Awake scale. With width 640 and fixedWidth 720 on a
			// 1080-wide screen, 1.6875 × 0.889 = 1.5.
			instance_.transform.localScale = new Vector3(vScale.x*vFixed.x,vScale.x*vFixed.x,vScale.x*vFixed.x);			
			WorldToUI = (1/(vScale.x*vFixed.x)) * (1/instance_.transform.parent.localScale.x);
			Debug.Log("WorldToNGUIWord "+WorldToUI);
		}
		else
		{
			instance_.transform.localScale = new Vector3(scale , scale ,scale);
			WorldToUI =   1/scale * (1/instance_.transform.parent.localScale.x);
			Debug.Log("WorldToNGUIWord "+WorldToUI);
		}
	}

    public static Vector3 WorldToUIPosi(Vector3 vc)
	{
		return new Vector3(vc.x * WorldToUI , vc.y * WorldToUI , 0 );
	}

	void Update()
	{
		// Awake also stores the new size, so this fires once per change.
		if ( screenPreWidth_ != Screen.width || screenPreHeight_ != Screen.height )
		{
				Awake();
		}
	}
}
