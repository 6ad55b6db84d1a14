using System.Text;

namespace ContentGen;

/// <summary>
/// MGFX (version 10, OpenGL profile 0) effects with GLSL inside. Each declares the parameters and techniques
/// given (types: f, v2, v3, v4, M, M[n], t = Texture2D, c = TextureCube); every technique has one pass.
/// Kinds: "sprite" draws SpriteBatch's textured, tinted sprite; "tex:Param" draws Param's texture over the
/// vertex positions as given; "flat:r,g,b,a" draws flat colour, positions moved by xWorld and
/// xViewProjection / xWorldViewProjection where declared; "instanced:r,g,b,a" is flat too, each vertex also moved by
/// the instance's world matrix (rows in TEXCOORD0-3 of the ModelInstance stream) between xWorld and xViewProjection.
/// </summary>
static class Fx
{
	const string Head = "#ifdef GL_ES\nprecision highp float;\nprecision mediump int;\n#endif\n";
	const string Fixup = "\tgl_Position.y = gl_Position.y * posFixup.y;\n\tgl_Position.xy += posFixup.zw * gl_Position.ww;\n\tgl_Position.z = gl_Position.z * 2.0 - gl_Position.w;\n";

	record Param(string Name, string Type);

	public static void File(string asset, string kind, string techniques, string parameters)
	{
		var x = new Xnb();
		Write(x, kind, techniques, parameters);
		x.Save(asset);
	}

	/// <summary>Writes the effect as an object read by EffectReader (also used inside models).</summary>
	public static void Write(Xnb x, string kind, string techniques, string parameters)
	{
		var bytes = Build(kind, techniques.Split(' ', StringSplitOptions.RemoveEmptyEntries),
			parameters.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split(':')).Select(p => new Param(p[0], p[1])).ToList());
		var b = x.Obj(Xnb.CR + "EffectReader");
		b.Write(bytes.Length); b.Write(bytes);
	}

	static byte[] Build(string kind, string[] techniques, List<Param> ps)
	{
		if (kind == "sprite" && !ps.Any(p => p.Type == "t")) ps.Add(new Param("Texture", "t"));
		int Index(string n) => ps.FindIndex(p => p.Name == n);

		// Vertex shader uniforms: matrices used for the position, as vec4 rows of the transposed matrix.
		var mats = new List<string>();
		if (kind == "sprite") mats.Add("MatrixTransform");
		else if (!kind.StartsWith("tex:"))
			foreach (var n in new[] { "xWorld", "xWorldViewProjection", "xViewProjection" })
				if (Index(n) >= 0 && ps[Index(n)].Type == "M" && !(n == "xViewProjection" && mats.Contains("xWorldViewProjection"))) mats.Add(n);

		// Grids drawn relative to xWorldPosition (ground, water) are moved by it first.
		bool offset = mats.Count > 0 && Index("xWorldPosition") >= 0 && ps[Index("xWorldPosition")].Type == "v3";
		int vectors = mats.Count * 4 + (offset ? 1 : 0);

		bool instanced = kind.StartsWith("instanced:");
		var attributes = new List<(string Name, byte Usage, byte Index)> { ("vs_v0", 0, 0), ("vs_v1", 1, 0), ("vs_v2", 2, 0) };
		if (instanced) for (byte i = 1; i < 4; i++) attributes.Add(("vs_v" + (i + 2), 2, i));

		var vs = new StringBuilder(Head);
		if (vectors > 0) vs.Append("uniform vec4 vs_uniforms_vec4[" + vectors + "];\n");
		vs.Append("uniform vec4 posFixup;\n");
		foreach (var a in attributes) vs.Append("attribute vec4 " + a.Name + ";\n");
		vs.Append("varying vec4 vFrontColor;\nvarying vec4 vTexCoord0;\nvoid main()\n{\n\tvec4 p = vs_v0;\n");
		if (offset) vs.Append("\tp.xyz += vs_uniforms_vec4[" + mats.Count * 4 + "].xyz;\n");
		for (int m = 0; m < mats.Count; m++)
		{
			string c(int i) => "vs_uniforms_vec4[" + (m * 4 + i) + "]";
			if (instanced && mats[m] != "xWorld") vs.Append("\tp = p.x * vs_v2 + p.y * vs_v3 + p.z * vs_v4 + p.w * vs_v5;\n");
			vs.Append($"\tp = vec4(dot(p, {c(0)}), dot(p, {c(1)}), dot(p, {c(2)}), dot(p, {c(3)}));\n");
		}
		vs.Append("\tgl_Position = p;\n\tvFrontColor = vs_v1;\n\tvTexCoord0 = vs_v2;\n").Append(Fixup).Append("}\n");

		var fs = new StringBuilder(Head.Replace("highp", "mediump"));
		int sampled = -1;
		fs.Append("varying vec4 vFrontColor;\nvarying vec4 vTexCoord0;\n");
		if (kind == "sprite" || kind.StartsWith("tex:"))
		{
			sampled = kind == "sprite" ? ps.FindIndex(p => p.Type == "t") : Index(kind[4..]);
			fs.Append("uniform sampler2D ps_s0;\nvoid main()\n{\n\tgl_FragColor = texture2D(ps_s0, vTexCoord0.xy)");
			fs.Append(kind == "sprite" ? " * vFrontColor;\n}\n" : ";\n}\n");
		}
		else
			fs.Append("void main()\n{\n\tgl_FragColor = vec4(" + kind[(kind.IndexOf(':') + 1)..] + ");\n}\n");

		var ms = new MemoryStream();
		var w = new BinaryWriter(ms);
		// constant buffers
		w.Write(vectors > 0 ? 1 : 0);
		if (vectors > 0)
		{
			w.Write("vs_uniforms_vec4"); w.Write((short)(vectors * 16)); w.Write(mats.Count + (offset ? 1 : 0));
			for (int m = 0; m < mats.Count; m++) { w.Write(Index(mats[m])); w.Write((ushort)(m * 64)); }
			if (offset) { w.Write(Index("xWorldPosition")); w.Write((ushort)(mats.Count * 64)); }
		}
		// shaders: 0 = vertex, 1 = pixel
		w.Write(2);
		w.Write(true); Bytes(w, vs.ToString());
		w.Write((byte)0);
		w.Write((byte)(vectors > 0 ? 1 : 0)); if (vectors > 0) w.Write((byte)0);
		w.Write((byte)attributes.Count);
		foreach (var a in attributes) { w.Write(a.Name); w.Write(a.Usage); w.Write(a.Index); w.Write((short)0); }
		w.Write(false); Bytes(w, fs.ToString());
		if (sampled >= 0) { w.Write((byte)1); w.Write((byte)0); w.Write((byte)0); w.Write((byte)0); w.Write(false); w.Write("ps_s0"); w.Write((byte)sampled); }
		else w.Write((byte)0);
		w.Write((byte)0);
		w.Write((byte)0);
		// parameters
		w.Write(ps.Count);
		foreach (var p in ps) WriteParam(w, p.Name, p.Type);
		// techniques
		w.Write(techniques.Length);
		foreach (var t in techniques)
		{
			w.Write(t); w.Write(0);
			w.Write(1); w.Write("P0"); w.Write(0); w.Write(0); w.Write(1);
			w.Write(false); w.Write(false); w.Write(false);
		}
		w.Write(0x5846474D);
		w.Flush();
		var body = ms.ToArray();

		var o = new MemoryStream();
		var ow = new BinaryWriter(o);
		ow.Write(0x5846474D); ow.Write((byte)10); ow.Write((byte)0);
		int key = unchecked((int)2166136261);
		foreach (var by in body) key = unchecked((key ^ by) * 16777619);
		ow.Write(key); ow.Write(body);
		return o.ToArray();
	}

	static void Bytes(BinaryWriter w, string s) { var b = Encoding.ASCII.GetBytes(s); w.Write(b.Length); w.Write(b); }

	static void WriteParam(BinaryWriter w, string name, string type)
	{
		int n = 0;
		if (type.StartsWith("M[")) { n = int.Parse(type[2..^1]); type = "M"; }
		(byte cls, byte typ, byte rows, byte cols) = type switch
		{
			"f" => ((byte)0, (byte)3, (byte)1, (byte)1),
			"v2" => ((byte)1, (byte)3, (byte)1, (byte)2),
			"v3" => ((byte)1, (byte)3, (byte)1, (byte)3),
			"v4" => ((byte)1, (byte)3, (byte)1, (byte)4),
			"M" => ((byte)2, (byte)3, (byte)4, (byte)4),
			"t" => ((byte)3, (byte)7, (byte)0, (byte)0),
			"c" => ((byte)3, (byte)9, (byte)0, (byte)0),
			_ => throw new Exception("parameter type " + type)
		};
		w.Write(cls); w.Write(typ); w.Write(name); w.Write(""); w.Write(0); w.Write(rows); w.Write(cols);
		w.Write(n);
		for (int i = 0; i < n; i++) WriteParam(w, "", type);
		w.Write(0);
		if (n == 0 && typ == 3) for (int i = 0; i < rows * cols; i++) w.Write(type == "M" && i % 5 == 0 ? 1f : 0f);
	}
}
