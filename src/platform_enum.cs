/// <summary>
/// Target store platform: iOS or one of three Android variants.
/// </summary>
public enum platform_enum
{
	ios,
	android_play,
	android_amazon,
	android_generic,
}
