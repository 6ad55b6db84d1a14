/*
 * Draws a mission briefing panel: a lit frame in three parts, a title and description, then
 * objective images and labels that appear one after another. Callers run Initialize once to create
 * the two sprite batches, add objectives with AddObjectiveItem, and call Reset to restart the
 * reveal. Update advances _age, and DrawGUI draws the frame, then the images, then the text, so
 * each layer lands on top of the one before. ReadyToDrawItem gives images and labels the same _age
 * thresholds, so an objective's picture and its text appear together.
 */
using System.Collections.Generic;
using System.Text;
using Belmerio.Core;
using Belmerio.Engine.Graphics;
using Belmerio.GUI.Frames;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.GUI.DisplayBoxes
{
	/// <summary>
	/// Pairs an objective's localized text tag with the sprite already placed on its screen row.
	/// </summary>
	public struct ObjectiveItem
	{
		public eTextTag TextTag;
		public RegionedSprite RegionedSprite;
		
		public ObjectiveItem(eTextTag textTag, RegionedSprite regionedSprite)
		{
			TextTag = textTag;
			RegionedSprite = regionedSprite;
		}
	}

	public class MissionInformationBox : DisplayBox
	{
		private static int LEFT = 128;
		private static int TOP = 120;
		/// <summary>
		/// Static initializers run in textual order, so LEFT and TOP must stay declared above this.
		/// The title lands at (152, 141) and the description 38 pixels lower, at (152, 179).
		/// </summary>
		private static readonly Vector2 TITLE_POSITION = new Vector2(LEFT + 24, TOP + 21);
		private static readonly Vector2 DESCRIPTION_POSITION = TITLE_POSITION + new Vector2(0, 38);

		private readonly Rectangle UPPER_FRAME_TEXTURE_REGION
			= new Rectangle(0, 288, 1024, 176);
		/// <summary>
		/// The three screen regions stack without gaps: upper spans y 120 to 296, middle 296 to
		/// 424, and lower 424 to 600.
		/// </summary>
		private readonly Rectangle UPPER_FRAME_SCREEN_REGION
			= new Rectangle(LEFT, TOP, 1024, 176);
		private readonly Rectangle MIDDLE_FRAME_TEXTURE_REGION 
			= new Rectangle(0, 336, 1024, 128);
		private readonly Rectangle MIDDLE_FRAME_SCREEN_REGION 
			= new Rectangle(LEFT, 296, 1024, 128);
		private readonly Rectangle LOWER_FRAME_TEXTURE_REGION 
			= new Rectangle(0, 336, 1024, 176);
		private readonly Rectangle LOWER_FRAME_SCREEN_REGION 
			= new Rectangle(LEFT, 424, 1024, 176);

		/// <summary>
		/// The first objective image sits at (184, 247), and its label is offset to (272, 267), to
		/// the right of the image.
		/// </summary>
		private static readonly Vector2 FIRST_ITEM_IMAGE_POSITION
			= DESCRIPTION_POSITION + new Vector2(32, 68);

		private readonly Vector2 FIRST_ITEM_TEXT_POSITION
			= FIRST_ITEM_IMAGE_POSITION + new Vector2(88, 20);

		private readonly Vector2 BUTTON_POSITION = new Vector2(LEFT + 24, 548);
		private readonly int VERTICAL_GAP_BETWEEN_ITEMS = 100;
		private static float DELAY_BETWEEN_ITEMS = 0.5f;
		
		public bool ShowContinueButton;
		
		public eTextTag Title = eTextTag.MissionStartTitle;
		public eTextTag Description = eTextTag.MissionStartDescription;

		public List<ObjectiveItem> _objectiveItems = new List<ObjectiveItem>(4);

		private GUI_SpriteSheetBatch _frameSpriteBatch;
		private SpriteBatch _imagesSpriteBatch;
		private float _age;

		public void Initialize(Game game)
		{
			_frameSpriteBatch = new GUI_SpriteSheetBatch(game.GraphicsDevice, GlobalAccess.TheStewContentManager, eSpriteMaterial.GUI_01);
			_imagesSpriteBatch = new SpriteBatch(game.GraphicsDevice);
		}

		public override void Reset()
		{
			// Restarting the age at zero hides every objective again and replays the staggered
			// reveal.
			_age = 0;
		}
		
		public void AddObjectiveItem(eTextTag textTag, Rectangle textureRegion)
		{
			var imageRectangle = new Rectangle(
				(int)FIRST_ITEM_IMAGE_POSITION.X, 
				(int)FIRST_ITEM_IMAGE_POSITION.Y, 
				textureRegion.Width,
				textureRegion.Height);
			// Each new item goes one row below the last: with two items already added, the third
			// image starts 200 pixels below the first. DrawObjectivesText steps its labels by the
			// same gap, so each label stays beside its image.
			imageRectangle.Y += _objectiveItems.Count * VERTICAL_GAP_BETWEEN_ITEMS;

			// Images are cut from the Menu01 diffuse map, and textureRegion gives both the source
			// area and the drawn size.
			Texture2D diffuseMap = MaterialManager.MetaMaterials[(int)eSpriteMaterial.Menu01].DiffuseMap;
			_objectiveItems.Add(new ObjectiveItem(textTag, new RegionedSprite(textureRegion, imageRectangle, diffuseMap))); 
		}

		public override void Update(float timeElapsed)
		{
			MoreMathHelper.CountUpToOneThousand(ref _age, timeElapsed);
		}
		
		public override void DrawSprites(SpriteBatch spriteBatch)
		{
		}

		public override void DrawGUI(IGUI_LightManagerInterface guiLightManager)
		{
			DrawFrame(guiLightManager);
			DrawImages();
			DrawText();
		}

		private void DrawFrame(IGUI_LightManagerInterface guiLightManager)
		{
			_frameSpriteBatch.Light1 = guiLightManager.Lights[0];
			_frameSpriteBatch.Light2 = guiLightManager.Lights[1];
			_frameSpriteBatch.Light3 = guiLightManager.Lights[2];

			_frameSpriteBatch.Begin();
			_frameSpriteBatch.Draw(UPPER_FRAME_SCREEN_REGION, UPPER_FRAME_TEXTURE_REGION, Color.White);
			_frameSpriteBatch.Draw(MIDDLE_FRAME_SCREEN_REGION, MIDDLE_FRAME_TEXTURE_REGION, Color.White);
			_frameSpriteBatch.Draw(LOWER_FRAME_SCREEN_REGION, LOWER_FRAME_TEXTURE_REGION, Color.White);
			_frameSpriteBatch.End();
		}

		private void DrawText()
		{
			GlobalAccess.TheFontManager.TheFastTextSpriteBatch.Begin();
			GlobalAccess.TheFontManager.DrawString(eFont.Intermission, LocalizationHelper.GetStringBuilder(Title), TITLE_POSITION, GUIHelper.PAGE_COLOR);
			GlobalAccess.TheFontManager.DrawString(eFont.Small, LocalizationHelper.GetStringBuilder(Description), DESCRIPTION_POSITION, GUIHelper.PAGE_COLOR);
			DrawObjectivesText();
			DrawContinueButton();
			GlobalAccess.TheFontManager.TheFastTextSpriteBatch.End();
		}

		private void DrawObjectivesText()
		{
			Vector2 position = FIRST_ITEM_TEXT_POSITION;
			int objectiveItemsCount = _objectiveItems.Count;
			for(int i=0; i<objectiveItemsCount; i++)
			{
				bool weShouldDrawIt = ReadyToDrawItem(i);
				// Thresholds rise with the index, so once one item is not ready, none after it are
				// either, and the loop can stop.
				if(!weShouldDrawIt) break;
				
				GlobalAccess.TheFontManager.DrawString(eFont.Labels, LocalizationHelper.GetStringBuilder(_objectiveItems[i].TextTag), position, GUIHelper.WHITE_ADDITIVE_COLOR);
				position.Y += VERTICAL_GAP_BETWEEN_ITEMS;
			}
		}

		private void DrawContinueButton()
		{
			if (ShowContinueButton)
			{
				ButtonLabelHelper.DrawButton(eButtonType.AButton, LocalizationHelper.GetStringBuilder(eTextTag.ButtonContinue), BUTTON_POSITION);
			}
		}

		private void DrawImages()
		{
			_imagesSpriteBatch.Begin();
			int objectiveItemsCount = _objectiveItems.Count;
			for(int i=0; i<objectiveItemsCount; i++)
			{
				bool weShouldDrawIt = ReadyToDrawItem(i);
				if(!weShouldDrawIt) break;
				
				_objectiveItems[i].RegionedSprite.Draw(_imagesSpriteBatch, Color.White);
			}
			_imagesSpriteBatch.End();
		}

		private bool ReadyToDrawItem(int index)
		{
			// Item i shows once _age reaches (i + 1) times 0.5 seconds: the first at 0.5 seconds,
			// the third at 1.5.
			return _age >= (index + 1) * DELAY_BETWEEN_ITEMS;
		}
	}
}
