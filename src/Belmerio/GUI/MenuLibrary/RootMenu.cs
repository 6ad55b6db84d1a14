/*
 * Top-level animated menu. It reads its glyph texture region from content, uses critical dampers
 * to move a highlight glyph and a fading glow toward the selected item, and turns directional,
 * select and cancel input into menu events while expanded. Update must run before Draw each frame,
 * because it sets the selected item and glyph target that drawing reads. When its transition
 * finishes an outro, it fires a CloseRootMenu event and resets itself. Drawing lights the frame
 * and text with an orange dynamic light placed at the glyph.
 */
using Belmerio.Engine.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.GUI.MenuLibrary
{
	public class RootMenu : SubMenu
	{
		public Vector2 Offset { get; set; }
		
		public MenuItemCollection MenuItems
		{
			get
			{
				return _menuItems;
			}
			set
			{
				_menuItems = value;
			}
		}

		private readonly Vector2 POSITION = new Vector2(96, 224);

		private const float DYNAMIC_LIGHT_Z = 0.1f;
		private static readonly Point DYNAMIC_LIGHT_OFFSET = new Point(276, 30);
		private static float DYNAMIC_LIGHT_RANGE = 0.25f;
		private static readonly Vector4 DYNAMIC_LIGHT_COLOR_AND_POWER = new Vector4(1, 0.65f, 0, 2.5f);

		private static readonly Rectangle GLOW_SOURCE_RECTANGLE = new Rectangle(720,0, 224,64);
		private static readonly Color GLOW_COLOR = new Color(1, 0.6f, 0);
		private const float GLOW_TARGET_ALPHA = 0.55f;
		private const float GLOW_SMOOTH_TIME = 0.2f;

		private const float GLYPH_SMOOTH_TIME = 0.075f;
		private const float GLYPH_INITIAL_HORIZONTAL_OFFSET = -640;

		/// <summary>
		/// When true, menu movement comes from the GUI scroll inputs; when false, it comes from the
		/// D-pad inputs.
		/// </summary>
		public bool _receivesLeftStickInput = true;

		private readonly Color GLYPH_COLOR = new Color(1, 1, 1, 1);
		private GUI_SpriteSheetBatch _guiSpriteSheetBatch;
		private Rectangle _glyphRectangle;
		private readonly Vector2CriticalDamper _glyphDamper
			= new Vector2CriticalDamper(Vector2.Zero, GLYPH_SMOOTH_TIME);

		private readonly FloatCriticalDamper _glowDamper
			= new FloatCriticalDamper(0, GLOW_SMOOTH_TIME);
		private BaseMenuItem _selectedMenuItem;
		private bool _rootOutroIsPlaying;
		
		public RootMenu()
		{
			DesiredPosition = POSITION;
		}

		public override void Read(ContentReader contentReader)
		{
			base.Read(contentReader);
			SetAsExpanded();

			IGraphicsDeviceService tempGraphicsDeviceService 
				= contentReader.ContentManager.ServiceProvider.GetService(typeof(IGraphicsDeviceService)) as IGraphicsDeviceService;
			// Without a graphics device service, the rest of the data is not read and the sprite
			// batch stays unset.
			if (tempGraphicsDeviceService == null)
			{
				return;
			}

			var graphicsDevice = tempGraphicsDeviceService.GraphicsDevice;

			// Reads must follow the content's order: two texture names, then the glyph rectangle
			// as X, Y, Width and Height.
			string tempBitmapTextureName = contentReader.ReadString();
			contentReader.ContentManager.Load<Texture2D>(tempBitmapTextureName);
			string tempMetaTextureName = contentReader.ReadString();
			contentReader.ContentManager.Load<Texture2D>(tempMetaTextureName);

			_glyphRectangle = new Rectangle(
				contentReader.ReadInt32(),
				contentReader.ReadInt32(),
				contentReader.ReadInt32(),
				contentReader.ReadInt32());

			_guiSpriteSheetBatch = new GUI_SpriteSheetBatch(graphicsDevice, contentReader.ContentManager, eSpriteMaterial.Menu01);
		}

		public override void Show()
		{
			_transition.Show();
			CurrentSelection = 0;
			SetAsExpanded();
			// The glyph starts 640 pixels to the left and slides in to the selected item through
			// its damper.
			ResetGlyphHorizontally();
		}

		public override void Hide()
		{
			Reset();
		}

		public void Update(float timeElapsed)
		{
			base.Update(timeElapsed, _guiSpriteSheetBatch.Light3);

			// UpdateSelectedMenuItem must run first, because UpdateGlyphPosition reads
			// _selectedMenuItem, which is null until the first selection update.
			UpdateSelectedMenuItem(timeElapsed);
			UpdateGlyphPosition(timeElapsed);
			_theRootOffsetDamper.Update(timeElapsed);
			
			if (Expanded)
			{
				if(_receivesLeftStickInput)
				{
					CheckAndFireEvent(eInput.GUI_ScrollUp, eMenuEventType.Up, timeElapsed);
					CheckAndFireEvent(eInput.GUI_ScrollDown, eMenuEventType.Down, timeElapsed);
					CheckAndFireEvent(eInput.GUI_ScrollLeft, eMenuEventType.Left, timeElapsed);
					CheckAndFireEvent(eInput.GUI_ScrollRight, eMenuEventType.Right, timeElapsed);
				}
				else
				{
					CheckAndFireEvent(eInput.GUI_DPadUp, eMenuEventType.Up, timeElapsed);
					CheckAndFireEvent(eInput.GUI_DPadDown, eMenuEventType.Down, timeElapsed);
					CheckAndFireEvent(eInput.GUI_DPadLeft, eMenuEventType.Left, timeElapsed);
					CheckAndFireEvent(eInput.GUI_DPadRight, eMenuEventType.Right, timeElapsed);
				}
				
				CheckAndFireEvent(eInput.GUI_Select, eMenuEventType.Press, timeElapsed);
				CheckAndFireEvent(eInput.GUI_Cancel, eMenuEventType.Cancel, timeElapsed);
			}

			// The flag stays set while the outro plays. The first frame with any other direction
			// fires CloseRootMenu once, then calls Reset.
			if (_transition.Direction == eTransitionDirection.Outro)
			{
				_rootOutroIsPlaying = true;
			}
			else if (_rootOutroIsPlaying && _transition.Direction != eTransitionDirection.Outro)
			{
				_rootOutroIsPlaying = false;

				FireEvent(this, new MenuEventArgs("CloseRootMenu", eMenuEventType.CloseRootMenu));
				Reset();
			}
		}

		public void Draw(Vector2 position, IGUI_LightManagerInterface guiLightManager)
		{
			if (!Expanded) return;
			
			DrawFrame(guiLightManager, position + _theRootOffsetDamper.CurrentValue);
			DrawText(position + _theRootOffsetDamper.CurrentValue);
		}

		public override void DrawText(Vector2 position)
		{
			FontManager.TheTextSpriteBatch.Begin();
			FontManager.TheTextSpriteBatch.Light3.ColorAndPower = DYNAMIC_LIGHT_COLOR_AND_POWER;
			base.DrawText(position);
			// Zeroing the light afterwards keeps its orange tint off later text drawn with the
			// same shared batch.
			FontManager.TheTextSpriteBatch.Light3.ColorAndPower = Vector4.Zero;
			FontManager.TheTextSpriteBatch.End();
		}

		protected override bool ShouldOffsetPosition()
		{
			return false;
		}

		void UpdateSelectedMenuItem(float timeElapsed)
		{
			BaseMenuItem lastSelectedMenuItem = _selectedMenuItem;

			_selectedMenuItem = GetSelectedMenuItem(false);
			// With nothing selected, the first item is used, so the glyph and glow still have a
			// target.
			if (_selectedMenuItem == null) _selectedMenuItem = _menuItems[0];
			
			bool selectedMenuItemHasChanged = _selectedMenuItem != lastSelectedMenuItem;
			if (selectedMenuItemHasChanged)
			{
				// A new selection restarts the glow at zero and fades it toward 0.55 alpha over
				// the 0.2 second smoothing time.
				_glowDamper.CurrentValue = 0;
				_glowDamper.TargetValue = GLOW_TARGET_ALPHA;

				if (_selectedMenuItem != null) _selectedMenuItem.IsSelected = true;
				if (lastSelectedMenuItem != null) lastSelectedMenuItem.IsSelected = false;
			}
			
			_glowDamper.Update(timeElapsed);
		}

		private void DrawFrame(IGUI_LightManagerInterface guiLightManager, Vector2 position)
		{
			var dynamicLight = guiLightManager.Lights[2];
			dynamicLight.PositionAndRange
				= GetDynamicLightPosition(_guiSpriteSheetBatch.GraphicsDevice.Viewport);

			_guiSpriteSheetBatch.Light1 = guiLightManager.Lights[0];
			_guiSpriteSheetBatch.Light2 = guiLightManager.Lights[1];
			_guiSpriteSheetBatch.Light3 = guiLightManager.Lights[2];

			_guiSpriteSheetBatch.Begin();
			_guiSpriteSheetBatch.Light3.ColorAndPower = DYNAMIC_LIGHT_COLOR_AND_POWER;
			// Drawing in this order puts the glow under the frame and the glyph above it.
			if(ShouldDrawGlow)DrawGlow(position);
			DrawFrame(position, _guiSpriteSheetBatch, _glyphRectangle);
			DrawGlyph(position);
			_guiSpriteSheetBatch.Light3.ColorAndPower = Vector4.Zero;
			_guiSpriteSheetBatch.End();
		}

		private void ResetGlyphHorizontally()
		{
			var newValue = _glyphDamper.CurrentValue;
			newValue.X = GLYPH_INITIAL_HORIZONTAL_OFFSET;
			_glyphDamper.CurrentValue = newValue;
		}

		void UpdateGlyphPosition(float timeElapsed)
		{
			_glyphDamper.TargetValue = _selectedMenuItem.GetButtonPosition();
			_glyphDamper.Update(timeElapsed);
		}

		/// <summary>
		/// Example: on a 1280 by 720 viewport with the glyph at (364, 330), the offset point is
		/// (640, 360), giving clip coordinates (0, 0), the screen centre. The y sign flips because
		/// screen y grows downward.
		/// </summary>
		private Vector4 GetDynamicLightPosition(Viewport viewport)
		{
			// Shift and scale screen space to clip space of GUI
			return new Vector4(
				((_glyphDamper.CurrentValue.X + DYNAMIC_LIGHT_OFFSET.X) / viewport.Width) * 2 - 1,
				((_glyphDamper.CurrentValue.Y + DYNAMIC_LIGHT_OFFSET.Y) / viewport.Height) * -2 + 1,
				DYNAMIC_LIGHT_Z,
				DYNAMIC_LIGHT_RANGE);
		}

		private Vector2 DrawGlyph(Vector2 position)
		{
			_guiSpriteSheetBatch.Draw(new Rectangle(
				(int)(_glyphDamper.CurrentValue.X + position.X),
				(int)(_glyphDamper.CurrentValue.Y + position.Y),
				(int)GLYPH_SIZE.X,
				(int)GLYPH_SIZE.Y), _glyphRectangle, GLYPH_COLOR);

			return position;
		}

		private void DrawGlow(Vector2 position)
		{
			Color tempGlowColor = GLOW_COLOR;
			// The damped alpha becomes a byte: at the 0.55 target, the glow alpha is 140.
			tempGlowColor.A = (byte)(_glowDamper.CurrentValue * 255);

			// The glow rectangle extends 32 pixels beyond the selected item on every side.
			_guiSpriteSheetBatch.Draw(new Rectangle(
				(int)(_selectedMenuItem.CurrentPosition.X + position.X - 32),
				(int)(_selectedMenuItem.CurrentPosition.Y + position.Y - 32),
				(int)_selectedMenuItem.CurrentSize.X + 64,
				(int)_selectedMenuItem.CurrentSize.Y + 64), GLOW_SOURCE_RECTANGLE, tempGlowColor);
		}
	}
}
