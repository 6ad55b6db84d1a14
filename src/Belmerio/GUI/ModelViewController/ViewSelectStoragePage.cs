/*
 * A page that draws a title and, while DrawStartGame is set, a pulsing Start button prompt
 * centered on the safe-frame bottom. Update advances the pulser that drives the prompt's
 * brightness. DrawGUI uses two text batches in turn, each opened and closed there: the fast batch
 * draws the shaded areas and the button, then the regular batch draws the title on top.
 */
using Belmerio.Core;
using Belmerio.Engine.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Text;

namespace Belmerio.GUI.ModelViewController
{
	public class ViewSelectStoragePage : ViewBasePage
	{
		private readonly Vector2 START_BUTTON_POSITION;

		public bool DrawStartGame;

		private readonly Pulser _pulser;

		public ViewSelectStoragePage()
		{
			START_BUTTON_POSITION = new Vector2(GUIDimensions.SAFE_FRAME.Center.X, GUIDimensions.SAFE_FRAME.Bottom);
			_pulser = new Pulser(0.8f, 0.4f, 1f);
		}

		public void Initialize()
		{
			// The Start label goes to the base Initialize together with a null second argument.
			Initialize(LocalizationHelper.GetStringBuilder(eTextTag.ButtonStart), null);
		}

		public void Update(float timeElapsed)
		{
			_pulser.Update(timeElapsed);
		}

		public override void DrawGUI(IGUI_LightManagerInterface guiLightManager)
		{
			GlobalAccess.TheFontManager.TheFastTextSpriteBatch.Begin();
			DrawShadedTitleArea();
			if (DrawStartGame)
			{
				DrawShadedBarArea();
				// Multiplying a color scales all four channels, alpha included, so the prompt
				// fades as well as darkens.
				Color c = Color.White * _pulser.Value;
				StringBuilder text = LocalizationHelper.GetStringBuilder(eTextTag.ButtonStart);
				ButtonLabelHelper.DrawButton(eButtonType.BButton, text, START_BUTTON_POSITION, eTextAlignment.Centre, c);
			}
			GlobalAccess.TheFontManager.TheFastTextSpriteBatch.End();
			FontManager.TheTextSpriteBatch.Begin();
			DrawTitle();
			FontManager.TheTextSpriteBatch.End();
		}
	}
}
