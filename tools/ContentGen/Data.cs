namespace ContentGen;

/// <summary>Data files read through the project's own readers, fields in the order each reader reads them.</summary>
static partial class Data
{
	static string Reader(string name) => Game.Q(name);

	public static void Settings()
	{
		var x = new Xnb();
		var b = x.Obj(Reader("SettingsReader"));
		// RunAndGunCamera: min/max degrees per second, initial look-at position (the officers' start), initial yaw (degrees)
		b.Write(60f); b.Write(180f); x.Raw(500f, 0f, 300f); b.Write(0f);
		// EditorCamera: altitude metres per second, degrees per second, min/max altitude offset
		b.Write(20f); b.Write(90f); b.Write(5f); b.Write(200f);
		// ConversationCamera: relative altitude
		b.Write(1.6f);
		// Graphics: vignette colours, menu lines opacity, brightness
		x.Raw(0f, 0f, 0f); x.Raw(0.2f, 0.2f, 0.2f); b.Write(0.5f); b.Write(5);
		// HUD: configuration, human / echinod / urchin health-meter offsets
		b.Write("B"); x.Raw(0f, 2.2f, 0f); x.Raw(0f, 2.5f, 0f); x.Raw(0f, 1.5f, 0f);
		// Gameplay: film grain, vignette, look inversion, look sensitivity, music volume
		b.Write(true); b.Write(true); b.Write(false); b.Write(5); b.Write(7);
		// Editor, FrontEnd: IsInPauseMenu
		b.Write(false); b.Write(false);
		x.Save(@"Metadata\Settings\GameSettings");

		x = new Xnb();
		b = x.Obj(Reader("EntitySettingsReader"));
		b.Write(100); b.Write(150); b.Write(60);
		x.Save(@"Metadata\Settings\EntitySettings");

		x = new Xnb();
		b = x.Obj(Reader("WeaponSettingsReader"));
		void Flash() { b.Write(1f); b.Write(0.5f); x.Raw(1f, 0.8f, 0.5f, 2f); x.Raw(0.1f, 0.1f, 0.1f, 0.5f); b.Write(0.08f); }
		void Ints(params int[] v) { foreach (var i in v) b.Write(i); }
		// AssaultRifle: muzzle, impact; max, start, clip, bullet regions, damage; yaw, pitch, shake, mass, radius
		Flash(); Flash(); Ints(300, 120, 42, 4, 10); x.Raw(0.02f, 0.02f, 0.05f, 0.05f, 0.05f);
		// GrenadeLauncher: muzzle, explosion; max, start, clip, damage; yaw, pitch, interval, shake fire, shake explosion, mass, radius
		Flash(); Flash(); Ints(30, 12, 6, 80); x.Raw(0.02f, 0.02f, 0.6f, 0.1f, 0.3f, 1f, 0.1f);
		// HeldGrenade: explosion; max, start, damage; yaw, pitch, shake explosion, mass, radius
		Flash(); Ints(10, 3, 100); x.Raw(0.02f, 0.02f, 0.3f, 1f, 0.1f);
		// HeldLandMine: explosion; max, start, damage; yaw, pitch, shake explosion
		Flash(); Ints(10, 3, 120); x.Raw(0.02f, 0.02f, 0.3f);
		// PlasmaPistol: muzzle, alpha, beta, omega; min charge, max charge, full charge damage;
		// yaw, pitch, interval, shake alpha/beta/omega, mass and radius alpha/beta/omega
		Flash(); Flash(); Flash(); Flash(); Ints(10, 100, 60); x.Raw(0.01f, 0.01f, 0.25f, 0.05f, 0.1f, 0.2f, 0.2f, 0.1f, 0.3f, 0.15f, 0.5f, 0.2f);
		// PlasmaRifle: muzzle, explosion; max, start, damage; yaw, pitch, interval, shake, mass, radius
		Flash(); Flash(); Ints(200, 80, 15); x.Raw(0.02f, 0.02f, 0.15f, 0.05f, 0.2f, 0.1f);
		// RocketLauncher: muzzle, explosion; max, start, clip, damage; yaw, pitch, interval, shake fire, shake explosion, mass, radius
		Flash(); Flash(); Ints(20, 6, 1, 150); x.Raw(0.01f, 0.01f, 1f, 0.2f, 0.4f, 2f, 0.15f);
		// Shotgun: muzzle, impact; max, start, clip, shrapnel damage, shrapnel count; yaw, pitch, speed factor, interval, shake, mass, radius
		Flash(); Flash(); Ints(60, 24, 8, 8, 8); x.Raw(0.08f, 0.08f, 0.2f, 0.7f, 0.15f, 0.02f, 0.05f);
		// SniperRifle: muzzle, impact; max, start, clip, damage; yaw, pitch, interval, shake, mass, radius
		Flash(); Flash(); Ints(40, 15, 5, 90); x.Raw(0.001f, 0.001f, 1.2f, 0.1f, 0.05f, 0.05f);
		// ChainsawVambrace damage per second; crosshair colour target / untarget times
		Ints(50); x.Raw(0.1f, 0.3f);
		x.Save(@"Metadata\Settings\WeaponSettings");

		x = new Xnb();
		x.Obj(Reader("PickupSettingsReader"));
		var amounts = new[] { (1, 3), (2, 2), (3, 1) };
		var types = PickupTypes().Select(t => (t, 1)).ToArray();
		for (int i = 0; i < 5; i++)
		{
			x.Dict(Xnb.Int32, Xnb.Int32, amounts, a => x.W.Write(a.Item1), a => x.W.Write(a.Item2));
			// PickupManager spawns a creature's drop as a plain pickup (a weapon would come with no ammo); only the nest
			// table (the fifth) names weapons.
			x.Dict(Xnb.String, Xnb.Int32, i < 4 ? types.Where(a => !a.t.StartsWith("Weapon")).ToArray() : types, a => x.Str(a.t), a => x.W.Write(a.Item2));
		}
		x.Save(@"Metadata\Settings\PickupSettings");
	}

	/// <summary>Pickup type names as PickupManager parses them.</summary>
	static string[] PickupTypes()
	{
		try { return Enum.GetNames(Game.Find("ePickupType")).Where(n => n != "TOTAL" && n != "None").ToArray(); }
		catch (Exception e) { Game.Warn(e.Message); return new[] { "Health" }; }
	}

	/// <summary>GUI_Materials: one MetaMaterial per eSpriteMaterial value; Fonts01 (the text sheet) carries the glyphs.</summary>
	public static void Materials()
	{
		var t = Game.Find("eSpriteMaterial");
		var names = Enumerable.Range(0, Enum.GetValues(t).Cast<object>().Max(v => Convert.ToInt32(v)) + 1).Select(i => Enum.GetName(t, i) ?? "").ToList();
		var x = new Xnb();
		x.List(Game.Q("MetaMaterial"), names, n =>
		{
			x.Obj(Reader("MetaMaterialReader"));
			x.W.Write(n == "Fonts01" ? Assets.FontSheet : n.StartsWith("GUIFaces") ? Assets.GuiFaces : n is "GUI_Vignette" or "Lines" ? Assets.GuiOverlay : Assets.GuiSheet);
			x.W.Write(Assets.GuiMultiMap);
		});
		x.Save(@"Metadata\Materials\GUI_Materials");
	}

	public static void EnvironmentalStates()
	{
		var names = Enum.GetNames(Game.Find("eEnvironmentalStateType")).Where(n => n != "TOTAL").ToList();
		var files = new[]
		{
			("EnvironmentalStateNull", names.Where(n => n == "Null").ToList()),
			("EnvironmentalStatesIndoors", names.Where(n => n != "Null" && n.Contains("Indoors")).ToList()),
			("EnvironmentalStatesOutdoors", names.Where(n => n != "Null" && !n.Contains("Indoors")).ToList()),
		};
		foreach (var (file, keys) in files)
		{
			var x = new Xnb();
			x.Dict(x.Enum("eEnvironmentalStateType"), Game.Q("EnvironmentalState"), keys, k => x.W.Write(Game.E("eEnvironmentalStateType", k)), k =>
			{
				bool rain = k.Contains("Rain") && !k.Contains("PostRain"), indoors = k.Contains("Indoors"), overcast = rain || k.Contains("Overcast") || k.Contains("Cloudy");
				var b = x.Obj(Reader("EnvironmentalStateReader"));
				b.Write(60f); b.Write(120f);
				x.Obj(Reader("EnvironmentalLightingReader"));
				x.Raw(0.45f, 0.45f, 0.5f); x.Raw(0.25f, 0.22f, 0.2f);
				if (overcast) x.Raw(0.5f, 0.5f, 0.55f); else x.Raw(1f, 0.95f, 0.85f);
				x.Raw(1f, 1f, 1f);
				x.Obj(Reader("EnvironmentalEffectsReader"));
				x.Raw(indoors ? 0f : 0.3f, rain ? 1f : 0f, 0f);
				x.Raw(0.7f, 0.75f, 0.8f); x.Raw(0.002f, 1f, 0f, 1f); x.Raw(1f, 1f, 1f); x.Raw(0.1f);
				x.Raw(rain ? 1f : 0f, overcast && !rain ? 1f : 0f, overcast ? 0f : 1f);
				x.Raw(0.2f, 0.35f, 0.5f);
			});
			x.Save(@"Metadata\Chapter01\EnvironmentalStates\" + file);
		}
	}

	/// <summary>VisualEffects: every eVisualEffect names a particle-effect file of its own name holding one emitter.</summary>
	public static void VisualEffects()
	{
		var names = Enum.GetNames(Game.Find("eVisualEffect")).Where(n => n != "TOTAL" && n != "None").ToList();
		var x = new Xnb();
		x.Dict(x.Enum("eVisualEffect"), Xnb.String, names, k => x.W.Write(Game.E("eVisualEffect", k)), k => x.Str(k));
		x.Save(@"Metadata\Chapter01\VisualEffects");

		string blend = "Microsoft.Xna.Framework.Graphics.Blend" + Xnb.Mg, blendReader = Xnb.Generic("EnumReader", blend);
		foreach (var n in names)
		{
			var e = new Xnb();
			e.Reader(Xnb.CR + "Int32Reader");
			e.Dict(Xnb.String, Game.Q("EmitterContent"), new[] { n }, k => e.Str(k), k =>
			{
				e.Obj(Reader("EmitterContentReader"));
				e.Str(Assets.ParticleTexture); e.Int(16); e.Float(8f); e.Float(0.2f);
				e.Obj(Xnb.CR + "TimeSpanReader").Write(TimeSpan.FromSeconds(1).Ticks);
				e.Float(0.2f); e.V(0.1f, 0.1f); e.V(0f, 0f, 0f); e.Float(0f);
				e.Float(0f); e.Float(1f); e.Float(0f); e.Float(1f);
				e.V(0f, -1f, 0f); e.Float(0.5f); e.Float(0f); e.Float(1f);
				e.List(Xnb.Vector4, new int[0], _ => { });
				e.V(1f, 1f, 1f, 0.5f); e.V(1f, 1f, 1f, 1f);
				e.Float(0.2f); e.Float(0.4f); e.Float(0.5f); e.Float(1f);
				e.Obj(blendReader).Write(4);   // Blend.SourceAlpha
				e.Obj(blendReader).Write(5);   // Blend.InverseSourceAlpha
			});
			e.Save(@"Metadata\VisualEffects\" + n);
		}
	}
}
