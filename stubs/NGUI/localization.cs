// UI kit stand-in (NGUI 2.x): Localization and UILocalize. Languages are TextAssets of `key = value`
// lines named after their language; the one instance in the scene is kept across loads.
using System.Collections.Generic;
using UnityEngine;

public class Localization : MonoBehaviour
{
	static Localization _instance;
	public TextAsset[] languages;
	string _language;
	Dictionary<string, string> _values = new Dictionary<string, string>();

	public static Localization instance
	{
		get
		{
			if (!_instance)
			{
				_instance = (Localization)FindObjectOfType(typeof(Localization));
				if (!_instance)
					_instance = new GameObject("_Localization").AddComponent<Localization>();
			}
			return _instance;
		}
	}

	void Awake()
	{
		if (_instance && _instance != this)
		{
			Destroy(gameObject);
			return;
		}
		_instance = this;
		DontDestroyOnLoad(gameObject);
		if (string.IsNullOrEmpty(_language) && languages.Length > 0)
			currentLanguage = languages[0].name;
	}

	/// <summary>Selects a loaded language by name; a name with no loaded language changes nothing.</summary>
	public string currentLanguage
	{
		get { return _language; }
		set
		{
			foreach (TextAsset asset in languages)
			{
				if (asset == null || asset.name != value)
					continue;
				_language = value;
				_values.Clear();
				foreach (string line in asset.text.Split('\n'))
				{
					int eq = line.IndexOf('=');
					if (eq > 0)
						_values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
				}
				foreach (UILocalize l in (Object[])FindObjectsOfType(typeof(UILocalize)))
					l.localize();
				return;
			}
		}
	}

	/// <summary>The current language's value, or the key itself when it has none.</summary>
	public string Get(string key)
	{
		string v;
		return key != null && _values.TryGetValue(key, out v) ? v : key;
	}
}

public class UILocalize : MonoBehaviour
{
	[SerializeField] string _key;

	public string key
	{
		get { return _key; }
		set { _key = value; localize(); }
	}

	void Start() { localize(); }

	internal void localize()
	{
		UILabel label = GetComponent<UILabel>();
		if (label && !string.IsNullOrEmpty(_key))
			label.text = Localization.instance.Get(_key);
	}
}
