/*
 * Fills a scrolling table with one label per log entry, or shows a placeholder when the list is
 * null, JSON null or empty.
 */
using UnityEngine;
using MiniJson;

public class MatchLogContr : MonoBehaviour {

	public UIScrollView scrollView;
	public UITable table;
	public GameObject logUnitObj;
    public GameObject noLogObj;

    private JsonValue logJson_;

	public void Load(JsonValue json){
		logJson_ = json;
		Init();
	}
	
	private void Init(){
		if (logJson_ == null || logJson_.IsNull () || logJson_.GetLength () <=0 ) {
            noLogObj.SetActive(true);
            return;
		}
        noLogObj.SetActive(false);

        // Each entry's "log" string goes on a clone of logUnitObj named unit_ plus its index;
        // layout and scroll reset run once after all clones exist.
        for ( int i = 0; i < logJson_.GetLength(); i++ ){
			GameObject logObj = NGUITools.AddChild(table.gameObject, logUnitObj);
			logObj.name = "unit_" + i;
			UILabel logLb = logObj.GetComponent<UILabel>();
            logLb.text = logJson_.Get(i).Get("log").GetString();
            logObj.SetActive(true);
		}
		table.Reposition ();
		scrollView.ResetPosition ();
	}
}
