using StbTrueTypeSharp;

namespace ContentGen;

/// <summary>Textures, fonts and models.</summary>
static class Gfx
{
	/// <summary>A Color (RGBA) texture with one level; fill gives each texel.</summary>
	public static void Texture(string asset, int w, int h, uint rgba) => Texture(asset, w, h, Fill(w, h, rgba));

	public static byte[] Fill(int w, int h, uint rgba)
	{
		var px = new byte[w * h * 4];
		for (int i = 0; i < px.Length; i += 4)
		{ px[i] = (byte)(rgba >> 24); px[i + 1] = (byte)(rgba >> 16); px[i + 2] = (byte)(rgba >> 8); px[i + 3] = (byte)rgba; }
		return px;
	}

	public static void Texture(string asset, int w, int h, byte[] px)
	{
		var x = new Xnb();
		WriteTexture(x, w, h, px);
		x.Save(asset);
	}

	static void WriteTexture(Xnb x, int w, int h, byte[] px)
	{
		var b = x.Obj(Xnb.CR + "Texture2DReader");
		b.Write(0); b.Write(w); b.Write(h); b.Write(1); b.Write(px.Length); b.Write(px);
	}

	public static void Cube(string asset, int size, uint rgba)
	{
		var x = new Xnb();
		var b = x.Obj(Xnb.CR + "TextureCubeReader");
		b.Write(0); b.Write(size); b.Write(1);
		var px = Fill(size, size, rgba);
		for (int f = 0; f < 6; f++) { b.Write(px.Length); b.Write(px); }
		x.Save(asset);
	}

	public class Glyph { public char C; public int W, H, X0, Y0, Advance; public byte[] Alpha; public int TexX, TexY, Pad; }

	public class Font { public List<Glyph> Glyphs = new(); public int LineSpacing; public char? Default = '?'; }

	const string TTF = "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf";
	static StbTrueType.stbtt_fontinfo _ttf;

	/// <summary>Rasterizes the characters (ASCII 32..126 unless given) at a pixel height, glyph rectangles tight.</summary>
	public static unsafe Font Rasterize(float pixelHeight, string chars = null)
	{
		_ttf ??= StbTrueType.CreateFont(File.ReadAllBytes(TTF), 0);
		float s = StbTrueType.stbtt_ScaleForPixelHeight(_ttf, pixelHeight);
		int asc, desc, gap;
		StbTrueType.stbtt_GetFontVMetrics(_ttf, &asc, &desc, &gap);
		var f = new Font { LineSpacing = (int)Math.Ceiling((asc - desc + gap) * s) };
		int ascent = (int)Math.Round(asc * s);
		foreach (int c in chars ?? new string(Enumerable.Range(32, 95).Select(i => (char)i).ToArray()))
		{
			int adv, lsb, x0, y0, x1, y1;
			StbTrueType.stbtt_GetCodepointHMetrics(_ttf, c, &adv, &lsb);
			StbTrueType.stbtt_GetCodepointBitmapBox(_ttf, c, s, s, &x0, &y0, &x1, &y1);
			var g = new Glyph { C = (char)c, W = Math.Max(x1 - x0, 1), H = Math.Max(y1 - y0, 1), X0 = x0, Y0 = ascent + y0, Advance = (int)Math.Round(adv * s) };
			g.Alpha = new byte[g.W * g.H];
			if (x1 > x0 && y1 > y0)
				fixed (byte* p = g.Alpha) StbTrueType.stbtt_MakeCodepointBitmap(_ttf, p, g.W, g.H, g.W, s, s, c);
			f.Glyphs.Add(g);
		}
		return f;
	}

	/// <summary>Packs the glyphs into their own atlas and writes the SpriteFont.</summary>
	public static void SpriteFont(string asset, Font f)
	{
		int w = 256, x = 1, y = 1, row = 0;
		foreach (var g in f.Glyphs)
		{
			if (x + g.W + g.Pad + 1 > w) { x = 1; y += row + 1; row = 0; }
			g.TexX = x; g.TexY = y; x += g.W + g.Pad + 1; row = Math.Max(row, g.H);
		}
		int h = 1; while (h < y + row + 1) h *= 2;
		var px = new byte[w * h * 4];
		foreach (var g in f.Glyphs) Paint(px, w, g, g.TexX, g.TexY);

		var xnb = new Xnb();
		var b = xnb.Obj(Xnb.CR + "SpriteFontReader");
		WriteTexture(xnb, w, h, px);
		string rect = "Microsoft.Xna.Framework.Rectangle" + Xnb.Mg;
		xnb.Reader(Xnb.CR + "RectangleReader"); xnb.Reader(Xnb.CR + "CharReader"); xnb.Reader(Xnb.CR + "Vector3Reader");
		xnb.List(rect, f.Glyphs, g => { b.Write(g.TexX); b.Write(g.TexY); b.Write(g.W + g.Pad); b.Write(g.H); });
		xnb.List(rect, f.Glyphs, g => { b.Write(0); b.Write(g.Y0); b.Write(g.W); b.Write(f.LineSpacing); });
		xnb.List("System.Char" + Xnb.Sys, f.Glyphs, g => b.Write(g.C));
		b.Write(f.LineSpacing);
		b.Write(0f);
		xnb.List(Xnb.Vector3, f.Glyphs, g => { b.Write((float)g.X0); b.Write((float)g.W); b.Write((float)(g.Advance - g.X0 - g.W)); });
		b.Write(f.Default.HasValue); if (f.Default.HasValue) b.Write(f.Default.Value);
		xnb.Save(asset);
	}

	/// <summary>White glyph, alpha premultiplied, at (x, y) of an RGBA image w texels wide.</summary>
	public static void Paint(byte[] px, int w, Glyph g, int x, int y)
	{
		int h = px.Length / 4 / w;
		for (int j = 0; j < g.H; j++)
			for (int i = 0; i < g.W; i++)
			{
				if (x + i < 0 || x + i >= w || y + j < 0 || y + j >= h) continue;
				byte a = g.Alpha[j * g.W + i];
				int o = ((y + j) * w + x + i) * 4;
				if (a == 0) continue;
				px[o] = px[o + 1] = px[o + 2] = px[o + 3] = a;
			}
	}

	/// <summary>
	/// Paints a font onto a GUI sheet where GUI_SpriteSheetBatch.AddSpacing moves its glyph rectangles
	/// (gap 8, rows from the font's vertical offset), so text drawn from the sheet is readable.
	/// grownIndex/grownBy: a glyph whose rectangle FontManager grows upward before repacking. A glyph that would
	/// meet other art (keepOut) starts right of it: the previous glyph's rectangle grows blank (Pad) over the art.
	/// </summary>
	public static void PaintOnSheet(byte[] px, int width, Font f, int verticalOffset, (int X, int Y, int W, int H)[] keepOut, int grownIndex = -1, int grownBy = 0)
	{
		const int gap = 8;
		int x = 0, y = verticalOffset, maxY = 0;
		for (int i = 0; i < f.Glyphs.Count; i++)
		{
			var g = f.Glyphs[i];
			int gh = g.H + (i == grownIndex ? grownBy : 0);
			if (x + gap + g.W > width) { x = 0; y = maxY; }
			int nx = x + gap, ny = y + gap;
			var art = keepOut.FirstOrDefault(a => nx - 2 < a.X + a.W && nx + g.W + 2 > a.X && ny - 2 < a.Y + a.H && ny + gh + 2 > a.Y);
			if (art.W > 0) { f.Glyphs[i - 1].Pad += art.X + art.W + 2 - nx; x += art.X + art.W + 2 - nx; i--; continue; }
			maxY = Math.Max(ny + gh, maxY);
			x = nx + g.W;
			Paint(px, width, g, nx, ny + gh - g.H);
		}
	}

	/// <summary>
	/// A model of one bone and one mesh (a unit box standing on the origin; position and normal only, so the
	/// instance stream alone feeds TEXCOORD0-3) whose part draws with the given effect (a shared resource).
	/// </summary>
	public static void Model(string asset, Action<Xnb> effect)
	{
		var x = new Xnb();
		var b = x.Obj(Xnb.CR + "ModelReader");
		b.Write(1u);                      // bones
		x.Str("Root"); Matrix(b);
		b.Write((byte)0); b.Write(0u);   // parent none, no children
		b.Write(1);                       // meshes
		x.Str("Mesh");
		b.Write((byte)1);                 // parent bone 0
		b.Write(0f); b.Write(0.5f); b.Write(0f); b.Write(0.9f);  // bounding sphere
		x.Null();                         // tag
		b.Write(1);                       // parts
		b.Write(0); b.Write(24); b.Write(0); b.Write(12);
		x.Null();
		b.Write7BitEncodedInt(x.Shared()); b.Write7BitEncodedInt(x.Shared()); b.Write7BitEncodedInt(x.Shared());
		b.Write((byte)1);                 // root bone
		x.Null();                         // model tag

		// shared 1: vertex buffer (its declaration is read raw, through the table's VertexDeclarationReader)
		x.Reader(Xnb.CR + "VertexDeclarationReader");
		var vb = x.Obj(Xnb.CR + "VertexBufferReader");
		vb.Write(24); vb.Write(2);
		vb.Write(0); vb.Write(2); vb.Write(0); vb.Write(0);   // Vector3 Position
		vb.Write(12); vb.Write(2); vb.Write(3); vb.Write(0);  // Vector3 Normal
		vb.Write(24u);
		var idx = new List<short>();
		for (int face = 0; face < 6; face++)
		{
			int a = face / 2; float s = face % 2 == 0 ? 1 : -1;
			var n = new float[3]; n[a] = s;
			var u = new float[3]; u[(a + 1) % 3] = 1;
			var v = new float[3]; v[(a + 2) % 3] = 1;
			for (int k = 0; k < 4; k++)
			{
				float cu = (k & 1) == 0 ? -0.5f : 0.5f, cv = (k & 2) == 0 ? -0.5f : 0.5f;
				for (int c = 0; c < 3; c++) vb.Write(n[c] * 0.5f + u[c] * cu + v[c] * cv + (c == 1 ? 0.5f : 0f));
				for (int c = 0; c < 3; c++) vb.Write(n[c]);
			}
			int o = face * 4;
			if (s > 0) idx.AddRange(new short[] { (short)o, (short)(o + 1), (short)(o + 2), (short)(o + 1), (short)(o + 3), (short)(o + 2) });
			else idx.AddRange(new short[] { (short)o, (short)(o + 2), (short)(o + 1), (short)(o + 1), (short)(o + 2), (short)(o + 3) });
		}
		// shared 2: index buffer (16 bit)
		var ib = x.Obj(Xnb.CR + "IndexBufferReader");
		ib.Write(true); ib.Write(idx.Count * 2);
		foreach (var i in idx) ib.Write(i);
		// shared 3: effect
		effect(x);
		x.Save(asset);
	}

	static void Matrix(BinaryWriter b) { for (int i = 0; i < 16; i++) b.Write(i % 5 == 0 ? 1f : 0f); }
}
