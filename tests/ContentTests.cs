/*
 * Loads generated assets through the project's content readers and checks that each one comes back
 * filled in and agrees with the game's own constants and strings. All four tests share one static
 * ContentManager rooted at the Content folder. A ContentManager keeps each asset it has loaded, so
 * a name loaded by one test is returned from that store to the others.
 */
using System.Collections.Generic;
using System.Linq;
using Belmerio.Core;
using Belmerio.Core.Graphics;
using Belmerio.Entities;
using Belmerio.Engine.Graphics;
using Belmerio.GUI.MenuLibrary;
using Belmerio.Settings;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Xunit;

namespace Belmerio.Tests
{
	/// <summary>
	/// The generated content (tools/ContentGen, run into the test output folder) read through the project's own
	/// readers, without a graphics device.
	/// </summary>
	public class ContentTests
	{
		/// <summary>
		/// The service container is empty, so no graphics device service is offered and the readers
		/// run without one.
		/// </summary>
		private static readonly ContentManager Content = new ContentManager(new GameServiceContainer(), "Content");

		[Fact]
		public void SettingsReadThroughTheSettingsReaders()
		{
			// Assert.Same expects the settings reader to return the existing singleton instance
			// itself, not a new object.
			Assert.Same(SettingsSingleton.Instance, Content.Load<SettingsSingleton>(@"Metadata\Settings\GameSettings"));
			// A value above zero shows that the file was read into the field rather than left at
			// the default of zero.
			Assert.True(Content.Load<EntitySettings>(@"Metadata\Settings\EntitySettings").humanoid.citizenHealth > 0);
			Assert.True(Content.Load<WeaponSettings>(@"Metadata\Settings\WeaponSettings").shotgun.shrapnelCount > 0);
			Assert.NotEmpty(Content.Load<PickupSettings>(@"Metadata\Settings\PickupSettings").UrchinTypes);
		}

		/// <summary>
		/// The rifle pickup (the rifle's clip) adds what its message shows, and characters start with their feet at
		/// the officer's, on the flat ground: sleeping ones are held where they are placed.
		/// </summary>
		[Fact]
		public void GeneratedDataAgreesWithTheGame()
		{
			int clipSize = Content.Load<WeaponSettings>(@"Metadata\Settings\WeaponSettings").assaultRifle.clipSize;
			Assert.Equal("+" + clipSize + " RIFLE BULLETS", LocalizationHelper.GetStringBuilder(eTextTag.PickedUpAssaultRifleAmmo).ToString());

			var humanoids = Content.Load<HumanoidsMetadata>(@"Metadata\Chapter01\Entities\Humanoids\Humanoids");
			// Feet height is the officer's centre height less the character radius. Every
			// citizen's feet, and every creature's feet measured with the macropus radius, must
			// lie at that height or up to 0.2 below it. For example, a centre at Y 1.0 and a
			// radius of 0.5 give feet at 0.5, so feet from 0.3 to 0.5 pass.
			float feet = humanoids.OfficerStartingPosition.Y - CharacterEntity.DEFAULT_RADIUS;
			Assert.All(humanoids.Citizens, citizen => Assert.InRange(citizen.Position.Y - CharacterEntity.DEFAULT_RADIUS, feet - 0.2f, feet));
			// SelectMany flattens every mob's members into one sequence, so each creature is
			// checked wherever it is grouped.
			var creatures = Content.Load<CreaturesMetadata>(@"Metadata\Chapter01\Entities\Creatures\Mobs").Mobs.SelectMany(mob => mob.Members);
			Assert.All(creatures, creature => Assert.InRange(creature.Position.Y - BaseMacropus.MACROPUS_RADIUS, feet - 0.2f, feet));
		}

		[Fact]
		public void FrontEndMenuHoldsTheWayIntoTheEditor()
		{
			RootMenu menu = Content.Load<RootMenu>(@"Metadata\Menus\FrontEndMenu");

			// The button's Arg must equal the enum member's name, so renaming
			// eMenuEventType.SwitchToEditorContext breaks this match.
			Assert.Contains(menu.MenuItems.OfType<MenuButton>(), button => button.Arg == nameof(eMenuEventType.SwitchToEditorContext));
		}

		[Fact]
		public void DataFilesReadThroughTheirReaders()
		{
			// The list needs at least one material for each sprite material value below TOTAL.
			Assert.True(Content.Load<List<MetaMaterial>>(@"Metadata\Materials\GUI_Materials").Count >= (int)eSpriteMaterial.TOTAL);
			Assert.Contains(eEnvironmentalStateType.OutdoorsSunshine, Content.Load<Dictionary<eEnvironmentalStateType, EnvironmentalState>>(@"Metadata\Chapter01\EnvironmentalStates\EnvironmentalStatesOutdoors").Keys);
			// The emitter file loaded next is whichever file the first entry of the chapter's
			// effect table names.
			string effect = Content.Load<Dictionary<eVisualEffect, string>>(@"Metadata\Chapter01\VisualEffects").Values.First();
			Assert.NotEmpty(Content.Load<Dictionary<string, EmitterContent>>(@"Metadata\VisualEffects\" + effect));
			// The cut-scene asset is named after the speaker's enum member.
			Assert.NotNull(Content.Load<CutScene>(@"Metadata\Chapter01\CutScenes\" + nameof(eSpeaker.SergeantMuratov)));
			Assert.NotNull(Content.Load<HumanoidsMetadata>(@"Metadata\Chapter01\Entities\Humanoids\Humanoids"));
			Assert.NotNull(Content.Load<CreaturesMetadata>(@"Metadata\Chapter01\Entities\Creatures\Mobs"));
			Assert.NotNull(Content.Load<ObjectsMetadata>(@"Metadata\Chapter01\Entities\Objects\Searchables"));
		}
	}
}
