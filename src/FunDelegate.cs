/*
 * Callback signatures taking nothing, a bool, or a JsonValue.
 */
using MiniJson;

/// <summary>
/// 通用的回调委托
/// </summary>
namespace FunDelegate
{
	public delegate void VoidDelegate();

	public delegate void BoolDelegate(bool value);

	public delegate void JsonDelegate(JsonValue json);
}
