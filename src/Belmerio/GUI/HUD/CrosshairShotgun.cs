using System.Diagnostics.CodeAnalysis;
using Core;
using Belmerio.Engine.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.GUI.HUD
{
  /// <summary>
  /// An animated crosshair for the shotgun.
  /// </summary>
  ///
  [ExcludeFromCodeCoverage]
  public class CrosshairShotgun : CrosshairBase
  {
    /// <summary>
    /// The two brackets are adjacent 32-pixel halves of one 64-wide texture area.
    /// </summary>
    private readonly Rectangle LEFT_BRACKET_TEXTURE_REGION = new Rectangle(320 + 0, 384, 32, 64);
    private readonly Rectangle LEFT_BRACKET_SCREEN_REGION = new Rectangle(-66, -32, 32, 64);

    private readonly Rectangle RIGHT_BRACKET_TEXTURE_REGION = new Rectangle(320 + 32, 384, 32, 64);
    private readonly Rectangle RIGHT_BRACKET_SCREEN_REGION = new Rectangle(34, -32, 32, 64);

    private readonly Rectangle VERTICAL_SIGHT_TEXTURE_REGION = new Rectangle(320 + 64, 416, 64, 32);
    private readonly Rectangle VERTICAL_SIGHT_SCREEN_REGION = new Rectangle(-32, 16, 64, 32);

    /// <summary>
    /// The point in the firing interval, as a fraction of it, at which the recoil peaks.
    /// </summary>
    private const float UNIT_PEAK_RECOIL = 0.12f;
    /// <summary>
    /// The point in the firing interval, as a fraction of it, at which the crosshair has mostly settled after recoil.
    /// </summary>
    private const float UNIT_RELOAD_POINT1 = 0.7f;
    /// <summary>
    /// The time at which the difference between the crosshair's current position and goal position is 0.
    /// </summary>
    private const float UNIT_RELOAD_POINT2 = 0.8f;
    /// <summary>
    /// The time at which the crosshair's acceleration should have returned to 0, a player is able to fire again.
    /// </summary>
    private const float UNIT_RELOAD_POINT3 = 0.95f;
    /// <summary>
    /// How long the animation should go longer than the firingInterval. If animation lasts too soon the screen will appear still.
    /// </summary>
    private const float OVERLAP = 1.25f;

    /// <summary>
    /// Determines how quickly the crosshair travels downward.
    /// </summary>
    private const float DAMPER_SMOOTH_TIME = 0.06666667f;

    /// <summary>
    /// The sprite that is displayed that designates the left bracket.
    /// </summary>
    private RegionedSprite _leftBracketSprite;
    /// <summary>
    /// The sprite that is displayed that designates the right bracket.
    /// </summary>
    private RegionedSprite _rightBracketSprite;
    /// <summary>
    /// The sprite that is displayed that designates the sight below the aiming circle.
    /// </summary>
    private RegionedSprite _sightSprite;

    /// <summary>
    /// Used to make recoiling position changes feel 'smooth'. When Fired this damper's CurrentValue is set to the animation's current position, and each Update() moves it toward the animation's position as its TargetValue.
    /// </summary>
    private readonly Vector3CriticalDamper _positionDamper = new Vector3CriticalDamper(Vector3.Zero, DAMPER_SMOOTH_TIME);

    /// <summary>
    /// Initializes animation resources. Reads the firingInterval for the mounted weapon and uses it to set the duration of the animation.
    /// </summary>
    /// <param name="firingInterval">The firing interval of the mounted weapon. Used to sync.</param>
    ///
    public override void Initialize(float firingInterval)
    {
      base.Initialize(firingInterval);

      NodeAnimationClip<HudAnimationFrame> animationClip = new NodeAnimationClip<HudAnimationFrame>();
      // The brackets spread out by X while the sight drops by Y, at a 2:1 ratio. The recoil peaks
      // at 56/28 at 12% of the interval and settles to 8/4. It kicks again at 95% and only returns
      // to zero at 1.25 times the interval.
      animationClip.Add(new HudAnimationFrame(0f, new Vector3(0f, 0f, 0f), Vector3.One, 1f));
      animationClip.Add(new HudAnimationFrame(UNIT_PEAK_RECOIL * firingInterval, new Vector3(56f, 28f, 0f), Vector3.One, 0.3f));
      animationClip.Add(new HudAnimationFrame(UNIT_RELOAD_POINT1 * firingInterval, new Vector3(28f, 14f, 0f), Vector3.One, 0.3f));
      animationClip.Add(new HudAnimationFrame(UNIT_RELOAD_POINT2 * firingInterval, new Vector3(8f, 4f, 0f), Vector3.One, 0.3f));
      animationClip.Add(new HudAnimationFrame(UNIT_RELOAD_POINT3 * firingInterval, new Vector3(56f, 28f, 0f), Vector3.One, 0.3f));
      animationClip.Add(new HudAnimationFrame(firingInterval, new Vector3(8f, 4f, 0f), Vector3.One, 0.6f));
      // The final frame lies past firingInterval, so the animation keeps moving briefly after the
      // player can fire again.
      animationClip.Add(new HudAnimationFrame(OVERLAP * firingInterval, new Vector3(0f, 0f, 0f), Vector3.One, 1f));
      _animations.Add(0, animationClip);

      _leftBracketSprite = new RegionedSprite(LEFT_BRACKET_TEXTURE_REGION, LEFT_BRACKET_SCREEN_REGION, MaterialManager.MetaMaterials[(int)eSpriteMaterial.HUD_01].DiffuseMap);
      _rightBracketSprite = new RegionedSprite(RIGHT_BRACKET_TEXTURE_REGION, RIGHT_BRACKET_SCREEN_REGION, MaterialManager.MetaMaterials[(int)eSpriteMaterial.HUD_01].DiffuseMap);
      _sightSprite = new RegionedSprite(VERTICAL_SIGHT_TEXTURE_REGION, VERTICAL_SIGHT_SCREEN_REGION, MaterialManager.MetaMaterials[(int)eSpriteMaterial.HUD_01].DiffuseMap);
    }

    /// <summary>
    /// Used to make recoiling position changes feel 'smooth'. Updates the current position to the goal position.
    /// </summary>
    /// <param name="timeElapsed">The amount of seconds elapsed since the last frame.</param>
    ///
    public override void Update(float timeElapsed)
    {
      base.Update(timeElapsed);

      HudAnimationFrame hudAnimationFrame = _animations[0].GetCurrent();
      // The damper trails the keyframed position, so abrupt jumps between frames are smoothed over
      // about DAMPER_SMOOTH_TIME seconds.
      _positionDamper.TargetValue = hudAnimationFrame.Position;
      _positionDamper.Update(timeElapsed);
    }

    /// <summary>
    /// The important part of the _positionDamper system. Sets the damper's current value to the animation's current position.
    /// </summary>
    public override void Fire()
    {
      base.Fire();

      // This reads the clip after base.Fire, so it uses whatever frame the base leaves current.
      // Setting CurrentValue directly makes the kick land immediately instead of being damped.
      HudAnimationFrame hudAnimationFrame = _animations[0].GetCurrent();
      _positionDamper.CurrentValue = hudAnimationFrame.Position;
    }

    /// <summary>
    /// Draws the crosshair with the appropriate sprites and animations for when the player is currently aiming the shotgun.
    /// </summary>
    public override void DrawAimedCrosshair(SpriteBatch spriteBatch, Color color)
    {
      AnimatePosition();

      _leftBracketSprite.Draw(spriteBatch, color);
      _rightBracketSprite.Draw(spriteBatch, color);
      _sightSprite.Draw(spriteBatch, color);
    }

    /// <summary>
    /// Updates the position of the sprites based upon the damped position.
    /// </summary>
    private void AnimatePosition()
    {
      // Position is truncated to whole pixels when the sprites are placed.
      Vector2 position = new Vector2(_positionDamper.CurrentValue.X, _positionDamper.CurrentValue.Y);

      // The left bracket moves left and the right bracket moves right by the same X, so they
      // spread symmetrically. The sight moves down by Y.
      _leftBracketSprite.screenRegion.Location = new Point(LEFT_BRACKET_SCREEN_REGION.Location.X - (int)position.X + DEFAULT_SCREEN_X, LEFT_BRACKET_SCREEN_REGION.Location.Y + DEFAULT_SCREEN_Y);
      _rightBracketSprite.screenRegion.Location = new Point(RIGHT_BRACKET_SCREEN_REGION.Location.X + (int)position.X + DEFAULT_SCREEN_X, RIGHT_BRACKET_SCREEN_REGION.Location.Y + DEFAULT_SCREEN_Y);
      _sightSprite.screenRegion.Location = new Point(VERTICAL_SIGHT_SCREEN_REGION.Location.X + DEFAULT_SCREEN_X, VERTICAL_SIGHT_SCREEN_REGION.Location.Y + (int)position.Y + DEFAULT_SCREEN_Y);
    }
  }
}
