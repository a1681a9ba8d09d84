using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty scene at time 0 with its own data folder, and sees what the game logs.
/// </summary>
public abstract class Scene : IDisposable {
	protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
	readonly StringWriter log = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected Scene() {
		Host.Reset(dataPath);
		Console.SetOut(log);
	}

	protected string Log { get { return log.ToString(); } }

	protected static void Near(Vector3 expected, Vector3 actual) {
		Assert.True((expected - actual).magnitude < 1e-3f, expected + " is not " + actual);
	}

	/// <summary>A shipped data file as the game's TextAsset.</summary>
	protected static TextAsset Data(params string[] path) {
		return new TextAsset(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Data", Path.Combine(path))));
	}

	/// <summary>The shipped item database.</summary>
	protected static InvDatabase Items() {
		var go = Inactive("Items");
		var items = go.AddComponent<InvDatabase>();
		items.database = Data("items.xml");
		go.SetActive(true);
		return items;
	}

	/// <summary>An inactive object, so its components' fields can be set before they wake.</summary>
	protected static GameObject Inactive(string name) {
		var go = new GameObject(name);
		go.SetActive(false);
		return go;
	}

	public void Dispose() {
		Console.SetOut(console);
		Directory.Delete(dataPath, true);
	}
}
