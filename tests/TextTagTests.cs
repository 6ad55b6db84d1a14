/*
 * Checks that each eTextTag and eSpeaker value yields real localized text, and that FontManager,
 * given in-memory glyph-only fonts, serves each eFont after loading exactly six expected assets.
 */
using System;
using System.Collections.Generic;
using Belmerio.Core;
using Belmerio.Engine.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace Belmerio.Tests
{
	[Collection("Game")]
	public class TextTagTests
	{
		const string UNKNOWN = "Unknown Text Tag";

		[Fact]
		public void EveryTextTagAndSpeakerHasItsText()
		{
			foreach (eTextTag tag in Enum.GetValues(typeof(eTextTag)))
			{
				string text = LocalizationHelper.GetStringBuilder(tag).ToString();
				// Tags fail on the marker or on empty text; speakers below fail only on the
				// marker.
				Assert.False(text == UNKNOWN || text.Length == 0, tag.ToString());
			}
			foreach (eSpeaker speaker in Enum.GetValues(typeof(eSpeaker)))
			{
				Assert.NotEqual(UNKNOWN, LocalizationHelper.GetStringBuilder(speaker).ToString());
			}
		}

		/// <summary>
		/// Hands out a glyph-only SpriteFont (no texture, so no GPU) for each font asset FontManager
		/// asks for, and notes the names.
		/// </summary>
		class FontContentManager : StewContentManager
		{
			public readonly List<string> Loaded = new List<string>();

			public FontContentManager(IServiceProvider services) : base(services) { }

			public override T Load<T>(string assetName)
			{
				Loaded.Add(assetName);
				var bounds = new List<Rectangle>();
				var characters = new List<char>();
				var kerning = new List<Vector3>();
				// The 95 printable ASCII characters from ' ' to '~', each an 8 by 12 box advancing
				// 8 texels.
				for (char c = ' '; c <= '~'; c++)
				{
					bounds.Add(new Rectangle(0, 0, 8, 12));
					characters.Add(c);
					kerning.Add(new Vector3(0, 8, 0));
				}
				// A null texture needs no GPU; asking for any T other than SpriteFont throws
				// InvalidCastException.
				return (T)(object)new SpriteFont(null, bounds, new List<Rectangle>(bounds), characters, 12, 0, kerning, ' ');
			}
		}

		[Fact]
		public void EveryFontTheCodeNamesIsLoaded()
		{
			// The content manager is global, so finally restores the previous one even when an
			// assertion fails.
			var previous = GlobalAccess.TheStewContentManager;
			try
			{
				var game = KeptGames.New();
				{
					var content = new FontContentManager(game.Services);
					GlobalAccess.TheStewContentManager = content;
					var fontManager = new FontManager();
					fontManager.PreLoad(game);

					foreach (eFont font in Enum.GetValues(typeof(eFont)))
					{
						Assert.NotNull(fontManager.Get(font));
					}
					// Compared in order after turning '/' into '\', so a different load order or a
					// repeated load also fails the test.
					Assert.Equal(new[] { @"Fonts\Debug", @"Fonts\Intermission", @"Fonts\Labels", @"Fonts\Menu", @"Fonts\NumbersOnly", @"Fonts\Small" }, content.Loaded.ConvertAll(name => name.Replace('/', '\\')));
				}
			}
			finally
			{
				GlobalAccess.TheStewContentManager = previous;
			}
		}
	}
}
