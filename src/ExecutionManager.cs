/*
 * Keeps one lazily created instance holding a queue of actions; Init and Clear both empty it, and
 * HasTask reports whether it still holds any.
 */
using System.Collections.Generic;

/// <summary>
/// 待执行的网络任务队列：Init开始接收，Clear丢弃全部，HasTask判断是否还有未完成的任务
/// (等待层在没有任务时关闭)
/// </summary>
public class ExecutionManager
{
	private static ExecutionManager instance_ = null;

	private Queue<System.Action> tasks_ = new Queue<System.Action>();

	public static ExecutionManager GetInstance()
	{
		if (instance_ == null)
		{
			instance_ = new ExecutionManager();
		}
		return instance_;
	}

	public void Init()
	{
		tasks_.Clear();
	}

	public void Clear()
	{
		tasks_.Clear();
	}

	public bool HasTask()
	{
		return tasks_.Count > 0;
	}
}
