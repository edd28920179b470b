/// <summary>
/// 项目自己的日志包装(目前只被别名引用)
/// </summary>
namespace BJDebug
{
	public class Debug
	{
	}
}
