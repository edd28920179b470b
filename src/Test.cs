/*
 * Keeps a list of parameterless delegates and, in Update, invokes every non-null one once per
 * frame in the order they were added; entries are never removed.
 */
using UnityEngine;
using System.Collections.Generic;

public class Test : MonoBehaviour {

	/// <summary>
	/// Test的static函数
	/// </summary>
	private static Test instance_ = null;
	void Awake(){
		instance_ = this;
	}

	public static Test GetInstance(){
		return instance_;
	}

	//所以要调用的函数
	public delegate void TestDeleagete ();
	public  List<TestDeleagete> list = new List<TestDeleagete>();
	public void  AddFunc(TestDeleagete func)
	{
		list.Add(func);
	}

	void Update()
	{
		foreach (var fun in list)
		{
			if(fun != null)
			{
				if(fun.Target != null)
				{
					MonoBehaviour bh = fun.Target as MonoBehaviour;
					// Exact type comparison, so a script deriving from MonoBehaviour takes the
					// else branch. A null Target, or a null gameObject here, falls through to the
					// final call.
					if(fun.Target.GetType() == typeof(MonoBehaviour))
					{
						
						if(bh.gameObject != null)
						{
							Debug.Log("Test Func");
							fun();
							continue;
						}
					}
					else
					{
						Debug.Log("Test Func 2 ");
						fun();
						continue;
					}
				}
				Debug.Log("Test Func 3 ");
				fun();
				
			}
		}
	}
}
