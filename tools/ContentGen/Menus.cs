/*
 * Builds five menu asset files from small record trees. Menus describes each tree. Menu opens a
 * RootMenuReader object, and Fields writes every item's shared fields, then recurses into sub-item
 * and spinner-choice lists, tagging each entry with the reader its type maps to. The root's
 * trailing fields (GUI sheet, multimap and four ints) are written only after the whole tree, so
 * the recursion must finish first. An undeclared event name or a missing enum type leads to a
 * warning or a fallback list, and generation carries on.
 */
namespace ContentGen;

/// <summary>The five RootMenu files, with the item texts the handlers look up and the Args their events act on.</summary>
static partial class Data
{
	/// <summary>
	/// Base of every menu entry. Text is the first field Fields writes for each item.
	/// </summary>
	abstract record Item(string Text);
	/// <summary>Args: the event names the button may post, first declared one wins.</summary>
	record Button(string Text, params string[] Args) : Item(Text);
	/// <summary>
	/// A nested menu. Its Items are written as a BaseMenuItem list, and each child recurses through
	/// Fields.
	/// </summary>
	record Sub(string Text, params Item[] Items) : Item(Text);
	/// <summary>
	/// Writes only the shared fields, because the switch in Fields has no case for it.
	/// </summary>
	record Root(string Text) : Item(Text);
	/// <summary>
	/// Min and Max are written as floats, followed by a cell count derived from their difference.
	/// </summary>
	record Slider(string Text, float Min, float Max) : Item(Text);
	/// <summary>
	/// Each choice becomes a SpinnerItem holding the text and an empty string.
	/// </summary>
	record Spinner(string Text, params string[] Choices) : Item(Text);

	static readonly string[] OffOn = { "Off", "On" };
	/// <summary>
	/// Yields n labels counting from zero, so Steps(12) gives "0" through "11".
	/// </summary>
	static string[] Steps(int n) => Enumerable.Range(0, n).Select(i => i.ToString()).ToArray();

	static Sub AudioAndVideo() => new("Audio and Video", new Slider("Music Volume", 0, 10), new Slider("Brightness", 0, 10),
		new Spinner("Film Grain", OffOn), new Spinner("Vignette", OffOn));

	static Sub Controller() => new("Controller", new Spinner("Layout", "        Default", "Left Handed"),
		new Spinner("Look Inversion", OffOn), new Slider("Look Sensitivity", 0, 10));

	public static void Menus()
	{
		Menu(@"Metadata\Menus\FrontEndMenu", new Sub("Main Menu",
			new Button("Continue", "FrontEnd_ContinueGame", "ContinueGame"),
			new Sub("Begin a New Game", new Button("Easy", "FrontEnd_StartGameEasy", "Easy"), new Button("Normal", "FrontEnd_StartGameNormal", "Normal"), new Button("Hardcore", "FrontEnd_StartGameHardcore", "Hardcore"), new Button("Commissar", "FrontEnd_StartGameCommissar", "Commissar")),
			AudioAndVideo(), Controller(),
			new Button("Buy Full Game", "PurchaseTheGame", "BuyGame"),
			new Button("World Editor", "SwitchToEditorContext", "ContextChange_Editor"),
			new Button("Exit", "FrontEnd_QuitToDashboard", "ExitGame")));

		Menu(@"Metadata\Menus\GameplayMainMenu", new Sub("Pause Menu",
			new Root("Pause Menu"),
			new Button("Resume", "CloseRootMenu", "Resume"),
			AudioAndVideo(), Controller(),
			new Button("Buy Full Game", "PurchaseTheGame", "BuyGame"),
			new Button("End Game", "Gameplay_ReturnToFrontEnd", "QuitToMainMenu")));

		Menu(@"Metadata\Menus\Dev\MainDevMenu", new Sub("Developer",
			new Sub("Visualization", new Spinner("Frame Rate", OffOn), new Spinner("Channels", EnumNames("eDrawBuffer", "Diffuse", "Specular", "Normal", "Depth", "Light", "AmbientOcclusion", "Frame")),
				new Spinner("Vertical Sync", OffOn), new Spinner("Time Ruler", OffOn), new Spinner("Debug Info", OffOn), new Spinner("Draw Physics", OffOn)),
			new Sub("3D Performance", new[] { "UberModels", "Lighting", "Visual Effects", "Water", "Entities", "Instancing" }.Select(n => (Item)new Spinner(n, "On", "Off")).ToArray()),
			new Sub("2D Performance", new[] { "SSAO", "Post Processing", "Minimap", "Sprites", "HUD GUI Sprites" }.Select(n => (Item)new Spinner(n, "On", "Off")).ToArray()),
			new Spinner("God Mode", OffOn), new Spinner("Infinite Ammo", OffOn), new Spinner("Dumb AI", OffOn)));

		Menu(@"Metadata\Menus\EditorMainMenu", new Sub("Editor",
			new Button("Resume", "CloseRootMenu", "LoadEditor"),
			new Spinner("Mode", "World", "Grid", "Visual Effects"),
			new Button("Load Map", "Editor_LoadHectometer", "LoadMap"),
			new Button("Save World", "Editor_SaveHectometer", "SaveGameWorld"),
			new Button("Auto Altitude", "Editor_ApplyAutomaticAltitude", "AutoAltitude"),
			new Button("Generate Heatmap", "Editor_GenerateHeatmap", "GenerateHeatmap"),
			new Button("Print Statistics", "Editor_PrintStatistics", "PrintStatistics"),
			new Button("Play", "Editor_SwitchToGameplayContext", "ContextChange_Game"),
			new Button("Main Menu", "Gameplay_ReturnToFrontEnd", "ContextChange_Menu")));

		Menu(@"Metadata\Menus\EditorLightingTractorBeamMenu", new Sub("Light",
			new Spinner("Hue", Steps(12)), new Spinner("Saturation", Steps(11)), new Spinner("Power", Steps(11))));
	}

	static string[] EnumNames(string type, params string[] fallback)
	{
		// Drops the TOTAL member. Any exception, such as the type not being found, returns the
		// fallback unchanged.
		try { return Enum.GetNames(Game.Find(type)).Where(n => n != "TOTAL").ToArray(); }
		catch { return fallback; }
	}

	static void Menu(string asset, Sub root)
	{
		var x = new Xnb();
		var b = x.Obj(Reader("RootMenuReader"));
		// The whole tree is written before the root's own trailing fields, which therefore follow
		// the last nested item.
		Fields(x, root);
		b.Write(Assets.GuiSheet); b.Write(Assets.GuiMultiMap);
		b.Write(0); b.Write(0); b.Write(64); b.Write(64);
		x.Save(asset);
	}

	/// <summary>BaseMenuItem fields, then the fields of the item's own type.</summary>
	static void Fields(Xnb x, Item item)
	{
		var b = x.W;
		b.Write(item.Text);
		b.Write(0); b.Write(0); b.Write(0); b.Write(0);
		b.Write("");
		foreach (var cue in new[] { "MenuButtonMove", "MenuSlide", "MenuSlide", "MenuButtonPress", "MenuCancel", "MenuCancel", "MenuExpand" }) b.Write(cue);
		b.Write(400); b.Write(40);
		switch (item)
		{
			case Sub s:
				x.List(Game.Q("BaseMenuItem"), s.Items, c =>
				{
					// Each child gets a reader chosen by its type. Anything not matched, including
					// Spinner, takes MenuSpinnerReader.
					x.Obj(Reader(c switch { Sub => "SubMenuReader", Root => "RootButtonReader", Button => "MenuButtonReader", Slider => "MenuSliderReader", _ => "MenuSpinnerReader" }));
					Fields(x, c);
				});
				break;
			case Button bt:
				// For Continue, "FrontEnd_ContinueGame" is written if declared, else
				// "ContinueGame". If neither is declared, Missing writes an empty name.
				b.Write(bt.Args.FirstOrDefault(a => Game.Has("eMenuEventType", a)) ?? Missing("eMenuEventType." + string.Join("/", bt.Args)));
				break;
			case Slider sl:
				// For a 0 to 10 slider this writes 0, 10 and 11.
				b.Write(sl.Min); b.Write(sl.Max); b.Write((int)(sl.Max - sl.Min) + 1); // one cell per whole value
				break;
			case Spinner sp:
				x.List(Game.Q("SpinnerItem"), sp.Choices, c => { x.Obj(Reader("SpinnerItemReader")); b.Write(c); b.Write(""); });
				break;
		}
	}

	/// <summary>
	/// Returns an empty string so the button still gets a value and generation continues after the
	/// warning.
	/// </summary>
	static string Missing(string what) { Game.Warn(what + " is not declared: the button posts nothing"); return ""; }
}
