/*
 * Draws a translucent 64x64 search marker above an entity in the world. Setup must run before
 * Draw, because it creates the sprite whose screen rectangle the ScreenPosition setter changes.
 * Each Draw lifts the entity position one unit, projects it to the screen, adds the search offset
 * and draws the marker through the fast text batch.
 */
using Belmerio.Core;
using Belmerio.Entities;
using Belmerio.Engine.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.GUI.WorldIcons
{
	public class SearchableIcon : IWorldIconInterface
	{
		private readonly Vector3 WORLD_OFFSET = new(0.0f, 1.0f, 0.0f);

		private int SEARCHABLE_TEXTURE_X = 448;
		private int SEARCHABLE_TEXTURE_Y = 384;
		private int SEARCHABLE_TEXTURE_WIDTH = 64;
		private int SEARCHABLE_TEXTURE_HEIGHT = 64;

		private int SEARCHABLE_SCREEN_WIDTH = 64;
		private int SEARCHABLE_SCREEN_HEIGHT = 64;

		private int OFFSET_X = -8;
		private int OFFSET_Y = -48;

		private readonly Color SEARCHABLE_COLOR = new(0.75f, 0.75f, 0.75f, 0.5f);

		private RegionedSprite _searchable;
		private Vector2 _screenPosition;

		public Vector2 ScreenPosition
		{
			get { return _screenPosition; }
			set
			{
				// Adds ScreenOffset, then rounds to the nearest pixel and applies the marker
				// offsets; for 100.3, 200.3 the sprite lands at 92, 152, because Y subtracts 48
				// before truncating.
				_screenPosition = value + ScreenOffset;
				_searchable.screenRegion.X = (int)(_screenPosition.X + 0.5f) + OFFSET_X;
				_searchable.screenRegion.Y = (int)(_screenPosition.Y + 0.5f + OFFSET_Y);
			}
		}
		public Vector2 ScreenOffset { get; set; }

		public void Setup()
		{
			var textureRegion = new Rectangle(SEARCHABLE_TEXTURE_X, SEARCHABLE_TEXTURE_Y, SEARCHABLE_TEXTURE_WIDTH, SEARCHABLE_TEXTURE_HEIGHT);
			var screenRegion = new Rectangle(0, 0, SEARCHABLE_SCREEN_WIDTH, SEARCHABLE_SCREEN_HEIGHT);
			Texture2D texture = MaterialManager.MetaMaterials[(int)eSpriteMaterial.HUD_01].DiffuseMap;
			_searchable = new RegionedSprite(textureRegion, screenRegion, texture);
		}
		
		public void Draw(Vector3 entityPosition)
		{
			ScreenPosition = GUIHelper.ComputeIconScreenPosition(entityPosition + WORLD_OFFSET) + Searchable.SEARCH_OFFSET;
			GlobalAccess.TheFontManager.TheFastTextSpriteBatch.Draw(GlobalAccess.TheMaterialManager.FontsTexture, _searchable.screenRegion, _searchable.textureRegion, SEARCHABLE_COLOR);
		}
	}
}
