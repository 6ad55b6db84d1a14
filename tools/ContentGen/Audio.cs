/*
 * Writes silent audio as raw binary files: XACT engine settings, wave banks holding one 0.1 s
 * silent wave, sound banks whose cues all play that wave, and SoundEffect XNBs. Engine and
 * SoundBank reserve zeroed offset tables, write their sections, then seek back and fill in the
 * recorded positions. A sound bank finds its wave bank through the 64-byte name both store, and
 * its category by index into the engine's category list.
 */
using System.Text;

namespace ContentGen;

/// <summary>Silent XACT engine settings, wave banks and sound banks (as MonoGame's AudioEngine/WaveBank/SoundBank read them), and silent SoundEffects.</summary>
static class Audio
{
	/// <summary>
	/// 2,205 samples at 22,050 Hz is 0.1 s, 4,410 bytes as 16-bit mono.
	/// </summary>
	const int Rate = 22050, Samples = 2205;
	const byte ZeroDecibels = 180;

	/// <summary>Engine settings: categories Global, Default and the given ones; cue variables (public) of the given names.</summary>
	public static void Engine(string path, string[] categories, string[] cueVariables)
	{
		// Global and Default take indices 0 and 1, so given categories start at 2; sound banks
		// refer to categories by these indices.
		var cats = new[] { "Global", "Default" }.Concat(categories).ToArray();
		var ms = new MemoryStream(); var w = new BinaryWriter(ms);
		w.Write("XGSF"u8.ToArray()); w.Write((ushort)46); w.Write((ushort)42); w.Write((ushort)0); w.Write(0); w.Write(0); w.Write((byte)1);
		w.Write((ushort)cats.Length); w.Write((ushort)cueVariables.Length); w.Write((ushort)0); w.Write((ushort)0);
		w.Write((ushort)0); w.Write((ushort)0); w.Write((ushort)0);
		// Eleven zero offsets are reserved here and overwritten at the end, once each section's
		// position is known.
		long offsets = ms.Position;
		for (int i = 0; i < 11; i++) w.Write(0);
		uint catsAt = (uint)ms.Position;
		foreach (var c in cats) { w.Write((byte)255); w.Write((ushort)0); w.Write((ushort)0); w.Write((byte)0); w.Write((ushort)0); w.Write(ZeroDecibels); w.Write((byte)2); }
		uint varsAt = (uint)ms.Position;
		foreach (var v in cueVariables) { w.Write((byte)5); w.Write(1f); w.Write(0f); w.Write(100f); }
		uint catNames = (uint)ms.Position;
		foreach (var c in cats) { w.Write(Encoding.ASCII.GetBytes(c)); w.Write((byte)0); }
		uint varNames = (uint)ms.Position;
		foreach (var v in cueVariables) { w.Write(Encoding.ASCII.GetBytes(v)); w.Write((byte)0); }
		ms.Position = offsets;
		foreach (var o in new uint[] { catsAt, varsAt, 0, 0, 0, 0, catNames, varNames, 0, 0, 0 }) w.Write(o);
		Save(path, ms);
	}

	/// <summary>A wave bank holding one short silent mono 16-bit PCM wave.</summary>
	public static void WaveBank(string path, string bankName)
	{
		var ms = new MemoryStream(); var w = new BinaryWriter(ms);
		// dataAt 52, metaAt 52 + 84 = 136, playAt 136 + 24 = 160, and 2,205 × 2 = 4,410 data
		// bytes; 84 is the size of the bank-data record written below.
		int dataAt = 52, metaAt = dataAt + 4 + 4 + 64 + 12, playAt = metaAt + 24, bytes = Samples * 2;
		w.Write("WBND"u8.ToArray()); w.Write(44); w.Write(44);
		w.Write(dataAt); w.Write(metaAt - dataAt);
		w.Write(metaAt); w.Write(24);
		w.Write(0); w.Write(0);
		w.Write(0); w.Write(0);
		w.Write(playAt); w.Write(bytes);
		w.Write(0); w.Write(1); Fixed(w, bankName, 64); w.Write(24); w.Write(0); w.Write(4);
		w.Write(Samples << 4);
		// Mini-format bit fields: codec 0 (PCM), 1 channel, the sample rate from bit 5, and block
		// alignment 2 from bit 23.
		w.Write(0 | 1 << 2 | Rate << 5 | 2 << 23);
		w.Write(0); w.Write(bytes); w.Write(0); w.Write(0);
		w.Write(new byte[bytes]);
		Save(path, ms);
	}

	/// <summary>A sound bank whose cues (simple cues, in the given category) all play the silent wave of one wave bank.</summary>
	public static void SoundBank(string path, string waveBankName, int category, IList<string> cues)
	{
		var ms = new MemoryStream(); var w = new BinaryWriter(ms);
		// Each name ends in a zero byte, e.g. cues A and BC give "A\0BC\0", 5 bytes.
		var names = Encoding.ASCII.GetBytes(string.Join("\0", cues) + "\0");
		w.Write("SDBK"u8.ToArray()); w.Write((ushort)43); w.Write((ushort)46); w.Write((ushort)0); w.Write(0); w.Write(0); w.Write((byte)1);
		w.Write((ushort)cues.Count); w.Write((ushort)0); w.Write((ushort)0); w.Write((ushort)cues.Count);
		w.Write((byte)1); w.Write((ushort)1); w.Write((ushort)names.Length); w.Write((ushort)0);
		long offsets = ms.Position;
		for (int i = 0; i < 10; i++) w.Write(0);
		uint soundAt = (uint)ms.Position;
		w.Write((byte)0); w.Write((ushort)category); w.Write(ZeroDecibels); w.Write((short)0); w.Write((byte)0); w.Write((ushort)0);
		w.Write((ushort)0); w.Write((byte)0);
		uint cuesAt = (uint)ms.Position;
		// Each cue points at the one sound at soundAt, so all of them play the same silent wave.
		foreach (var _ in cues) { w.Write((byte)4); w.Write(soundAt); }
		uint namesAt = (uint)ms.Position;
		w.Write(names);
		uint bankNamesAt = (uint)ms.Position;
		// 64 zero-padded bytes matching the name WaveBank stores, so the bank is found by name.
		Fixed(w, waveBankName, 64);
		ms.Position = offsets;
		foreach (var o in new uint[] { cuesAt, 0, namesAt, 0, 0, 0, bankNamesAt, 0, 0, soundAt }) w.Write(o);
		Save(path, ms);
	}

	/// <summary>A silent SoundEffect XNB (WAVEFORMATEX PCM mono 16-bit).</summary>
	public static void SoundEffect(string asset)
	{
		var x = new Xnb();
		var b = x.Obj(Xnb.CR + "SoundEffectReader");
		b.Write(18); b.Write((short)1); b.Write((short)1); b.Write(Rate); b.Write(Rate * 2); b.Write((short)2); b.Write((short)16); b.Write((short)0);
		b.Write(Samples * 2); b.Write(new byte[Samples * 2]);
		// Loop start 0, a loop of all samples, and duration 2,205 × 1,000 / 22,050 = 100 ms.
		b.Write(0); b.Write(Samples); b.Write(Samples * 1000 / Rate);
		x.Save(asset);
	}

	/// <summary>
	/// Zero-pads to n bytes; a longer name makes CopyTo throw.
	/// </summary>
	static void Fixed(BinaryWriter w, string s, int n) { var b = new byte[n]; Encoding.ASCII.GetBytes(s).CopyTo(b, 0); w.Write(b); }

	static void Save(string path, MemoryStream ms)
	{
		// Backslashes become slashes under the parent of Xnb.ContentDir, e.g.
		// AudioContent\Audio\Music.xwb lands at ContentDir/../AudioContent/Audio/Music.xwb; the
		// path as given is what goes into Xnb.Written.
		string full = Path.GetFullPath(Path.Combine(Xnb.ContentDir, "..", path.Replace('\\', '/')));
		Directory.CreateDirectory(Path.GetDirectoryName(full));
		File.WriteAllBytes(full, ms.ToArray());
		Xnb.Written.Add(path);
	}
}
