using Belmerio.GUI.ModelViewController;
using Belmerio.Engine.Graphics;
using Belmerio.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
namespace Belmerio.GUI.ModelViewController
{
    /// <summary>
    /// This view class displays the description of the hardcore difficulty level. 
    /// </summary>
    public class ViewDifficultyHardcorePage : ViewDifficultyBasePage
    {
        #region Fields

        /// <summary>
        /// Horizontal offset of this difficulty's portrait on the shared portrait sheet, passed to
        /// the base class.
        /// </summary>
        private static int PORTRAIT_SPRITE_TEXTURE_X = 704;

        private readonly Vector2 DESCRIPTION_POSITION = new Vector2(644, 448);

        #endregion

        #region Methods

        /// <summary>
        /// Initializes the page's child elements.
        /// </summary>
        /// <param name="game"> The game to which this page belongs. </param>
        public void Initialize(Game game)
        {
            // The base Initialize must run first; it sets the title, background and portrait batch
            // the labels are drawn with.
            Initialize(game, PORTRAIT_SPRITE_TEXTURE_X);
            _description.Setup(eTextTag.PageHardcoreDifficultyDescription, DESCRIPTION_POSITION, eFont.Labels, MAIN_COLOR);
            _recommendation.Setup(eTextTag.PageHardcoreDifficultyRecommendation, RECOMMENDATION_POSITION, eFont.Small, SECONDARY_COLOR);
        }

        #endregion
    }
}
