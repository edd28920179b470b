// Stands in for the iTween add-on: MoveTo along a path of points over simulated time, with looping.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear }
	public enum LoopType { none, loop, pingPong }

	Vector3[] path_;
	float[] lengths_;
	float total_;
	float time_ = 1f;
	float elapsed_;
	float direction_ = 1f;
	LoopType loopType_ = LoopType.none;
	bool isLocal_;

	// Keys read: path (Vector3[]), movetopath, loopType, easeType (linear only), time, islocal.
	public static void MoveTo(GameObject target, Hashtable args)
	{
		// Only a path is read here; real iTween's MoveTo also accepts a single position or x, y, z
		// values, along with speed, delay and completion callbacks, all of which this stub
		// ignores.
		Vector3[] path = args["path"] as Vector3[];
		if (target == null || path == null || path.Length == 0) return;
		iTween tw = target.AddComponent<iTween>();
		tw.isLocal_ = args.ContainsKey("islocal") && (bool)args["islocal"];
		if (args.ContainsKey("time")) tw.time_ = System.Convert.ToSingle(args["time"]);
		if (args.ContainsKey("loopType")) tw.loopType_ = (LoopType)args["loopType"];
		bool moveToPath = !args.ContainsKey("movetopath") || (bool)args["movetopath"];
		if (moveToPath)
		{
			Vector3[] p = new Vector3[path.Length + 1];
			p[0] = tw.isLocal_ ? target.transform.localPosition : target.transform.position;
			System.Array.Copy(path, 0, p, 1, path.Length);
			path = p;
		}
		tw.path_ = path;
		tw.lengths_ = new float[path.Length];
		for (int i = 1; i < path.Length; ++i)
		{
			Vector3 d = path[i] - path[i - 1];
			tw.total_ += (float)System.Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
			tw.lengths_[i] = tw.total_;
		}
		tw.Place(0f);
	}

	void Update()
	{
		if (path_ == null) return;
		elapsed_ += Time.deltaTime * direction_;
		if (elapsed_ >= time_ || elapsed_ <= 0f)
		{
			switch (loopType_)
			{
				case LoopType.none:
					Place(1f);
					Destroy(this);
					return;
				case LoopType.loop:
					elapsed_ = time_ > 0f ? elapsed_ % time_ : 0f;
					break;
				case LoopType.pingPong:
					if (elapsed_ >= time_) { elapsed_ = 2f * time_ - elapsed_; direction_ = -1f; }
					else { elapsed_ = -elapsed_; direction_ = 1f; }
					elapsed_ = Mathf.Clamp(elapsed_, 0f, time_);
					break;
			}
		}
		Place(time_ > 0f ? elapsed_ / time_ : 1f);
	}

	// Puts the object at fraction k of the path's length.
	void Place(float k)
	{
		// Points are joined by straight segments; real iTween moves along a Catmull-Rom curve
		// through them.
		Vector3 pos = path_[path_.Length - 1];
		float at = total_ * k;
		for (int i = 1; i < path_.Length; ++i)
		{
			if (at <= lengths_[i])
			{
				float seg = lengths_[i] - lengths_[i - 1];
				float f = seg > 0f ? (at - lengths_[i - 1]) / seg : 1f;
				pos = path_[i - 1] + (path_[i] - path_[i - 1]) * f;
				break;
			}
		}
		if (path_.Length == 1) pos = path_[0];
		if (isLocal_) transform.localPosition = pos;
		else transform.position = pos;
	}
}
