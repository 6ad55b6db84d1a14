using System.Diagnostics.CodeAnalysis;
using Core;
using Belmerio.Engine.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.GUI.HUD
{
  /// <summary>
  /// An animated crosshair for the plasma pistol.
  /// </summary>
  ///
  [ExcludeFromCodeCoverage]
  public class CrosshairPlasmaPistol : CrosshairBase
  {
    /// <summary>
    /// The circle is placed in absolute screen coordinates, centred 32 pixels above and below
    /// DEFAULT_SCREEN_Y, while the points region is relative and gets DEFAULT_SCREEN_X and
    /// DEFAULT_SCREEN_Y added when animated.
    /// </summary>
    private readonly Rectangle CIRCLE_SPRITE_TEXTURE_REGION = new Rectangle(320, 320, 64, 64);
    private readonly Rectangle CIRCLE_SPRITE_SCREEN_REGION = new Rectangle(608, DEFAULT_SCREEN_Y - 32, 64, 64);

    private readonly Rectangle POINTS_SPRITE_TEXTURE_REGION = new Rectangle(384, 320, 64, 64);
    private readonly Rectangle POINTS_SPRITE_SCREEN_REGION = new Rectangle(-32, -32, 64, 64);

    private const float POINT_SPRITE_OPACITY = 0.65f;

    /// <summary>
    /// Only this fraction of the clip's scale change is applied to the points sprite, which keeps
    /// the pulse subtle.
    /// </summary>
    private const float POINT_SPRITE_UNIT_ANIMATION_AMOUNT = 0.25f;

    /// <summary>
    /// The sprite that is displayed that designates the circle around the crosshair.
    /// </summary>
    private RegionedSprite _circleSprite;
    /// <summary>
    /// The sprite that is displayed that designates the crosshair's points.
    /// </summary>
    private RegionedSprite _pointsSprite;

    /// <summary>
    /// Initializes animation resources. Reads the firingInterval for the mounted weapon and uses it to set the duration of the animation.
    /// </summary>
    /// <param name="firingInterval">The firing interval of the mounted weapon. Used to sync.</param>
    ///
    public override void Initialize(float firingInterval)
    {
      base.Initialize(firingInterval);

      NodeAnimationClip<HudAnimationFrame> animationClip = new NodeAnimationClip<HudAnimationFrame>();
      // The points shrink to 0.75 within 0.03 seconds of firing, grow to 1.25 just before the
      // interval ends, and snap back to 1 at firingInterval. This needs firingInterval above 0.04
      // so that the frame times stay in order.
      animationClip.Add(new HudAnimationFrame(0f, Vector3.Zero, new Vector3(1f, 1f, 1f), 0.4f));
      animationClip.Add(new HudAnimationFrame(0.03f, Vector3.Zero, new Vector3(0.75f, 0.75f, 1f), 0f));
      // The last value in each frame is presumably an opacity-like factor, ramping from 0 up to 1
      // over the interval.
      animationClip.Add(new HudAnimationFrame(firingInterval - 0.01f, Vector3.Zero, new Vector3(1.25f, 1.25f, 1f), 1f));
      animationClip.Add(new HudAnimationFrame(firingInterval, Vector3.Zero, new Vector3(1f, 1f, 1f), 0.4f));
      _animations.Add(0, animationClip);

      _circleSprite = new RegionedSprite(CIRCLE_SPRITE_TEXTURE_REGION, CIRCLE_SPRITE_SCREEN_REGION, MaterialManager.MetaMaterials[(int)eSpriteMaterial.HUD_01].DiffuseMap);
      _pointsSprite = new RegionedSprite(POINTS_SPRITE_TEXTURE_REGION, POINTS_SPRITE_SCREEN_REGION, MaterialManager.MetaMaterials[(int)eSpriteMaterial.HUD_01].DiffuseMap);
    }

    /// <summary>
    /// Draws the crosshair with the appropriate sprites and animations for when the player is currently aiming the plasma pistol.
    /// </summary>
    public override void DrawAimedCrosshair(SpriteBatch spriteBatch, Color color)
    {
      AnimatePositionAndScale();

      float translucentColorFactor = ComputeOpacity();
      // The result is premultiplied, so every RGB channel is scaled by the same factor as alpha.
      Color crosshairColor = new Color(Color.White.ToVector4() * translucentColorFactor);
      _circleSprite.Draw(spriteBatch, crosshairColor);
      // Unlike the circle, the points use the caller's color unchanged.
      _pointsSprite.Draw(spriteBatch, color);
    }

    /// <summary>
    /// Updates the position and scale of the sprites based upon appropriate NodeAnimationClips.
    /// </summary>
    private void AnimatePositionAndScale()
    {
      // Only the scale of the frame is used here; its position stays zero in this clip.
      HudAnimationFrame hudAnimationFrame = _animations[0].GetCurrent();

      Vector2 scale = new Vector2(hudAnimationFrame.Scale.X, hudAnimationFrame.Scale.Y);

      // These first computations are overwritten below, so only the values scaled by
      // POINT_SPRITE_UNIT_ANIMATION_AMOUNT take effect.
      float reduction = (scale.X - 1f) * POINTS_SPRITE_SCREEN_REGION.Width;
      int xDefaultRelocated = (int)(-(reduction / 2f));

      float yReduction = (scale.Y - 1f) * POINTS_SPRITE_SCREEN_REGION.Height;
      int yDefaultRelocated = (int)(-(yReduction / 2f));

      float newWidth = POINTS_SPRITE_SCREEN_REGION.Width * scale.X;
      float newHeight = POINTS_SPRITE_SCREEN_REGION.Height * scale.Y;

      // For example, a scale of 0.75 gives (0.75 - 1) * 64 = -16, then -16 * 0.25 = -4. The width
      // becomes 60 and the location shifts by +2, so the sprite stays centred.
      reduction *= POINT_SPRITE_UNIT_ANIMATION_AMOUNT;
      xDefaultRelocated = (int)(-(reduction / 2f));

      yReduction *= POINT_SPRITE_UNIT_ANIMATION_AMOUNT;
      yDefaultRelocated = (int)(-(yReduction / 2f));

      _pointsSprite.screenRegion.Location = new Point(POINTS_SPRITE_SCREEN_REGION.Location.X + xDefaultRelocated + DEFAULT_SCREEN_X, POINTS_SPRITE_SCREEN_REGION.Location.Y + yDefaultRelocated + DEFAULT_SCREEN_Y);

      // The size is rebuilt from the unscaled 64x64 base each frame, so changes never accumulate.
      newWidth = POINTS_SPRITE_SCREEN_REGION.Width + reduction;
      _pointsSprite.screenRegion.Width = (int)newWidth;
      newHeight = POINTS_SPRITE_SCREEN_REGION.Height + yReduction;
      _pointsSprite.screenRegion.Height = (int)newHeight;
    }
  }
}
