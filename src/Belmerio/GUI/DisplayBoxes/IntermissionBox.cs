/*
 * Shows a timed intermission caption: wrapped text centred near the bottom of the safe frame over
 * two dark bars, with text and bars sharing one fade-in, hold and fade-out opacity curve.
 * Initialize copies the content and calls Setup, which wraps, measures and places the text, and
 * Reset zeroes the age that drives the curve. Update advances that age only for location-name
 * boxes and posts a Continue event once it passes the lifetime. DrawSprites draws the bars and
 * DrawGUI the text, both scaled by GetUnitOpacity.
 */
using System;
using System.Text;
using Belmerio.Core;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Belmerio.Engine.Graphics;

namespace Belmerio.GUI.DisplayBoxes
{
	public class IntermissionBox : DisplayBox
	{
		#region Members
		public StringBuilder Text;
		#endregion


		#region Properties
		public eIntermissionType Type { get; set; }
		#endregion


		#region Sprites
		private RegionedSprite _upperBarSprite = new RegionedSprite(UPPER_BAR_TEXTURE_REGION, UPPER_BAR_SCREEN_REGION);
		private RegionedSprite _lowerBarSprite = new RegionedSprite(LOWER_BAR_TEXTURE_REGION, LOWER_BAR_SCREEN_REGION);
		#endregion


		#region Static Fields
		private static readonly Rectangle UPPER_BAR_TEXTURE_REGION = new Rectangle(984, 176, 0, 16);
		private static readonly Rectangle UPPER_BAR_SCREEN_REGION = new Rectangle(0, 448, GUIDimensions.WIDTH, 128);
		private static readonly Rectangle LOWER_BAR_TEXTURE_REGION = new Rectangle(984, 192, 0, 0);
		private static readonly Rectangle LOWER_BAR_SCREEN_REGION = new Rectangle(0, 576, GUIDimensions.WIDTH, 144);
		private static readonly Color BAR_COLOR = new Color(0, 0, 0, 1);
		private const float FRAME_OPACITY = .5f;
		private const float INTERMISSION_BOX_FADE_IN_DURATION = .5f;
		private const float INTERMISSION_BOX_OPAQUE_DURATION = 3;
		private const float INTERMISSION_BOX_FADE_OUT_DURATION = .5f;
		/// <summary>
		/// Sum of the three phases, 0.5 + 3 + 0.5 = 4 seconds; the fade-out in GetUnitOpacity ends
		/// at exactly this age.
		/// </summary>
		private const float LIFETIME = INTERMISSION_BOX_FADE_IN_DURATION + INTERMISSION_BOX_OPAQUE_DURATION + INTERMISSION_BOX_FADE_OUT_DURATION;
		#endregion


		#region Private Fields
		/// <summary>
		/// Seconds since the last Reset and the only changing input to GetUnitOpacity.
		/// </summary>
		private float _age;
		#endregion


		#region Public Methods
		public void Initialize(IntermissionBoxContent intermissionBoxContent, Game game)
		{
			Text = new StringBuilder(intermissionBoxContent.Text);
			Type = intermissionBoxContent.Type;

			_game = game;
			_guiTexture = MaterialManager.MetaMaterials[(int)eSpriteMaterial.HUD_01].DiffuseMap;
			// Setup runs last because it wraps and measures the Text assigned above.
			Setup();
		}


		public override void Reset()
		{
			base.Reset();
			_age = 0;
		}


		public override void Update(float timeElapsed)
		{
			switch(Type)
			{
				case eIntermissionType.StartOfMission:
					UpdateLifeStageFromInput(timeElapsed);
					break;

				case eIntermissionType.NameOfLocation:
					UpdateLifeStageFromInput(timeElapsed);

					_age += timeElapsed;

					// After 4 seconds a Continue event is posted; the check repeats on every later
					// update while the type stays NameOfLocation.
					if(_age > LIFETIME)
					{
						DisplayBoxEventArgs args = new DisplayBoxEventArgs(eDisplayBoxEventType.Continue);
						DisplayBoxEvents.Post(this, args);
					}
					break;

				default:
					// Any type other than the two handled cases is rejected at the first update.
					throw new InvalidOperationException("Unknown type of IntermissionBox");
			}
		}


		public override void DrawSprites(SpriteBatch spriteBatch)
		{
			// The bar colour vector is scaled by the fade curve and then by FRAME_OPACITY, so at
			// mid-fade (0.5) the bars get a quarter of BAR_COLOR's components.
			Color color = new Color(BAR_COLOR.ToVector4() * GetUnitOpacity() * FRAME_OPACITY);
			_upperBarSprite.Draw(spriteBatch, color);
			_lowerBarSprite.Draw(spriteBatch, color);
		}


		public override void DrawGUI(IGUI_LightManagerInterface guiLightManager)
		{
			// DrawTitle draws into the fast text batch, so it must stay between this Begin and
			// End.
			GlobalAccess.TheFontManager.TheFastTextSpriteBatch.Begin();
			DrawTitle();
			GlobalAccess.TheFontManager.TheFastTextSpriteBatch.End();
		}
		#endregion // end public methods


		#region Non-Public Methods
		private void Setup()
		{
			_upperBarSprite.texture = MaterialManager.MetaMaterials[(int)eSpriteMaterial.HUD_01].DiffuseMap;
			_lowerBarSprite.texture = MaterialManager.MetaMaterials[(int)eSpriteMaterial.HUD_01].DiffuseMap;

			_font = eFont.Small;
			SpriteFont spriteFont = GlobalAccess.TheFontManager.Get(_font);

			// Lines wrap 120 pixels narrower than the safe frame.
			int wrapWidth = GUIDimensions.SAFE_FRAME.Width - 120;
			TextHelper.SLOW_WrapText(spriteFont, Text, wrapWidth);
			// Measured after the wrap call and rounded to the nearest pixel, e.g. 399.6 becomes
			// 400.
			int width = (int)(spriteFont.MeasureString(Text).X + 0.5f);

			_textColor = GUIHelper.COMBAT_ADDITIVE_COLOR;
			// Centred across a GUIDimensions.WIDTH-wide screen; e.g. a 400-pixel line starts at
			// x = 440.
			_textPosition = new Vector2((GUIDimensions.WIDTH - width) / 2, 
				GUIDimensions.SAFE_FRAME.Bottom - 56);
		}


		private void DrawTitle()
		{
			Color color = new Color(_textColor.ToVector4() * GetUnitOpacity());
			SpriteFont spriteFont = GlobalAccess.TheFontManager.Get(_font);
			GlobalAccess.TheFontManager.TheFastTextSpriteBatch.DrawString(spriteFont, Text, _textPosition, color);
		}


		private float GetUnitOpacity()
		{
			float unitOpacity;

			// Piecewise curve over _age: linear from 0 to 1 during the first 0.5 s, 1 until 3.5 s,
			// linear back to 0 by 4 s, then 0. For example, _age 0.25 gives 0.5, and _age 3.75
			// gives 1 - 0.25 / 0.5 = 0.5.
			if(_age <= INTERMISSION_BOX_FADE_IN_DURATION)
			{
				unitOpacity = _age / INTERMISSION_BOX_FADE_IN_DURATION;
			}
			else
			{
				float fadeOutBegin = INTERMISSION_BOX_FADE_IN_DURATION + INTERMISSION_BOX_OPAQUE_DURATION;

				if(_age > fadeOutBegin)
				{
					float fadeOutAge = _age - fadeOutBegin;

					// Near the end of the life of this object, fade out.
					if(fadeOutAge < INTERMISSION_BOX_FADE_OUT_DURATION)
					{
						unitOpacity = 1 - (fadeOutAge / INTERMISSION_BOX_FADE_OUT_DURATION);
					}
					else
					{
						unitOpacity = 0;
					}
				}
				else
				{
					unitOpacity = 1; // Box should be opaque.
				}
			}

			return unitOpacity;
		}
		#endregion // end non-public methods
	}
} // end namespace Belmerio.GUI.DisplayBoxes
