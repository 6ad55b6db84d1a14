using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Belmerio.Core;
using Belmerio.Core.Debugging;
using Belmerio.Settings;

namespace Belmerio.Engine.Graphics
{
   /// <summary>
   /// Manages the drawing of the sprites claimed by scripts to be on the overlay.
   /// </summary>
   public class SOLLETRO_Sprites : DrawableGameComponent
   {
      /// <summary>
      /// Owns the GUI lights shared by the text sprite batch and the GUI drawing.
      /// </summary>
      public readonly GUI_LightManager LightManager = new GUI_LightManager();
      private SpriteBatch _overlaySpriteBatch;

      public SOLLETRO_Sprites(Game game)
         : base(game)
      {
      }

      /// <summary>
      /// Allows the game component to perform any initialization it needs to before starting
      /// to run.  This is where it can query for any required services and load content.
      /// </summary>
      public override void Initialize()
      {
         _overlaySpriteBatch = new SpriteBatch(base.Game.GraphicsDevice);
         LightManager.Initialize();
      }

      /// <summary>
      /// Allows the game component to update itself.
      /// </summary>
      /// <param name="gameTime">Provides a snapshot of timing values.</param>
      public override void Update(GameTime gameTime)
      {
         GarbageTracer.Begin(Garbage.SOLLETRO_Sprites);

         LightManager.Update(GUIHelper.GetTimeElapsed(gameTime));

         // Lights are copied into the text batch every frame so the text follows the animated GUI
         // lights.
         FontManager.TheTextSpriteBatch.Light1 = LightManager.Lights[(int) eGUI_Light.Fill];
         FontManager.TheTextSpriteBatch.Light2 = LightManager.Lights[(int) eGUI_Light.Rim];
         // only use two lights
         FontManager.TheTextSpriteBatch.Light3 = LightManager.Lights[(int) eGUI_Light.Dynamic];
         // Blanks the third light so only two lights affect the text. Light3 is the same object
         // held in LightManager, so that light's colour is cleared as well.
         FontManager.TheTextSpriteBatch.Light3.ColorAndPower = Vector4.Zero;

         GarbageTracer.End();
      }

      /// <summary>
      /// This is called when the game component should draw itself.
      /// </summary>
      /// <param name="gameTime">Provides a snapshot of timing values.</param>
      public override void Draw(GameTime gameTime)
      {
         GarbageTracer.Begin(Garbage.SOLLETRO_Sprites);

         PIXHelper.BeginEvent("SOLLETRO_Sprites.Draw()");
         using (new ProfileMarker(SOLLETRO_ProfilerManager.drawGUI))
         {
            // Sets alpha blending for DrawGUI, which does not start its own SpriteBatch here.
            base.Game.GraphicsDevice.BlendState = BlendState.AlphaBlend;

            // A developer setting turns overlay sprites off, but the GUI still draws.
            if (SettingsSingleton.Instance.Dev.DrawSprites)
            {
               DrawSprites();
            }

            DrawGUI();
         }

         PIXHelper.EndEvent();

         GarbageTracer.End();
      }

      private void DrawSprites()
      {
         PIXHelper.BeginEvent("SOLLETRO_Sprites.DrawSprites()");
         // Deferred mode draws the sprites in the order they are submitted.
         _overlaySpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
         ((IDrawSpritesInterface) GlobalAccess.TheContext).DrawSprites(_overlaySpriteBatch);
         _overlaySpriteBatch.End();

         PIXHelper.EndEvent();
      }

      private void DrawGUI()
      {
         PIXHelper.BeginEvent("SOLLETRO_Sprites.DrawGUI()");
         ((IDrawSpritesInterface) GlobalAccess.TheContext).DrawGUI(LightManager);
         PIXHelper.EndEvent();
      }
   }
}
