using System.Reflection;

namespace ContentGen;

/// <summary>Meta-models, cut-scenes, world tiles and entity metadata.</summary>
static partial class Data
{
	static string[] Names(string enumType) => Enum.GetNames(Game.Find(enumType)).Where(n => n != "TOTAL").ToArray();

	/// <summary>
	/// InstancedModels holds every eModelType (the sub-categories dealt round so each holds models; engine-only
	/// models are Engine/EnginePrimitive, which the modelling beam never offers);
	/// UberModelComponentModels is empty (the two files must not share a key).
	/// </summary>
	public static void Models()
	{
		var subs = Names("eModelSubcategory");
		var roots = Names("eModelRootCategory");
		var keys = Names("eModelType");
		if (keys.Length > 244) Game.Warn("eModelType has " + keys.Length + " members; the instancing flags array holds 244");
		string first = Game.Has("eModelSubcategory", "Buildings_Door") ? "Buildings_Door" : subs[0];
		var order = new[] { first }.Concat(subs.Where(s => s != first)).ToArray();

		var x = new Xnb();
		x.Obj(Reader("MetaModelDictionaryReader"));
		x.Dict(Xnb.String, Game.Q("MetaModel"), Enumerable.Range(0, keys.Length).ToList(), i => x.Str(keys[i]), i =>
		{
			string k = keys[i];
			bool light = k is "PointLight" or "LightUnit", sky = k == "Sky", engine = light || sky || k == "SearchableMarker";
			var b = x.Obj(Reader("MetaModelReader"));
			b.Write(engine ? "Engine" : roots[i % roots.Length]); b.Write(engine ? "EnginePrimitive" : order[i % order.Length]);
			b.Write(light ? Assets.PointLight : sky ? Assets.Sky : Assets.Model);
			x.Raw(0f, 0f, 0f); x.Raw(0f, 0f, 0f); b.Write(90);
			b.Write(true); b.Write(false);
			b.Write(light || sky ? new[] { "NonCollidable", "None" }.FirstOrDefault(n => Game.Has("eCollisionType", n)) ?? Names("eCollisionType")[0] : "Box");
			b.Write(false);
			b.Write("default");
			b.Write(1f); b.Write(1f); b.Write(1f); x.Raw(0f, 0f, 0f);
		});
		x.Save(@"Metadata\Models\InstancedModels");

		x = new Xnb();
		x.Obj(Reader("MetaModelDictionaryReader"));
		x.Dict(Xnb.String, Game.Q("MetaModel"), new int[0], _ => { }, _ => { });
		x.Save(@"Metadata\Models\UberModelComponentModels");
	}

	/// <summary>
	/// A short conversation per talkative character (one file per eSpeaker but the Commissar): a greeting, then a
	/// menu box (which ends the conversation when it closes) whose branches give a deserter the three judgments.
	/// </summary>
	public static void CutScenes()
	{
		var expressions = Names("eExpression");
		string expression = expressions.Contains("Sadness") ? "Sadness" : expressions[0];
		string music = Game.Has("eMusicType", "Conversation") ? "Conversation" : Names("eMusicType")[0];
		string dialogs = Game.Q("DialogBoxContent");
		foreach (var speaker in Names("eSpeaker").Where(s => s != "Commissar"))
		{
			bool deserter = speaker.StartsWith("Deserter");
			var branches = deserter
				? new[] { ("JudgmentLiberty", "Go free, and fight for us.", "Thank you, Commissar!"), ("JudgmentImprisionment", "You will answer to a tribunal.", "As you say, Commissar."), ("JudgmentDeath", "Deserters are shot.", "No, please!") }
				: new[] { ("Farewell", "Carry on, comrade.", "Yes, Commissar.") };
			var x = new Xnb();
			var b = x.Obj(Reader("CutSceneReader"));
			void Dialog(string who, string text) { x.Obj(Reader("DialogBoxReader")); b.Write(who); b.Write(expression); b.Write(text); }
			b.Write(music);
			x.Dict(Xnb.String, Game.Q("IntermissionBoxContent"), new int[0], _ => { }, _ => { });
			x.Dict(Xnb.String, dialogs, new[] { 0 }, _ => x.Str("Greeting"), _ => Dialog(speaker, deserter ? "Commissar, I can explain..." : "Commissar! Good to see you."));
			x.Dict(Xnb.String, Game.Q("MenuBoxContent"), new[] { 0 }, _ => x.Str("Orders"), _ =>
			{
				x.Obj(Reader("MenuBoxReader"));
				b.Write(speaker); b.Write(expression); b.Write(deserter ? "What is your judgment?" : "Any orders?"); b.Write(false);
				x.Dict(Xnb.String, "System.Collections.Generic.List`1[[" + dialogs + "]]" + Xnb.Sys, branches, br => x.Str(br.Item1),
					br => x.List(dialogs, new[] { ("Commissar", br.Item2), (speaker, br.Item3) }, l => Dialog(l.Item1, l.Item2)));
				b.Write(false);
			});
			x.Dict(Xnb.String, Game.Q("NarrativeBoxContent"), new int[0], _ => { }, _ => { });
			x.Dict(Xnb.String, Game.Q("SlideBoxContent"), new int[0], _ => { }, _ => { });
			x.List(Xnb.String, new[] { "Greeting", "Orders" }, n => x.Str(n));
			x.Save(@"Metadata\Chapter01\CutScenes\" + speaker);
		}
	}

	/// <summary>Every hectometer World loads (its own path functions decide the names), empty: no instances, uber-models or lights.</summary>
	public static void World()
	{
		var world = Game.Find("World");
		var names = Game.Find("FileNames");
		int Const(string n) => Convert.ToInt32(world.GetField(n, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(null));
		string Call(string m, int a) => (string)names.GetMethod(m, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, new object[] { a });
		string list(string t) => "System.Collections.Generic.List`1[[" + t + "]]" + Xnb.Sys;
		for (int row = 0; row < Const("ROWS"); row++)
			for (int column = 0; column < Const("COLUMNS"); column++)
			{
				var x = new Xnb();
				x.Obj(Reader("HectometerReader"));
				x.Reader(Xnb.CR + "Int32Reader");
				x.Dict(x.Enum("eModelType"), list(Game.Q("ModelInstance")), new int[0], _ => { }, _ => { });
				x.List("Microsoft.Xna.Framework.Graphics.Model" + Xnb.Mg, new int[0], _ => { });
				x.List(Xnb.Int32, new int[0], _ => { });
				x.List(Game.Q("LightInstance"), new int[0], _ => { });
				x.Save(Call("GetHectometerPath", row) + Call("GetHectometerFilenameWithoutExtension", column));
			}
	}

	/// <summary>Entity metadata as the readers in src/Belmerio/Entities/EntityMetadata.cs read it.</summary>
	public static void Entities()
	{
		int E(string t, string m) => Game.E(t, m);
		void V(BinaryWriter b, float x, float y, float z) { b.Write(x); b.Write(y); b.Write(z); }

		// Characters stand with their centre one body radius (citizens 0.5 m, macropuses 0.6 m) above the flat ground
		// (heightmap R 84: -1.59 m, Assets.cs): sleeping ones are held still where they are placed.
		const float Ground = -1.59f, CitizenY = Ground + 0.5f, MacropusY = Ground + 0.6f;
		var h = new Xnb();
		var w = h.Obj(Reader("Belmerio.Entities.HumanoidsMetadataReader"));
		V(w, 482, -1, 133);
		// A few within a walk of the officer's restart position (482, -1, 133); the rest further off.
		var nearStart = new Dictionary<string, (float x, float z)> { ["Sgt. Muratov"] = (483, 141), ["Rostov"] = (478, 143), ["Eristov"] = (490, 128) };
		var citizens = new List<(string name, string bubble, string cut, string drop, bool remains)>
		{
			("Sgt. Muratov", "PrimaryMission", "SergeantMuratov", "None", true), ("Rostov", "Conversation", "Rostov", "Ammo", true),
			("Pilot Tarkowski", "PrimaryMission", "PilotTarkowski", "None", true), ("Foreman Romanov", "Conversation", "ForemanRomanov", "HeldGrenades", true),
		};
		foreach (var d in new[] { "Eristov", "Lovansky", "Salkanov", "Belochkin", "Kazakov", "Tupolev", "Usatov" })
			citizens.Add((d, "Deserter", "Deserter" + d, "None", false));
		w.Write(citizens.Count);
		for (int i = 0; i < citizens.Count; i++)
		{
			var c = citizens[i];
			w.Write(c.name); w.Write(E("eModelType", "Citizen01"));
			if (nearStart.TryGetValue(c.name, out var p)) V(w, p.x, CitizenY, p.z); else V(w, 505 + 8 * (i % 4), CitizenY, 305 + 40 * (i / 4));
			w.Write(0f);
			w.Write(E("eSpeechBubbleType", c.bubble)); w.Write(c.cut); w.Write(E("eDropType", c.drop)); w.Write(c.remains);
		}
		h.Save(@"Metadata\Chapter01\Entities\Humanoids\Humanoids");

		var m = new Xnb();
		w = m.Obj(Reader("Belmerio.Entities.CreaturesMetadataReader"));
		var objectives = Names("eObjective");
		w.Write(objectives.Length);
		for (int i = 0; i < objectives.Length; i++)
		{
			// The first objective's mob stands some 30 m ahead of where a new game puts the officer (482, -1, 133), facing +Z.
			float rx = i == 0 ? 482 : 400 + 60 * (i % 4), rz = i == 0 ? 165 : 400 + 120 * (i / 4);
			bool echinod = i % 3 == 2;
			w.Write(E("eObjective", objectives[i])); V(w, rx, MacropusY, rz); w.Write(i == objectives.Length - 1);
			w.Write(3);
			for (int j = 0; j < 3; j++)
			{
				w.Write(E("eModelType", echinod ? "MacropusEchinod01" : "MacropusUrchin01"));
				V(w, rx + 3 * j, MacropusY, rz + 2 * j); w.Write(0f);
				w.Write((echinod ? 250 : 100) * (j == 0 ? 2 : 1)); w.Write(echinod ? 20 : 10);
			}
		}
		m.Save(@"Metadata\Chapter01\Entities\Creatures\Mobs");

		var s = new Xnb();
		w = s.Obj(Reader("Belmerio.Entities.ObjectsMetadataReader"));
		var drops = new[] { "Ammo", "HeldGrenades", "HeldLandMines", "WeaponAssaultRifle", "WeaponShotgun", "WeaponSniperRifle", "WeaponGrenadeLauncher", "WeaponPlasmaRifle", "WeaponRocketLauncher", "Ammo", "Ammo", "HeldGrenades" };
		w.Write(drops.Length);
		for (int i = 0; i < drops.Length; i++)
		{
			// Searchables do not fall: Y is about the officer's centre on the flat ground (-1.59), within the 3 m interact
			// distance. The first two stand near the restart position.
			w.Write("Crate" + (i + 1).ToString("00"));
			if (i < 2) V(w, 478 + 9 * i, -1.1f, 127); else V(w, 490 + 10 * (i % 6), -1.1f, 320 + 15 * (i / 6));
			w.Write(E("eDropType", drops[i]));
		}
		s.Save(@"Metadata\Chapter01\Entities\Objects\Searchables");
	}
}
