using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using System.Text;

using Belmerio.Core;
using Belmerio.RenderTree;
using Belmerio.Engine.Graphics;
using Belmerio.Engine.Physics;

namespace Belmerio.Editor
{
    /// <summary>
    /// Base for the editor's aiming beams: it shares one static transform and graphics object
    /// across every instance, so the last Initialize call decides what all beams draw and move.
    /// </summary>
    public abstract class BaseTractorBeam
    {
        ////////////////////////////////////////////////
        /// <section> Private variables
        /// This section declares private variables
        ////////////////////////////////////////////////        
        protected readonly Color INNER_CUT_COLOR = new Color(1, 0, 0, 0.6f);
        protected readonly Color OUTER_CUT_COLOR = new Color(1, 0.3f, 0, 0.7f);

        public static readonly Color INACTIVE_TEXT_COLOR = new Color(0.5f, 0.5f, 0.5f, 1);
        public static readonly Color ACTIVE_TEXT_COLOR = new Color(0.8f, 0.47f, 0, 1);
        public static readonly Color SHADOW_COLOR = new Color(0, 0, 0, 0.5f);

        protected readonly TractorBeamEventArgs _tractorBeamEventArgs = new TractorBeamEventArgs();
        protected readonly StringBuilder _sentance = new StringBuilder(128);        

        ////////////////////////////////////////////////
        /// <section> Public properties
        /// This section declares public properties
        ////////////////////////////////////////////////        
        
        public Vector3 FloatingObjectPosition
        {
            get
            {
                return _theBeamTransform.FloatingObjectMatrix.Translation;
            }
        }

        public Vector3 PastePosition
        {
            get
            {
                return _theBeamTransform.PastePosition;
            }
        }

        public float Yaw
        {
            get
            {
                return _theBeamTransform.Yaw;
            }
            set
            {
                _theBeamTransform.Yaw = value;
            }
        }

        public int HighlightedModelIndex
        {
            get
            {
                return _highlightedModelIndex;
            }
        }

        public int HighlightedLightIndex
        {
            get
            {
                return _highlightedLightIndex;
            }
        }

        public WorldModel HighlightedModel
        {
            get
            {
                // Only the upper bound is checked, so the index is assumed never to be negative;
                // past the end of the list a fresh default model is returned instead of throwing.
                if(_models.Count > _highlightedModelIndex)
                    return _models[_highlightedModelIndex];

                // A new instance is built on every such call, so changes made to the returned
                // model never reach the list.
                return new WorldModel();
            }
        }

        public LightInstance HighlightedLight
        {
            get
            {
                // Same rule as HighlightedModel: an index at or past the end of the light list
                // yields a new default light, not an exception.
                if (_lights.Count > _highlightedLightIndex)
                    return _lights[_highlightedLightIndex];

                return new LightInstance();
            }
        }

        ////////////////////////////////////////////////
        /// <section> Protected methods
        /// This section declares protected methods
        ////////////////////////////////////////////////
        protected BaseTractorBeam() { }

        /// <summary>
        /// DistanceToIn2D returns the distance from PastePosition
        /// to the position passed, in the X/Z plane.
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        protected float DistanceToIn2D(Vector3 position)
        {
            // Height is dropped, so a model directly below or above the paste point counts as
            // distance zero.
            Vector2 position2D = new Vector2(this.PastePosition.X, this.PastePosition.Z);
            Vector2 otherPosition2D = new Vector2(position.X, position.Z);
            float distanceTo2D = (position2D - otherPosition2D).Length();
            return distanceTo2D;
        }

        /// <summary>
        /// UpdateIsSelecting sees if the tractor beam has just toggled
        /// between the selecting/cutting and pasting/placing modes.
        /// If so, it resets the beam colours.
        /// </summary>
        protected void UpdateIsSelecting()
        {
            // The held-down state is used rather than a press edge, so the beam is selecting only
            // while Select stays down.
            bool isSelectPressed = GlobalAccess.TheInputManager.GetPressedDownState(eInput.TractorBeamCutModeModifier);  // Use select input to drive state change.
            if (isSelectPressed != IsSelecting)          // If the state has changed...
            {
                // The flash to white has to happen before IsSelecting flips, because subclass
                // overrides of ResetToSky may read it.
                ResetToSky();
                IsSelecting = isSelectPressed;
            }
        }

        /// <summary>
        /// UpdateAltitude posts the altitude change requests
        /// made by the user, then keeps the tractor beam within
        /// a reasonable altitude of the ground.
        /// </summary>
        protected void UpdateAltitude()
        {
            // Only one altitude request is posted per frame, and increase wins if both keys go
            // down together.
            if (GlobalAccess.TheInputManager.WasReleasedThenPressedDown(eInput.TractorBeamRaise))
            {
                _tractorBeamEventArgs.Setup(eTractorBeamEventType.Raise, PastePosition);
                TractorBeamEvents.Post(this, _tractorBeamEventArgs);
            }
            else if (GlobalAccess.TheInputManager.WasReleasedThenPressedDown(eInput.TractorBeamLower))
            {
                _tractorBeamEventArgs.Setup(eTractorBeamEventType.Lower, PastePosition);
                TractorBeamEvents.Post(this, _tractorBeamEventArgs);
            }

            // The clamp runs after the user's request, so a request that would leave the band is
            // pushed back in the same frame.
            MaintainReasonableAltitudeFromGround();
        }

        /// <summary>
        /// DrawPositionAndDirection draws the formatted string showing
        /// the position and direction of the tractor beam.
        /// </summary>
        protected void DrawPositionAndDirection()
        {
            SpriteFont font = GlobalAccess.TheFontManager.Get(eFont.Small);

            string positionText = string.Format("({0:0}, {1:0}, {2:0})", _theBeamTransform.PastePosition.X, _theBeamTransform.PastePosition.Y, _theBeamTransform.PastePosition.Z);

            // The shared builder is cleared before reuse, so DrawRemainingModels and this method
            // never append to each other's text.
            _sentance.Length = 0;
            // The camera yaw is negated before it is turned into a compass direction, so the
            // heading follows the camera rather than the beam's own Yaw.
            _sentance.Append(positionText + " facing " + MoreMathHelper.GetDirection(-GlobalAccess.TheCamera.GetData().Yaw));

            Vector2 sentanceSize = font.MeasureString(_sentance);
            Vector2 sentanceAlignmentOffset = TextHelper.GetAlignmentOffset(sentanceSize, eTextAlignment.UpperRight);
            // 640 is the anchor for right-aligned text; with a 200-pixel-wide string the offset
            // puts its left edge near 440.
            float xOffset = 640f + sentanceAlignmentOffset.X;

            // Draw sentance.
            Vector2 sentancePosition = new Vector2(xOffset, GUIDimensions.SAFE_FRAME.Top);
            FontManager.TheTextSpriteBatch.DrawShadowedText(_sentance, eFont.Small, sentancePosition, EditorContext.INFO_COLOR, EditorContext.SHADOW_COLOR, TextHelper.SMALL_SHADOW_OFFSETS);
        }

        /// <summary>
        /// MaintainReasonableAltitudeFromGround makes sure the
        /// tractor beam doesn't get too much higher than or lower
        /// than the terrain at its current X/Z position.
        /// </summary>
        private void MaintainReasonableAltitudeFromGround()
        {
            // The band is asymmetric by 0.01, so a beam raised in 0.5 steps from ground level can
            // still reach +25.
            const float MINIMUM_ALTITUDE_BELOW_GROUND = -25.0f;
            const float MAXIMUM_ALTITUDE_ABOVE_GROUND = 25.01f;

            // Make sure that the tractor beam isn't too far below the
            // ground (at the current X/Z position).
            float groundAltitude = HitRayHelper.ComputeTerrainAltitude(_theBeamTransform.PastePosition);
            // Terrain height is sampled at the paste point, so the band follows the ground under
            // the beam as it moves.
            float minimumPermittedAltitude = groundAltitude + MINIMUM_ALTITUDE_BELOW_GROUND;
            if (_theBeamTransform.PastePosition.Y < minimumPermittedAltitude)
            {
                // When the beam is too low a Raise event is posted, and when too high a Lower
                // event, so the handlers bring it back inside the band.
                _tractorBeamEventArgs.Setup(eTractorBeamEventType.Raise, PastePosition);
                TractorBeamEvents.Post(this, _tractorBeamEventArgs);
            }

            // Make sure the tractor beam is not above the maximum permitted
            // distance above the ground (at the current X/Z position).
            float maximumPermittedAltitude = groundAltitude + MAXIMUM_ALTITUDE_ABOVE_GROUND;
            // Both checks run every frame, so an out-of-band beam keeps posting one event per
            // frame until it is back inside.
            if (_theBeamTransform.PastePosition.Y > maximumPermittedAltitude)
            {
                _tractorBeamEventArgs.Setup(eTractorBeamEventType.Lower, PastePosition);
                TractorBeamEvents.Post(this, _tractorBeamEventArgs);
            }
        }

        protected abstract void UpdateColors();

        ////////////////////////////////////////////////
        /// <section> Public methods
        /// This section declares public methods
        ////////////////////////////////////////////////
        public virtual void Initialize(Game game, List<WorldModel> models, List<LightInstance> lights)
        {
            _game = game;
            _models = models;
            _lights = lights;
            // Each Initialize replaces the static transform and graphics that every beam shares.
            _theBeamTransform = new TractorBeamTransform();
            theBeamGraphics = new TractorBeamGraphics(game.GraphicsDevice, _theBeamTransform);
        }
        
        public virtual void LoadContent() {}

        public abstract void Update(float timeElapsed);

        public virtual void DrawModels(GraphicsDevice graphicsDevice)
        {
            theBeamGraphics.Draw(_theBeamTransform.BeamMatrix, graphicsDevice);
        }	/// DrawModels

        public virtual void ModifyScene(Scene scene) { }

        public virtual void Lower()
        {
            float currentFloatingObjectAltitude = _theBeamTransform.FloatingObjectAltitude;

            // Adjust desired altitude.
            const float MINIMUM_ALTITUDE_BELOW_GROUND = -25.0f;
            float desiredFloatingObjectAltitude = currentFloatingObjectAltitude - ALTITUDE_STEP;
            float groundAltitude = HitRayHelper.ComputeTerrainAltitude(_theBeamTransform.PastePosition);
            float minimumPermittedAltitude = groundAltitude + MINIMUM_ALTITUDE_BELOW_GROUND;
            // A step that would cross the limit is refused outright, not clamped, so the altitude
            // can stop up to 0.5 short of the floor.
            if (desiredFloatingObjectAltitude >= minimumPermittedAltitude)
            {
                _theBeamTransform.FloatingObjectAltitude = desiredFloatingObjectAltitude;    // Make the change.
            }
        }   /// Lower

        public virtual void Raise()
        {
            float currentFloatingObjectAltitude = _theBeamTransform.FloatingObjectAltitude;

            // Adjust desired altitude.
            const float MAXIMUM_ALTITUDE_ABOVE_GROUND = 25.01f;
            float desiredFloatingObjectAltitude = currentFloatingObjectAltitude + ALTITUDE_STEP;
            float groundAltitude = HitRayHelper.ComputeTerrainAltitude(_theBeamTransform.PastePosition);
            float maximumPermittedAltitude = groundAltitude + MAXIMUM_ALTITUDE_ABOVE_GROUND;
            // As with Lower, a step past the ceiling is rejected, not clamped; with ground 0 and
            // altitude 25.0 the next step to 25.5 is refused.
            if (desiredFloatingObjectAltitude <= maximumPermittedAltitude)
            {
                _theBeamTransform.FloatingObjectAltitude = desiredFloatingObjectAltitude;    // Make the change.
            }
        }   /// Raise

        public abstract void DrawGUI(IGUI_LightManagerInterface guiLightManager);

        public void SetPositionOnGroundPlane(Vector3 position)
        {
            _theBeamTransform.SetPositionOnGroundPlane(position);
        }	/// SetPositionOnGroundPlane

        public void Flare(eFlareIntensity flareIntensity)
        {
            // Only the alpha of the current colour is raised, so the critical dampers ease it back
            // toward their targets afterward.
            Vector4 innerCurrentColor = theBeamGraphics.BeamColor.innerColor.CurrentValue;
            Vector4 outerCurrentColor = theBeamGraphics.BeamColor.outerColor.CurrentValue;
            // An intensity not listed here leaves both alphas as they were, and they are written
            // back unchanged.
            switch (flareIntensity)
            {
                case eFlareIntensity.Small:
                    innerCurrentColor.W = SMALL_INNER_FLARE_INTENSITY;
                    outerCurrentColor.W = SMALL_OUTER_FLARE_INTENSITY;
                    break;
                case eFlareIntensity.Medium:
                    innerCurrentColor.W = MEDIUM_INNER_FLARE_INTENSITY;
                    outerCurrentColor.W = MEDIUM_OUTER_FLARE_INTENSITY;
                    break;
                case eFlareIntensity.Large:
                    innerCurrentColor.W = LARGE_INNER_FLARE_INTENSITY;
                    outerCurrentColor.W = LARGE_OUTER_FLARE_INTENSITY;
                    break;
            }
            theBeamGraphics.BeamColor.innerColor.CurrentValue = innerCurrentColor;
            theBeamGraphics.BeamColor.outerColor.CurrentValue = outerCurrentColor;
        }   /// Flare

        public virtual void ResetToSky()
        {
            theBeamGraphics.BeamColor.Reset();
        }   /// ResetToSky

        ////////////////////////////////////////////////
        /// <section> Protected variables
        /// This section declares protected variables
        ////////////////////////////////////////////////        
        public const float HEIGHT = 100;
        protected const float LAYER_DEPTH = 0f;

        protected static TractorBeamTransform _theBeamTransform;
        protected static TractorBeamGraphics theBeamGraphics;
        protected Game _game;

        protected int _highlightedModelIndex;
        protected int _highlightedLightIndex;
        protected List<WorldModel> _models;
        protected List<LightInstance> _lights;

        protected const float MENU_WIDTH = 384;
        protected const float SMALL_INNER_FLARE_INTENSITY = 0.45f;
        protected const float SMALL_OUTER_FLARE_INTENSITY = 0.35f;
        protected const float MEDIUM_INNER_FLARE_INTENSITY = 0.75f;
        protected const float MEDIUM_OUTER_FLARE_INTENSITY = 0.65f;
        protected const float LARGE_INNER_FLARE_INTENSITY = 1f;
        protected const float LARGE_OUTER_FLARE_INTENSITY = 1f;

        /// <summary>
        /// The same 0.5 step is used in Raise and Lower.
        /// </summary>
        public const float ALTITUDE_STEP = 0.5f;

        ////////////////////////////////////////////////
        /// <section> Public properties
        /// This section declares public auto-properties.
        ////////////////////////////////////////////////        
        public bool IsSelecting { get; protected set; }
    }
}
