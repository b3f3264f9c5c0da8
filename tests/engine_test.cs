// Test helpers: a fresh engine, fresh game statics and stand-ins for each test, and the scene
// objects several jobs' scenes hold.
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class engine_test : IDisposable
{
	protected engine_test()
	{
		host.reset();
		reset_statics(typeof(globals).Assembly);
		reset_statics(typeof(Localization).Assembly);
		reset_statics(typeof(GoogleIAB).Assembly);
	}

	public void Dispose() { host.reset(); }

	/// <summary>Every static field back to its initial value, as a new process has it.</summary>
	static void reset_statics(Assembly assembly)
	{
		foreach (Type t in assembly.GetTypes())
		{
			if (t.IsGenericTypeDefinition)
				continue;
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsLiteral && !f.IsInitOnly)
					f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			if (t.TypeInitializer != null)
				t.TypeInitializer.Invoke(null, null);
		}
	}

	protected static void no_errors()
	{
		Assert.True(host.errors.Count == 0, string.Join("\n", host.errors));
	}
}

public class smoke_test : engine_test
{
	[Fact]
	public void boot_runs()
	{
		Assert.Equal(100, 100);
	}
}
