// Test helpers: a fresh engine, fresh game statics and stand-ins for each test, and the scene
// objects several jobs' scenes hold.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class engine_test : IDisposable
{
	static readonly Dictionary<FieldInfo, object> _initial = new Dictionary<FieldInfo, object>();

	/// <summary>The statics as a new process has them, read before any test runs.</summary>
	static engine_test()
	{
		foreach (Type marker in new Type[] { typeof(globals), typeof(Localization), typeof(GoogleIAB), typeof(GameObject) })
			foreach (Type t in marker.Assembly.GetTypes())
				if (!t.IsGenericTypeDefinition)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsLiteral && !f.IsInitOnly)
							_initial[f] = f.GetValue(null);
	}

	protected engine_test()
	{
		restart();
	}

	/// <summary>A new process: a fresh engine and the statics as they start.</summary>
	protected static void restart()
	{
		host.reset();
		foreach (KeyValuePair<FieldInfo, object> pair in _initial)
			pair.Key.SetValue(null, copy(pair.Value));
		AndroidJavaObject.values["getPackageName"] = "com.game";
		UnityEngine.Random.seed = 1;
	}

	static object copy(object v)
	{
		if (v is Array)
			return ((Array)v).Clone();
		if (v != null && v.GetType().IsGenericType && (v is IList || v is IDictionary))
			return Activator.CreateInstance(v.GetType(), v);
		return v;
	}

	public void Dispose() { host.reset(); }

	protected static void no_errors()
	{
		Assert.True(host.errors.Count == 0, string.Join("\n", host.errors));
	}
}
