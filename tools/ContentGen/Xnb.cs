using System.Reflection;

namespace ContentGen;

/// <summary>Type names and enum values taken from the built game assembly, so content follows the final enum order.</summary>
static class Game
{
	public static Assembly Asm;
	public static readonly List<string> Warnings = new();
	static Type[] _types;

	public static Type Find(string name)
	{
		if (_types == null)
		{
			try { _types = Asm.GetTypes(); }
			catch (ReflectionTypeLoadException e) { _types = e.Types.Where(t => t != null).ToArray(); }
		}
		var types = _types;
		return types.FirstOrDefault(t => t.FullName == name) ?? types.FirstOrDefault(t => t.Name == name)
			?? throw new Exception("type " + name + " not in " + Asm.GetName().Name);
	}

	/// <summary>Assembly-qualified name of a game type, as the XNB reader table names it.</summary>
	public static string Q(string name) { var t = Find(name); return t.FullName + ", " + t.Assembly.GetName().Name; }

	public static bool Has(string enumType, string member) => Enum.GetNames(Find(enumType)).Contains(member);

	public static int E(string enumType, string member) => Convert.ToInt32(Enum.Parse(Find(enumType), member));

	public static void Warn(string s) { if (!Warnings.Contains(s)) Warnings.Add(s); }
}

/// <summary>Writes one MonoGame XNB file (uncompressed, DesktopGL, version 5).</summary>
class Xnb
{
	public const string CR = "Microsoft.Xna.Framework.Content.";
	public const string Sys = ", System.Private.CoreLib";
	public const string Mg = ", MonoGame.Framework";
	public const string String = "System.String" + Sys, Int32 = "System.Int32" + Sys, Single = "System.Single" + Sys;
	public const string Vector2 = "Microsoft.Xna.Framework.Vector2" + Mg, Vector3 = "Microsoft.Xna.Framework.Vector3" + Mg, Vector4 = "Microsoft.Xna.Framework.Vector4" + Mg;

	readonly List<string> _readers = new();
	readonly MemoryStream _body = new();
	public readonly BinaryWriter W;
	int _shared;

	public Xnb() { W = new BinaryWriter(_body); }

	/// <summary>Index (1-based) of a reader in the table, adding it when new.</summary>
	public int Reader(string name)
	{
		int i = _readers.IndexOf(name);
		if (i < 0) { _readers.Add(name); i = _readers.Count - 1; }
		return i + 1;
	}

	/// <summary>Starts an object read through ReadObject: the reader's index; the caller writes the payload.</summary>
	public BinaryWriter Obj(string reader) { W.Write7BitEncodedInt(Reader(reader)); return W; }

	public void Null() => W.Write7BitEncodedInt(0);

	public static string Generic(string reader, params string[] args) => CR + reader + "`" + args.Length + "[" + string.Join(",", args.Select(a => "[" + a + "]")) + "]";

	/// <summary>Reader of a value type element, written raw: only registered in the table.</summary>
	public string ValueReader(string type) => type switch
	{
		Int32 => CR + "Int32Reader", Single => CR + "SingleReader", Vector2 => CR + "Vector2Reader",
		Vector3 => CR + "Vector3Reader", Vector4 => CR + "Vector4Reader",
		_ => null
	};

	public void Str(string s) { Obj(CR + "StringReader").Write(s); }
	public void Int(int v) { Obj(CR + "Int32Reader").Write(v); }
	public void Float(float v) { Obj(CR + "SingleReader").Write(v); }
	public void V(params float[] v) { Obj(CR + "Vector" + v.Length + "Reader"); foreach (var f in v) W.Write(f); }
	public void Raw(params float[] v) { foreach (var f in v) W.Write(f); }

	/// <summary>An enum stored through EnumReader (value types are written raw inside collections).</summary>
	public string Enum(string enumType)
	{
		string q = Game.Q(enumType), r = Generic("EnumReader", q);
		Reader(r); Reader(CR + "Int32Reader");
		return q;
	}

	/// <summary>A List&lt;T&gt; object; item writes each element (with its own type index when T is a reference type).</summary>
	public void List<T>(string elementType, IList<T> items, Action<T> item)
	{
		var vr = ValueReader(elementType);
		if (vr != null) Reader(vr);
		Obj(Generic("ListReader", elementType)).Write(items.Count);
		foreach (var x in items) item(x);
	}

	/// <summary>A Dictionary&lt;K,V&gt; object; value-type keys/values are raw, reference ones carry a type index.</summary>
	public void Dict<T>(string keyType, string valueType, IList<T> items, Action<T> key, Action<T> value)
	{
		foreach (var t in new[] { keyType, valueType }) { var vr = ValueReader(t); if (vr != null) Reader(vr); }
		Obj(Generic("DictionaryReader", keyType, valueType)).Write(items.Count);
		foreach (var x in items) { key(x); value(x); }
	}

	/// <summary>Counts a shared resource (written after the primary object, in the same order as referenced).</summary>
	public int Shared() => ++_shared;

	public static readonly List<string> Written = new();
	public static string ContentDir;

	/// <summary>Writes the file for an asset name as the code spells it (backslashes become '/').</summary>
	public void Save(string asset)
	{
		string path = Path.GetFullPath(Path.Combine(ContentDir, asset.Replace('\\', '/') + ".xnb"));
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		var head = new MemoryStream();
		var h = new BinaryWriter(head);
		h.Write7BitEncodedInt(_readers.Count);
		foreach (var r in _readers) { h.Write(r); h.Write(0); }
		h.Write7BitEncodedInt(_shared);
		W.Flush();
		using var f = new BinaryWriter(File.Create(path));
		f.Write("XNBd"u8.ToArray());
		f.Write((byte)5); f.Write((byte)0);
		f.Write((int)(10 + head.Length + _body.Length));
		f.Write(head.ToArray()); f.Write(_body.ToArray());
		Written.Add(asset);
	}
}
