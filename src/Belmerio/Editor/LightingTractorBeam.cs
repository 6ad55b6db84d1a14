/*
 * Editor beam for placing and removing point lights. In selecting mode it highlights the light
 * nearest in 2D and posts a cut event. Otherwise it posts paste, grow or shrink events at
 * FloatingObjectPosition. Hue, saturation and power come from menu spinners through MenuEvents.
 * Each Update handles input first, so the selecting state is current before colours, beam graphics
 * and transform are updated. Drawing the bounding sphere writes the drawn colour into the RGB of
 * LightColorAndPower, so that property follows the most recent draw.
 */
using Belmerio.Core;
using Belmerio.Engine.Graphics;
using Belmerio.GUI.MenuLibrary;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Text;

namespace Belmerio.Editor
{
	public class LightingTractorBeam : BaseTractorBeam
	{
		private const int SPHERE_TESSELLATION = 18;
		private const float ORIGIN_SPHERE_DIAMETER = 0.6f;
		private const float OUTER_BOUNDING_SPHERE_OFFSET = 0.15f;
		private const float POWER_MINIMUM = 0.1f;
		/// <summary>
		/// Power is (unit + 0.1) * 2.4: a spinner at 0 of 10 gives 0.24, and 9 of 10 gives 2.4.
		/// </summary>
		private const float POWER_RANGE = 2.4f;
		/// <summary>
		/// Lights sit this far above the beam's floating position, and the beam's drawn height
		/// while pasting uses the same value.
		/// </summary>
		private const float LIGHT_ALTITUDE = 2.2f;

		public float LightDiameter { get; set; }

		public Vector4 LightPositionAndRadius
		{
			get
			{
				// W carries the radius: a diameter of 10 gives a radius of 5, and Y is then raised
				// by LIGHT_ALTITUDE.
				Vector4 lightPositionAndRadius = new Vector4( FloatingObjectPosition, LightDiameter / 2.0f );
				lightPositionAndRadius.Y += LIGHT_ALTITUDE;
				return lightPositionAndRadius;
			}
		}

		public Vector4 LightColorAndPower
		{
			// RGB is replaced in DrawBoundingSphere, and W only changes in ChangePower.
			get { return _lightColorAndPower; }
		}

		private readonly Vector2 MENU_POSITION = new Vector2( 448.0f, 524.0f );
		private readonly Color INNER_PASTE_LIGHT_COLOR = new Color( 1.0f, 1.0f, 1.0f, 0.6f );
		private readonly Color OUTER_PASTE_LIGHT_COLOR = new Color( 1.0f, 1.0f, 1.0f, 0.3f );

		private TractorBeamMenu _menu;
		private SpherePrimitive _originSphere;
		private SpherePrimitive _innerBoundingSphere;
		private SpherePrimitive _outerBoundingSphere;
		/// <summary>
		/// These start at a hue of 60 degrees and 30 percent saturation until a spinner changes
		/// them.
		/// </summary>
		private float _lightHueInDegrees = 60.0f;
		private float _lightSaturationPercent = 30.0f;
		private Vector4 _lightColorAndPower = new Vector4( 1.0f, 1.0f, 1.0f, 0.3f );

		public override void Initialize( Game game, List<WorldModel> models, List<LightInstance> lights )
		{
			///	base
			///
			base.Initialize( game, models, lights );

			///	properties
			///
			LightDiameter = 10.0f;

			///	primitives
			///
			CreateBoundingSpherePrimitives( game.GraphicsDevice );

			///	event handlers
			///
			MenuEvents.Handlers += OnMenuEvents;
		}

		private void CreateBoundingSpherePrimitives( GraphicsDevice graphicsDevice )
		{
			// The inner and outer spheres are built at unit diameter, so the SetScale calls later
			// give their world diameter directly.
			_originSphere = new SpherePrimitive(
				graphicsDevice,
				ORIGIN_SPHERE_DIAMETER,
				SPHERE_TESSELLATION,
				theBeamGraphics.BeamColor.UnitAdditiveAlpha );

			_innerBoundingSphere = new SpherePrimitive(
				graphicsDevice,
				1.0f,
				SPHERE_TESSELLATION,
				theBeamGraphics.BeamColor.UnitAdditiveAlpha );

			_outerBoundingSphere = new SpherePrimitive(
				graphicsDevice,
				1.0f,
				SPHERE_TESSELLATION,
				0.0f );
		}

		public override void LoadContent()
		{
			string menuFile = @"Metadata\Menus\EditorLightingTractorBeamMenu";
			_menu =
				new TractorBeamMenu(
					GlobalAccess.TheStewContentManager.Load< RootMenu >( menuFile ) );
			_menu.Initialize( _game );
		}

		public override void Update( float timeElapsed )
		{
			// Input runs first so UpdateIsSelecting has settled the mode before colours and
			// transform depend on it.
			ProcessInput();
			UpdateColors();
			theBeamGraphics.Update( timeElapsed );
			UpdateTransform( timeElapsed );
			_menu.Update( timeElapsed );
		}

		private void UpdateTransform( float timeElapsed )
		{
			Vector3 tractorBeamSize = Vector3.Zero;

			// While selecting, the highlight is recomputed every frame and the beam size stays
			// zero. While pasting, the beam is sized to the light diameter and altitude.
			if ( IsSelecting )
			{
				_highlightedLightIndex = FindClosestLight();
			}
			else
			{
				tractorBeamSize = new Vector3( LightDiameter );
				tractorBeamSize.Y = LIGHT_ALTITUDE;
			}
			_theBeamTransform.Update( this, timeElapsed, tractorBeamSize );
		}

		private void ProcessInput()
		{
			UpdateIsSelecting();

			// Cut is only possible while selecting. The else-if chain lets at most one of paste,
			// grow or shrink post per frame, and paste is checked first.
			if ( IsSelecting )
			{
				if ( GlobalAccess.TheInputManager.WasReleasedThenPressedDown( eInput.TractorBeamCut ) )
				{
					_tractorBeamEventArgs.Setup( eTractorBeamEventType.CutLight, FloatingObjectPosition );
					TractorBeamEvents.Post( this, _tractorBeamEventArgs );
				}
			}
			else if ( GlobalAccess.TheInputManager.WasReleasedThenPressedDown( eInput.TractorBeamPaste ) )
			{
				_tractorBeamEventArgs.Setup( eTractorBeamEventType.PasteLight, FloatingObjectPosition );
				TractorBeamEvents.Post( this, _tractorBeamEventArgs );
			}
			else if ( GlobalAccess.TheInputManager.WasReleasedThenPressedDown( eInput.TractorBeamIncreaseDiameter ) )
			{
				_tractorBeamEventArgs.Setup( eTractorBeamEventType.IncreaseLightDiameter, FloatingObjectPosition );
				TractorBeamEvents.Post( this, _tractorBeamEventArgs );
			}
			else if ( GlobalAccess.TheInputManager.WasReleasedThenPressedDown( eInput.TractorBeamDecreaseDiameter ) )
			{
				_tractorBeamEventArgs.Setup( eTractorBeamEventType.DecreaseLightDiameter, FloatingObjectPosition );
				TractorBeamEvents.Post( this, _tractorBeamEventArgs );
			}

			// Altitude is updated each frame whatever the mode.
			UpdateAltitude();
		}

		public override void DrawModels( GraphicsDevice graphicsDevice )
		{
			base.DrawModels( graphicsDevice );
			DrawBoundingSphere( graphicsDevice );
		}

		/// <summary>
		/// A linear scan by DistanceToIn2D. The strict &lt; keeps the earliest light on a tie, and
		/// an empty list still returns index 0.
		/// </summary>
		private int FindClosestLight()
		{
			int closestIndex = 0;
			float closestDistance = float.MaxValue;

			for ( int i = 0; i < _lights.Count; i++ )
			{
				Vector3 lightPosition =
					new Vector3(
						_lights[ i ].PositionAndRadius.X,
						_lights[ i ].PositionAndRadius.Y,
						_lights[ i ].PositionAndRadius.Z );
				float lightDistance = DistanceToIn2D( lightPosition );

				if ( lightDistance < closestDistance )
				{
					closestDistance = lightDistance;
					closestIndex = i;
				}
			}

			return closestIndex;
		}

		private void DrawBoundingSphere( GraphicsDevice graphicsDevice )
		{
			if ( IsSelecting )
			{
				Vector4 positionAndRadius = HighlightedLight.PositionAndRadius;
				DrawBoundingSphere( graphicsDevice, positionAndRadius );
			}
			else
			{
				DrawBoundingSphere( graphicsDevice, LightPositionAndRadius );
			}
		}

		private void DrawBoundingSphere( GraphicsDevice graphicsDevice, Vector4 positionAndRadius )
		{
			// W is a radius, so it is doubled because the spheres were built at unit diameter.
			float lightDiameter = positionAndRadius.W * 2.0f;
			Matrix lightTransform =
				Matrix.CreateTranslation(
				positionAndRadius.X,
				positionAndRadius.Y,
				positionAndRadius.Z );

			Color pasteLightColor = new Color( theBeamGraphics.BeamColor.Outer.ToVector4() );

			// When pasting, the colour comes from hue and saturation at full value. When
			// selecting, it stays the beam's outer colour.
			if ( IsSelecting == false )
			{
				float lightSaturationUnit = _lightSaturationPercent / 100.0f;
				float lightValueUnit = 1.0f;
				MoreMathHelper.HSVtoRGB( _lightHueInDegrees % 360.0f, lightSaturationUnit, lightValueUnit, ref pasteLightColor );
			}

			_originSphere.Draw( lightTransform, Color.White );

			_innerBoundingSphere.SetScale( new Vector3( lightDiameter ) );
			_innerBoundingSphere.Draw( lightTransform, pasteLightColor );

			// The outer shell is 0.15 wider than the inner one: a 10 m light gives 10.15.
			_outerBoundingSphere.SetScale( new Vector3( lightDiameter + OUTER_BOUNDING_SPHERE_OFFSET ) );
			_outerBoundingSphere.Draw( lightTransform, pasteLightColor );
			// The power in W is kept and RGB takes the colour just drawn, so in selecting mode it
			// takes the beam colour.
			_lightColorAndPower = new Vector4( pasteLightColor.ToVector3(), _lightColorAndPower.W );
		}

		protected override void UpdateColors()
		{
			if ( IsSelecting )
			{
				theBeamGraphics.BeamColor.innerColor.TargetValue = INNER_CUT_COLOR.ToVector4();
				theBeamGraphics.BeamColor.outerColor.TargetValue = OUTER_CUT_COLOR.ToVector4();
			}
			else
			{
				// The beam tint uses a fixed saturation of 0.5 rather than
				// _lightSaturationPercent, so only hue changes it.
				Color pasteLightColor = new Color( OUTER_PASTE_LIGHT_COLOR.ToVector4() );

				MoreMathHelper.HSVtoRGB( _lightHueInDegrees, 0.5f, 1.0f, ref pasteLightColor );

				theBeamGraphics.BeamColor.innerColor.TargetValue = pasteLightColor.ToVector4();
				theBeamGraphics.BeamColor.outerColor.TargetValue = pasteLightColor.ToVector4();
			}
		}

		public override void DrawGUI( IGUI_LightManagerInterface guiLightManager )
		{
			// Diameter text and the tooltip go through two different sprite batches, each with its
			// own Begin and End.
			FontManager.TheTextSpriteBatch.Begin();
			DrawPositionAndDirection();

			if ( IsSelecting == false )
			{
				DrawDiameter();
			}
			FontManager.TheTextSpriteBatch.End();

			GlobalAccess.TheFontManager.TheFastTextSpriteBatch.Begin();
			if ( IsSelecting )
			{
				DrawSelectedLightText();
			}
			GlobalAccess.TheFontManager.TheFastTextSpriteBatch.End();

			_menu.Draw( MENU_POSITION, guiLightManager );
		}

		private void DrawDiameter()
		{
			string text = string.Format( "Diameter: {0}m", LightDiameter );

			Vector2 size = GlobalAccess.TheFontManager.Get( eFont.Small ).MeasureString( text );
			Vector2 alignment = TextHelper.GetAlignmentOffset( size, eTextAlignment.Right );
			int lineSpacing = GlobalAccess.TheFontManager.Get( eFont.Small ).LineSpacing;
			// The right-alignment offset is applied at x 640, and the text sits one line below the
			// top of the safe frame.
			Vector2 drawPosition =
				new Vector2(
					640.0f + alignment.X,
					GUIDimensions.SAFE_FRAME.Top + lineSpacing );

			FontManager.TheTextSpriteBatch.DrawShadowedText(
				new StringBuilder( text ),
				eFont.Small,
				drawPosition,
				EditorContext.INFO_COLOR,
				EditorContext.SHADOW_COLOR,
				TextHelper.SMALL_SHADOW_OFFSETS );
		}

		private void DrawSelectedLightText()
		{
			// The delete tooltip is shown only when at least one light exists.
			if ( _lights.Count > 0 )
			{
				StringBuilder text = new StringBuilder( 128 );
				text.Append( LocalizationHelper.GetStringBuilder( eTextTag.EditorDeleteLightToolTip ) );

				Vector2 position =
					new Vector2(
						640.0f,
						GUIDimensions.SAFE_FRAME.Bottom );

				ButtonLabelHelper.DrawButton( eButtonType.BButton, text, position, eTextAlignment.Right );
			}
		}

		private void OnMenuEvents( object sender, MenuEventArgs menuEventArgs )
		{
			/// If the context is the editor, and the sender is a spinner, and the menu event type is a spin,
			/// and no light is being selected
			///
			bool isAcceptableState =
				Context.Current == eContext.EDITOR &&
				sender.GetType() == typeof( MenuSpinner ) &&
				menuEventArgs.Type == eMenuEventType.Spin &&
				IsSelecting == false;

			if ( isAcceptableState )
			{
				MenuSpinner spinner = ( MenuSpinner ) sender;
				string spinnerText = spinner.Text.ToString();
	
				// Spinners are told apart by their displayed text, and any other label is ignored.
				switch ( spinnerText )
				{
				case "Hue":
					ChangeHue( spinner );
					break;
				case "Saturation":
					ChangeSaturation( spinner );
					break;
				case "Power":
					ChangePower( spinner );
					break;
				}
			}
		}

		private void ChangeHue( MenuSpinner spinner )
		{
			float amount = GetUnitAmount( spinner );
			_lightHueInDegrees = amount * 360.0f;
			Flare( eFlareIntensity.Medium );
		}

		private void ChangeSaturation( MenuSpinner spinner )
		{
			float amount = GetUnitAmount( spinner );
			_lightSaturationPercent = amount * 100.0f;
			Flare( eFlareIntensity.Medium );
		}

		private void ChangePower( MenuSpinner spinner )
		{
			float amount = GetUnitAmount( spinner );
			// See POWER_RANGE for the worked range.
			_lightColorAndPower.W = (amount + POWER_MINIMUM) * POWER_RANGE;
			Flare( eFlareIntensity.Medium );
		}

		private float GetUnitAmount( MenuSpinner spinner )
		{
			int valueCount = spinner.SpinnerItems.Count;

			int selection = spinner.Selection;
			// Selection over count: 5 of 10 gives 0.5, for example a hue of 180. A valid selection
			// never reaches 1. With no items the float division yields NaN or infinity.
			float amount = selection / ( float ) valueCount;

			return amount;
		}
	}
}
