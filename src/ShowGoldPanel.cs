/*
 * Spawns the gold panel prefab under the object named "Camera" and destroys it three seconds after
 * its Start.
 */
using UnityEngine;
using System.Collections;

public class ShowGoldPanel : MonoBehaviour {
	
	private const string GUI_PATH = "Widgets/ShowGoldPanel";
	
	public static ShowGoldPanel Create()
	{
		GameObject camera = GameObject.Find("Camera");
		GameObject baseObj = (GameObject)Instantiate(Resources.Load(GUI_PATH));
		baseObj.transform.parent = camera.transform;
		// Reset after parenting, because Unity keeps the world scale when the parent changes,
		// which alters the local scale.
		baseObj.transform.localScale = new Vector3(1f,1f,1f);
		
		return baseObj.GetComponent<ShowGoldPanel>();
	}

	void Start () {
		StartCoroutine("HoldClosePanel");
	}

	IEnumerator HoldClosePanel()
	{
		yield return new WaitForSeconds(3f);
		DestroyImmediate(this.gameObject);
	}
}
