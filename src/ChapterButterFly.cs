/*
 * Moves a sprite along the nodes of an iTweenPath, placed in the parent table's space, and turns
 * it to face its direction of travel.
 */
using UnityEngine;
using System.Collections;

public class ChapterButterFly : MonoBehaviour
{
    public float project = 540;
    public float projOffset = 568;

    public float offsetAngle = 0f;

    //动画的时间
    public float time = 50;
    private Vector3[] pathPoints;

    int count = 0;
    [SerializeField]
    public iTween.LoopType loopType = iTween.LoopType.pingPong;

    private Vector3 lastPos = Vector3.zero;

    void Start()
    {
        iTweenPath path = this.GetComponent<iTweenPath>(); 

        pathPoints = new Vector3[path.nodes.Count];
        Vector3 uipos = GetComponentInParent<UITable>().transform.InverseTransformPoint(Vector3.zero);
        Vector3 piPos = transform.InverseTransformPoint(Vector3.zero);
        
        // Each node is scaled by project, offset by the difference between where the table and
        // this object place the world origin, then shifted by (|uipos.x|, projOffset); e.g. node
        // (0.5, 0.2) with project 540 first becomes (270, 108).
        Vector3 offsetVc = uipos - piPos;
        Vector3 offsetShowPos = new Vector3(Mathf.Abs(uipos.x), projOffset, 0);
        for (int i = 0; i < path.nodes.Count; i++)
        {
            pathPoints[i] = new Vector3(project * path.nodes[i].x, project * path.nodes[i].y, 0);
            pathPoints[i] = pathPoints[i] - offsetVc + offsetShowPos;
        }

        System.Collections.Hashtable ht = new System.Collections.Hashtable();
        ht.Add("path", pathPoints);

        ht.Add("movetopath", false);
        ht.Add("loopType", loopType);
        ht.Add("easeType", iTween.EaseType.linear);
        ht.Add("time", time);
        ht.Add("islocal", true);

        iTween.MoveTo(gameObject, ht);
    }

    void Update()
    {
        // A zero lastPos means unset, so the first frame only records the position.
        if (lastPos == Vector3.zero)
        {
            lastPos = this.transform.localPosition;
        }

        Vector3 vector = this.transform.localPosition - lastPos;
        if (vector == Vector3.zero)
        {
            return;
        }

        count++;
        Vector2 threeToTwo = new Vector2(vector.x, vector.y);
        float angle = MyMathf.GetAngle(vector);

        transform.localEulerAngles = new Vector3(0, 0, angle - 90 - offsetAngle);

        // lastPos advances on every second moving frame, so the heading spans up to two frames of
        // motion, and the z angle is the measured angle minus 90 and minus offsetAngle.
        if (count % 2 == 0)
        {
            lastPos = this.transform.localPosition;
        }
    }
}
