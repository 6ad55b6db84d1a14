/*
 * Sets up the easy, normal and commissar difficulty pages, which differ only in portrait texture
 * offset, text tags and label positions. Each Initialize first calls the base Initialize with its
 * portrait X offset, then sets up the inherited description and recommendation labels. The
 * commissar page puts its description higher, at y 432, and its recommendation lower, at y 564,
 * using its own position instead of the inherited RECOMMENDATION_POSITION.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Belmerio.Core;

namespace Belmerio.GUI.ModelViewController
{
   public class ViewDifficultyNormalPage : ViewDifficultyBasePage
   {
      // CONSTANT VARIABLES: -------------------------------------------------------------------------------------------------------------------------
      private static int PORTRAIT_SPRITE_TEXTURE_X = 544;
      private readonly Vector2 DESCRIPTION_POSITION = new Vector2(644, 448);

      // PUBLIC METHODS: ------------------------------------------------------------------------------------------------------------------------
      public void Initialize(Game game)
      {
         // The base Initialize runs first, before the inherited labels are set up here.
         Initialize(game, PORTRAIT_SPRITE_TEXTURE_X);

         _description.Setup(eTextTag.PageNormalDifficultyDescription, DESCRIPTION_POSITION, eFont.Labels, MAIN_COLOR);
         _recommendation.Setup(eTextTag.PageNormalDifficultyRecommendation, RECOMMENDATION_POSITION, eFont.Small, SECONDARY_COLOR);
      }
   }

   public class ViewDifficultyEasyPage : ViewDifficultyBasePage
   {
      /// <summary>
      /// X offset into the portrait texture handed to the base Initialize: 384 for easy, 544 for
      /// normal and 864 for commissar.
      /// </summary>
      private static int PORTRAIT_SPRITE_TEXTURE_X = 384;
      private readonly Vector2 DESCRIPTION_POSITION = new Vector2(644, 448);

      public void Initialize(Game game)
      {
         Initialize(game, PORTRAIT_SPRITE_TEXTURE_X);

         _description.Setup(eTextTag.PageEasyDifficultyDescription, DESCRIPTION_POSITION, eFont.Labels, MAIN_COLOR);
         _recommendation.Setup(eTextTag.PageEasyDifficultyRecommendation, RECOMMENDATION_POSITION, eFont.Small, SECONDARY_COLOR);
      }
   }

   public class ViewDifficultyCommissarPage : ViewDifficultyBasePage
   {
      private static int PORTRAIT_SPRITE_TEXTURE_X = 864;
      private readonly Vector2 DESCRIPTION_POSITION = new Vector2(644, 432);
      protected readonly Vector2 LOW_RECOMMENDATION_POSITION = new Vector2(644, 564);

      public void Initialize(Game game)
      {
         Initialize(game, PORTRAIT_SPRITE_TEXTURE_X);

         _description.Setup(eTextTag.PageCommissarDifficultyDescription, DESCRIPTION_POSITION, eFont.Labels, MAIN_COLOR);
         // Uses its own lower position instead of RECOMMENDATION_POSITION, which the other two
         // pages use.
         _recommendation.Setup(eTextTag.PageCommissarDifficultyRecommendation, LOW_RECOMMENDATION_POSITION, eFont.Small, SECONDARY_COLOR);
      }
   }
}
