/*
 * Loads the built game assembly from the given directory, sends XNB output to its Content folder,
 * then runs each content step in listed order. A failing step is logged with its exception and
 * counted, and later steps still run. Warnings that Game collected are printed afterwards, then
 * the count of files written.
 */
using System.Reflection;
using System.Runtime.Loader;

namespace ContentGen;

/// <summary>
/// Writes every file the game loads into &lt;game output&gt;/Content (and the XACT files into &lt;game output&gt;/AudioContent).
/// Usage: ContentGen &lt;game output directory holding Belmerio.dll&gt;
/// </summary>
static class Program
{
	static int Main(string[] args)
	{
		if (args.Length != 1) { Console.Error.WriteLine("usage: ContentGen <game output directory>"); return 2; }
		string dir = Path.GetFullPath(args[0]);
		// Dependencies of the game assembly are looked up beside it by simple name; a missing file
		// returns null, so normal load failure follows.
		AssemblyLoadContext.Default.Resolving += (c, n) =>
		{
			var p = Path.Combine(dir, n.Name + ".dll");
			return File.Exists(p) ? c.LoadFromAssemblyPath(p) : null;
		};
		// Game.Find reads this assembly's types on first use, so it must be set before any step
		// runs.
		Game.Asm = Assembly.LoadFrom(Path.Combine(dir, "Belmerio.dll"));
		Xnb.ContentDir = Path.Combine(dir, "Content");

		var steps = new (string, Action)[]
		{
			("textures", Assets.Textures), ("fonts", Assets.Fonts), ("effects", Assets.Effects), ("models", Assets.Models),
			("audio", Assets.AudioFiles), ("settings", Data.Settings), ("materials", Data.Materials), ("meta-models", Data.Models), ("menus", Data.Menus),
			("environmental states", Data.EnvironmentalStates), ("visual effects", Data.VisualEffects),
			("cut-scenes", Data.CutScenes), ("world", Data.World), ("entities", Data.Entities),
		};
		int failed = 0;
		foreach (var (name, step) in steps)
		{
			try { step(); }
			catch (Exception e) { failed++; Console.Error.WriteLine("ContentGen: " + name + " failed: " + e); }
		}
		foreach (var w in Game.Warnings) Console.WriteLine("ContentGen: warning: " + w);
		Console.WriteLine("ContentGen: " + Xnb.Written.Count + " files written to " + dir);
		return 0;
	}
}
