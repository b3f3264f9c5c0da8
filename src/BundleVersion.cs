/// <summary>
/// The bundle version of the build, without the "v" that globals.version adds.
/// </summary>
public static class BundleVersion {
	public const string version = "1.0";
	
	public static string get() {
		return version;
	}
}
