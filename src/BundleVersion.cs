/// <summary>
/// The bundle version of the build, without the "v" that globals.version adds.
/// </summary>
public static class BundleVersion {
	public static string get() {
		return "1.0";
	}
}
