/*
 * Builds the exit-game page from the shared base page. Initialize passes the localized
 * return-to-dashboard label to the base and sets up two text labels, a description and an
 * advertisement, at fixed positions and in different fonts and colours. DrawGUI renders in two
 * sprite batches: the shaded areas, labels, website and buttons in the fast text batch, and then
 * the title in the separate text batch.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Belmerio.Core;
using Belmerio.Engine.Graphics;
using Belmerio.GUI.Frames;

namespace Belmerio.GUI.ModelViewController
    {
    public class ViewExitGamePage : ViewBasePage
        {
        #region properties
        private readonly Label _description = new Label();

        private readonly Label _advertisedGame = new Label();

        protected readonly Vector2 DESCRIPTION_POSITION = new Vector2(692, 236);

        protected readonly Vector2 ADVERT_POSITION = new Vector2(692, 408);
        #endregion
        #region lifecycle
        public void Initialize(Game game)
            {
            base.Initialize(LocalizationHelper.GetStringBuilder(eTextTag.ButtonReturnToDashboard), null);
            _description.Setup(eTextTag.PageExitDescription, DESCRIPTION_POSITION, eFont.Intermission, MAIN_COLOR);
            _advertisedGame.Setup(eTextTag.PageExitAdvertisedGame, ADVERT_POSITION, eFont.Small, SECONDARY_COLOR);
            }

        public override void DrawGUI(IGUI_LightManagerInterface guiLightManager)
            {
            GlobalAccess.TheFontManager.TheFastTextSpriteBatch.Begin();

            DrawShadedAreas();
            _description.Draw();
            _advertisedGame.Draw();
            DrawWebsite();
            DrawButtons();

            GlobalAccess.TheFontManager.TheFastTextSpriteBatch.End();

            // Each batch is ended before the next begins. The title is drawn in its own batch
            // after everything else, so it appears over the rest of the page.
            FontManager.TheTextSpriteBatch.Begin();

            DrawTitle();

            FontManager.TheTextSpriteBatch.End();
            }
        #endregion
        }
    }
