/*
 * On each Apply, sets MatrixTransform from the current viewport. The matrix is an orthographic
 * projection that maps pixels, with the origin at the top left and y pointing down, to clip space,
 * after a half-pixel shift.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.Engine.Graphics
{
    public class SpriteEffect : Effect
    {
        private EffectParameter matrixParam;

        protected SpriteEffect(SpriteEffect cloneSource) : base(cloneSource)
        {
            // Clones do not inherit cached fields, so the parameter lookup runs again.
            CacheEffectParameters();
        }

        public override Effect Clone()
        {
            return new SpriteEffect(this);
        }

        private void CacheEffectParameters()
        {
            matrixParam = Parameters["MatrixTransform"];
        }

        protected override void OnApply()
        {
            var viewport = GraphicsDevice.Viewport;
            // For an 800 by 600 viewport, x = 0 maps to -1 and x = 800 maps to 1, while y = 0 maps
            // to 1 and y = 600 maps to -1.
            var projection = Matrix.CreateOrthographicOffCenter(0, viewport.Width, viewport.Height, 0, 0, -1);
            var halfPixelOffset = Matrix.CreateTranslation(-0.5f, -0.5f, 0);
            matrixParam.SetValue(halfPixelOffset * projection);
        }
    }
}
