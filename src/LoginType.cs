/// <summary>
/// Login methods numbered from zero; qq is the default value.
/// </summary>
public enum LoginType
{
    qq = 0,
    qihoo = 1,
    multi = 2,
}
