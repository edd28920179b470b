/// <summary>
/// Target platform builds and login methods, as two separate sets numbered from zero.
/// </summary>
public enum PlatformType
{
    Dummy = 0,
    ND91IOS = 1,
    ND91Android = 2,
    PPIOS = 3,
    APPSTORE = 4,
    GooglePlay = 5,
    VelneViaIOS = 6,
    VelneViaAndroid = 7,
}

public enum PlatformLoginType
{
    None = 0,
    System = 1,
    Facebook = 2,
    ND = 3,
}
