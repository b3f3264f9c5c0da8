using UnityEngine;


public enum obb_loader_state_enum {
	unknown,
	fetching,
	loading,
	starting,
	quitting
}

/// <summary>
/// Runs before the first scene. It waits for the main OBB to exist on disk, loads it through the
/// WWW cache, then starts first_scene. Only fetching, loading and starting are ever assigned to
/// state here.
/// </summary>
public class obb_loader_behavior : MonoBehaviour {
	public UILabel status_label;
	public UILabel version_label;

	public string first_scene = "ms initialize";

	private obb_loader_state_enum state;
	private string obbPath;
	private bool _downloadStarted;

	private WWW www;

	private string aja_public_key = "YOUR_GOOGLE_PLAY_PUBLIC_KEY_US_JAPAN";
	private string row_public_key = "YOUR_GOOGLE_PLAY_PUBLIC_KEY_REST_OF_WORLD";

	void Start() {
		// by default, we're on android. easier for testing.
		globals.platform = platform_enum.android_play;
		
		// which package is this?
		if(globals.bundle_id.Contains(".android.ajagplay")) {
			// us/japan
			Debug.Log("US / Japan Google Play Build");
			globals.google_play_public_key = aja_public_key;
		}
		else if(globals.bundle_id.Contains(".android.rowgplay")) {
			// rest of world
			Debug.Log("Rest of World Google Play Build");
			globals.google_play_public_key = row_public_key;
		}
		else {
			// in the editor or some other build (amazon/samsung?) so skip it.
			Debug.LogWarning("Could not detect build locale from bundle id!");
			globals.google_play_public_key = "derp";
		}
		status_label.text = "Initializing...";

		// The key passed here is the one chosen from the bundle id above.
		GooglePlayDownloader.initialize(globals.google_play_public_key);

		// get the obb path
		obbPath = GooglePlayDownloader.GetMainOBBPath(null);

		// check if main obb exist (i.e. is downloaded), otherwise fetch it.
		if(!GooglePlayDownloader.FileExists(obbPath)) {
			// default status messages should be fine at this point
			// so set it here.
			status_label.text = "Downloading...";
			GooglePlayDownloader.FetchOBB();
		}

		// State is set to fetching whether or not a download was started. An OBB that is already
		// present moves to loading on the first Update.
		state = obb_loader_state_enum.fetching;

		if(version_label) {
			version_label.text = globals.version;
		}
	}

	void Update() {
		switch(state) {
		case obb_loader_state_enum.fetching:
			if(GooglePlayDownloader.FileExists(obbPath))
				state = obb_loader_state_enum.loading;
			break;

		case obb_loader_state_enum.loading:
			// The flag starts the WWW request only once; later frames just poll its progress and
			// isDone.
			if(!_downloadStarted) {
				_downloadStarted = true;
				string url = "file://" + obbPath;

				// Cache version 0 means a later load of the same URL with the same version can
				// reuse the cached copy.
				www = WWW.LoadFromCacheOrDownload(url, 0);
			}

			if(www.progress == 0) {
				// e.g. with doublex, it's locked up (no callbacks) while it's decompressing into the cache.
				status_label.text = "Processing...";
			}
			else {
				// progress runs from 0 to 1, so 0.456 shows as "Processing: 45.6%".
				status_label.text = "Processing: " + (www.progress * 100.0f).ToString("0.#") + "%";
			}

			if(www.isDone) {
				if(www.error != null) {
					status_label.text = "Error: " + www.error;
					Debug.Log("Error: " + www.error);
					Application.Quit();
				}
				else {
					status_label.text = "Starting!";

					Application.LoadLevelAsync(first_scene);
					// Leaving loading stops the switch from seeing isDone again, so the level load
					// is requested only once.
					state = obb_loader_state_enum.starting;
				}
			}
			break;
		}
		// The back key quits from any state, including mid-download.
		if(Input.GetKeyDown(KeyCode.Escape))
			Application.Quit();
	}

	void OnApplicationFocus(bool focusStatus) {
		// if the app is fetching the obb and left at a certain point...
		if (focusStatus) {
			// Focus can arrive before Start has set the path.
			if(obbPath == null)
				return;

			// app was focused:
			if(state == obb_loader_state_enum.fetching && !GooglePlayDownloader.FileExists(obbPath)) {
				// play services kills the app if using doublex and cache isn't open. the workaround: quit when leaving download state.
				status_label.text = "Quitting";
				Application.Quit();
			}
		}
	}
}
