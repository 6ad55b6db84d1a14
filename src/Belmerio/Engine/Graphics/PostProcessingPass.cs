/*
 * Runs the final full-screen pass. It reads the rendered scene from a render target and applies
 * brightness, film grain, vignette, saturation and menu line effects through one shader.
 * LoadContent must run before Draw: it builds a random film grain texture and fetches the vignette
 * and lines textures from the material manager. Draw sets render states and parameters, then picks
 * a technique from the settings and context. Finally it applies the effect and draws through the
 * base viewport pass.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Belmerio;
using Belmerio.Settings;
using Belmerio.Core;
using Belmerio.Core.Debugging;

namespace Belmerio.Engine.Graphics
{
    public class PostProcessingPass : ViewportPass
    {
        private const int FILM_GRAIN_MAP_WIDTH = 320;
        private const int FILM_GRAIN_MAP_HEIGHT = 180;

        private const float LINES_SCALE_U = 0.1171875f;
        private const float LINES_OFFSET_U = 0.87890625f;

        private const float FILM_GRAIN_MINIMUM_RED = 0.0f;
        private const float FILM_GRAIN_MAXIMUM_RED = 1.0f;
        private const float FILM_GRAIN_MINIMUM_GREEN = 0.0f;
        private const float FILM_GRAIN_MAXIMUM_GREEN = 1.0f;
        /// <summary>
        /// Blue is kept between 0.25 and 0.75 while red and green span 0 to 1, so no grain texel
        /// has fully dark or fully bright blue.
        /// </summary>
        private const float FILM_GRAIN_MINIMUM_BLUE = 0.25f;
        private const float FILM_GRAIN_MAXIMUM_BLUE = 0.75f;

        private static float PAUSED_TINT_FACTOR = 0.2f;
        private static Vector3 PAUSED_TINT_COLOR = new Vector3(0.75f, 0.75f, 2.0f);
        private readonly Vector2 FILM_GRAIN_TEXTURE_COORDINATE_SCALE = new Vector2(4.0f, 4.0f);

        public float DEATH_SATURATION_FACTOR = 0.2f;
        public Vector3 DEATH_SATURATION_TINT_COLOR = new Vector3(1.25f, 0.5f, 0.5f);
        public float BRIGHTNESS_SCALE = 0.1f;
        public float BRIGHTNESS_RANGE = 1.8f;
        public float MINIMUM_BRIGHTNESS = 0.2f;

        private Texture2D _filmGrainTexture;
        private Texture2D _vignetteTexture;
        private Texture2D _linesTexture;

        private readonly FX_PostProcessing _effect;

        public PostProcessingPass(Game game) : base(game)
        {
            _effect = new FX_PostProcessing();
        }

        public void LoadContent()
        {
            _filmGrainTexture   = CreateFilmGrainMap();
            _vignetteTexture    = MaterialManager.MetaMaterials[(int)eSpriteMaterial.GUI_Vignette].DiffuseMap;
            _linesTexture       = MaterialManager.MetaMaterials[(int)eSpriteMaterial.Lines       ].DiffuseMap;
        }

        public override void Dispose()
        {
            base.Dispose();

            _filmGrainTexture.Dispose();
            _vignetteTexture.Dispose();
            _linesTexture.Dispose();
        }

        public void Draw(RenderTarget2D renderTarget)
        {
            PIXHelper.BeginEvent("PostProcessingPass.Draw()");

            // These settings give a full-screen draw with no depth test, opaque blending and no
            // culling, so the quad draws whatever its winding.
            _game.GraphicsDevice.DepthStencilState = DepthStencilState.None;
            _game.GraphicsDevice.BlendState = BlendState.Opaque;
            _game.GraphicsDevice.RasterizerState = RasterizerState.CullNone;

            _effect.Parameters.xBufferTexture.SetValue(renderTarget);

            // Brightness is setting × 0.1 × cinematic brightness × 1.8 + 0.2. A setting of 5 with
            // cinematic brightness 1 gives 0.5 × 1.8 + 0.2 = 1.1, and a setting of 0 leaves the
            // minimum of 0.2.
            float brightness = SettingsSingleton.Instance.Graphics.Brightness * BRIGHTNESS_SCALE * EnvironmentalState.UnitCinematicBrightness * BRIGHTNESS_RANGE + MINIMUM_BRIGHTNESS;
            _effect.Parameters.xBrightness.SetValue(brightness);

                _effect.Parameters.xHalfTexel.SetValue(DeferredRenderTargets.BUFFERS_HALF_TEXEL);

                // With dev post processing off, CopyBuffer is used and only the buffer, brightness
                // and half-texel parameters are set.
                if (SettingsSingleton.Instance.Dev.PostProcessing)
                {
                    PassFilmGrainParameters();
                    PassVignetteParameters();
                    PassSaturationParameters();

                    // The menu technique is used only when both the context is gameplay and the
                    // gameplay settings report being in a menu.
                    if (Context.Current == eContext.GAMEPLAY && SettingsSingleton.Instance.Gameplay.IsInMenu)
                    {
                        PassLinesParameters();

                        _effect.CurrentTechnique = _effect.Techniques.WhilePausedFilters;
                    }
                    else
                    {
                        // Color, Diffuse and Alpha are copied through unfiltered with CopyBuffer;
                        // every other buffer uses NormalFilters.
                        switch (SettingsSingleton.Instance.Dev.DrawBuffer)
                        {
                            case eDrawBuffer.Color:
                            case eDrawBuffer.Diffuse:
                            case eDrawBuffer.Alpha:
                                _effect.CurrentTechnique = _effect.Techniques.CopyBuffer;
                                break;
                            default:
                                _effect.CurrentTechnique = _effect.Techniques.NormalFilters;
                                break;
                        }
                    }
                }
                else
                {
                    _effect.CurrentTechnique = _effect.Techniques.CopyBuffer;
                }

            _effect.Apply();
            Draw();

            PIXHelper.EndEvent();
        }

        private Texture2D CreateFilmGrainMap()
        {
            Color[] data = new Color[FILM_GRAIN_MAP_WIDTH * FILM_GRAIN_MAP_HEIGHT];

            // The index x + y × width stores the texels row by row, the layout SetData expects for
            // a 320 by 180 texture. For example, x 5 and y 2 land at index 645.
            for (int x = 0; x < FILM_GRAIN_MAP_WIDTH; x++)
            {
                for (int y = 0; y < FILM_GRAIN_MAP_HEIGHT; y++)
                {
                    float red   = MoreMathHelper.GetRandom(FILM_GRAIN_MINIMUM_RED  , FILM_GRAIN_MAXIMUM_RED  );
                    float green = MoreMathHelper.GetRandom(FILM_GRAIN_MINIMUM_GREEN, FILM_GRAIN_MAXIMUM_GREEN);
                    float blue  = MoreMathHelper.GetRandom(FILM_GRAIN_MINIMUM_BLUE , FILM_GRAIN_MAXIMUM_BLUE );

                    // Color built from a Vector3 turns each 0 to 1 channel into a byte and sets
                    // alpha to fully opaque.
                    data[x + y * FILM_GRAIN_MAP_WIDTH] = new Color(new Vector3(red, green, blue));
                }
            }

            Texture2D output = new Texture2D(_game.GraphicsDevice, FILM_GRAIN_MAP_WIDTH, FILM_GRAIN_MAP_HEIGHT, false, SurfaceFormat.Color);
            output.SetData(data);

            return output;
        }

        private void PassLinesParameters()
        {
            _effect.Parameters.xLinesTexture.SetValue(_linesTexture);
            _effect.Parameters.xLinesOpacity.SetValue(SettingsSingleton.Instance.Graphics.UnitMenuLinesOpacity);
            _effect.Parameters.xLinesScaleU.SetValue(LINES_SCALE_U);
            _effect.Parameters.xLinesOffsetU.SetValue(LINES_OFFSET_U);
        }

        private void PassVignetteParameters()
        {
            _effect.Parameters.xVignetteTexture.SetValue(_vignetteTexture);

            Vector3 vignetteColor = Vector3.Zero;

            // The vignette color stays zero unless ApplyVignette is set, and while in a menu the
            // minimum color from the settings replaces the camera's color.
            if (SettingsSingleton.Instance.gameplay.ApplyVignette)
            {
                vignetteColor = GlobalAccess.TheCamera.GetData().VignetteColor;

                if (SettingsSingleton.Instance.gameplay.IsInMenu)
                {
                    vignetteColor = SettingsSingleton.Instance.Graphics.VignetteColorMinimum;
                }
            }

            _effect.Parameters.xVignetteColor.SetValue(vignetteColor);
        }

        private void PassFilmGrainParameters()
        {
            float filmGrainAmount = GlobalAccess.TheCamera.GetData().EnvironmentalState.Effects.UnitFilmGrainAmount;

            _effect.Parameters.xFilmGrainTexture.SetValue(_filmGrainTexture);

            // Turning film grain off only zeroes the amount; the texture and the other grain
            // parameters are still passed.
            if (!SettingsSingleton.Instance.gameplay.ApplyFilmGrain)
            {
                filmGrainAmount = 0.0f;
            }

            _effect.Parameters.xFilmGrainTextureCoordinateScale.SetValue(FILM_GRAIN_TEXTURE_COORDINATE_SCALE);
            _effect.Parameters.xUnitFilmGrainAmount.SetValue(filmGrainAmount);
            _effect.Parameters.xFilmGrainColor.SetValue(GlobalAccess.TheCamera.GetData().EnvironmentalState.Effects.FogColor);
            _effect.Parameters.xPausedTintFactor.SetValue(PAUSED_TINT_FACTOR);
            _effect.Parameters.xPausedTintColor.SetValue(PAUSED_TINT_COLOR);
            // Each Draw picks a random offset in whole texels, divided by the map size, so the
            // grain pattern shifts between draws. For example, 160 of 320 gives an X offset of
            // 0.5.
            Vector2 uvOffset = new Vector2
            {
                X = (float)MoreMathHelper.GetRandomInteger(FILM_GRAIN_MAP_WIDTH) / (float)FILM_GRAIN_MAP_WIDTH,
                Y = (float)MoreMathHelper.GetRandomInteger(FILM_GRAIN_MAP_HEIGHT) / (float)FILM_GRAIN_MAP_HEIGHT
            };
            _effect.Parameters.xUVOffset.SetValue(uvOffset);
        }

        private void PassSaturationParameters()
        {
            CameraData data = GlobalAccess.TheCamera.GetData();

            _effect.Parameters.xSaturationFactor.SetValue(data.SaturationFactor);
            _effect.Parameters.xSaturationTintColor.SetValue(data.SaturationTintColor);
        }
    }
}
