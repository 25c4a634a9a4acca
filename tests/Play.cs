using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in engine and the scripts keep their state in statics: one test at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// A launch of the example's scene on a PlayerPrefs file of its own, played with typed lines as a
/// player types them.
/// </summary>
public sealed class Play : IDisposable
{
	public readonly string Prefs = Path.Combine (Path.GetTempPath (), "duck-" + Guid.NewGuid () + ".prefs");
	public Scene Scene;

	/// <summary>Launches (or relaunches) the program; the lines are saved PlayerPrefs, such as "teachover=1".</summary>
	public Play Launch (params string[] saved)
	{
		if (saved.Length > 0)
			File.WriteAllLines (Prefs, saved);
		Scene = Scene.Load (Prefs, 1);
		return this;
	}

	/// <summary>A returning player's game: past the curtain, Ready/Go and the two offer panels.</summary>
	public Play Playing (params string[] saved)
	{
		Launch (saved.Length > 0 ? saved : new[] { "teachover=1" });
		Do ("click Start_OnClick", "wait 4", "click youhui_close", "click tejia_close", "wait 0.1");
		return this;
	}

	/// <summary>Pause, Home, and the same player's next game.</summary>
	public Play NextGame ()
	{
		Do ("click PauseOnClick", "click HomeOnClick", "wait 3", "click Start_OnClick", "wait 4.5", "click youhui_close", "click tejia_close", "wait 0.1");
		return this;
	}

	/// <summary>Runs typed lines; returns what they printed.</summary>
	public string Do (params string[] lines)
	{
		var output = new StringWriter ();
		foreach (var line in lines)
			Program.Execute (Scene, line, output);
		return output.ToString ();
	}

	/// <summary>The value of one `show` line.</summary>
	public string Show (string name)
	{
		foreach (var line in Scene.Show ().Split ('\n'))
			if (line.StartsWith (name + ": "))
				return line.Substring (name.Length + 2).TrimEnd ('\r');
		throw new ArgumentException ("show has no line " + name);
	}

	/// <summary>The components T of the active objects.</summary>
	public static T[] Live<T> () where T : Component
	{
		return Engine.Objects.Where (o => o.activeInHierarchy).Select (o => o.GetComponent<T> ()).Where (c => c != null).ToArray ();
	}

	public void Dispose ()
	{
		Assert.Equal (0, Engine.Errors);
		File.Delete (Prefs);
	}
}
