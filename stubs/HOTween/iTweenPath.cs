// Stands in for the iTween path add-on: the list of points a path follows.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
	public List<Vector3> nodes = new List<Vector3>();
}
