/*
 * Holds shared GUI colours, per-frame animated values and helpers that turn world points into
 * screen positions for labels and icons. Update advances three independent animations: a
 * control-pad pulse, a display-box fade driven by a stage field, and a Pulser read back as a byte.
 * FadeInDisplayBoxOpacity and FadeOutDisplayBoxOpacity only reset the fade state, and Update then
 * moves it along. All state is static, so every caller reads the same pulse and fade values. The
 * three position helpers all go through ComputeScreenPosition and hand back OFF_SCREEN_POSITION
 * when a point should not be drawn.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Belmerio.Core;
using Belmerio.Engine.Graphics;

namespace Belmerio
{
    /// <summary>
    /// Shared GUI state and helpers. The pulse and fade values only advance when Update is called
    /// once per frame.
    /// </summary>
    public static class GUIHelper
    {
        // Fade In/Out Constants
        public const float DISPLAY_BOX_FADE_IN_DURATION = 0.2f;
        /// <summary>
        /// The fade-out lasts 0.15 seconds, shorter than the 0.2-second fade-in.
        /// </summary>
        public const float DISPLAY_BOX_FADE_OUT_DURATION = 0.15f;
        /// <summary>
        /// With a 2.4-second cycle, the pulse reaches its lowest point 1.2 seconds into each cycle.
        /// </summary>
        private const float CONTROL_PAD_PULSE_INTERVAL = 2.4f; // seconds per cycle
        /// <summary>
        /// This value is the pulse's lowest point and also the alpha factor for most of the
        /// additive HUD colours below.
        /// </summary>
        private const float UNIT_CONTROL_PAD_PULSE_MINIMUM = 0.75f; // opacity
        // Selected Pulse Constants
        private const float BASE_AMOUNT = 239f;
        private const float RANGE = 32f;
        private const float DURATION = 0.5f;
        // Pulse Constants
        private const int POWER_CURVE_Y = 16;
        #region Options Colors
        public static readonly Color GOLD_TEXT_COLOR = new Color(0.72f, 0.50f, 0.00f, 1.0f);
        public static readonly Color SILVER_TEXT_COLOR = new Color(0.70f, 0.70f, 0.70f, 1.0f);
        public static readonly Color LEAD_TEXT_COLOR = new Color(0.40f, 0.40f, 0.45f, 1.0f);
        public static readonly Color BRASS_TEXT_COLOR = new Color(0.50f, 0.38f, 0.12f, 1.0f);
        public static readonly Color SHADOW_TEXT_COLOR = new Color(0.00f, 0.00f, 0.00f, 0.5f);
        #endregion
        #region HUD Colors
        /// <summary>
        /// These HUD colours are fully opaque, except DANGER_COLOR, whose alpha of 128 makes it
        /// about half transparent.
        /// </summary>
        public static readonly Color DARK_COLOR = new Color(171, 204, 114, 255);
        /// <summary>
        /// The additive variants keep the colour but scale alpha down to the pulse minimum of 0.75;
        /// combat uses 0.62 instead.
        /// </summary>
        public static readonly Color DARK_ADDITIVE_COLOR = new Color((DARK_COLOR.ToVector4() * new Vector4(1.0f, 1.0f, 1.0f, UNIT_CONTROL_PAD_PULSE_MINIMUM)));
        public static readonly Color DEFAULT_COLOR = new Color(240, 255, 128, 255);
        public static readonly Color DEFAULT_ADDITIVE_COLOR = new Color((DEFAULT_COLOR.ToVector4() * new Vector4(1.0f, 1.0f, 1.0f, UNIT_CONTROL_PAD_PULSE_MINIMUM)));
        public static readonly Color BRIGHT_COLOR = new Color(214, 229, 64, 255);
        public static readonly Color BRIGHT_ADDITIVE_COLOR = new Color((BRIGHT_COLOR.ToVector4() * new Vector4(1.0f, 1.0f, 1.0f, UNIT_CONTROL_PAD_PULSE_MINIMUM)));
        public static readonly Color COMBAT_COLOR = new Color(255, 160, 0, 255);
        public static readonly Color COMBAT_ADDITIVE_COLOR = new Color(COMBAT_COLOR.ToVector4() * new Vector4(1.0f, 1.0f, 1.0f, 0.62f));
        public static readonly Color DANGER_COLOR = new Color(255, 48, 48, 128);
        /// <summary>
        /// Plain white is built directly at alpha 0.75 rather than scaled from an opaque colour.
        /// </summary>
        public static readonly Color WHITE_ADDITIVE_COLOR = new Color(new Vector4(1.0f, 1.0f, 1.0f, UNIT_CONTROL_PAD_PULSE_MINIMUM));
        #endregion
        #region Help Text Colors
        public static readonly Color PAGE_COLOR = new Color(255, 255, 224, 255);
        public static readonly Color PARAGRAPH_COLOR = new Color(255, 255, 96, 255);
        public static readonly Color LABEL_COLOR = new Color(224, 224, 224, 255);
        #endregion
        #region Credit Colors
        public static readonly Color WEBSITE_COLOR = new Color(200, 200, 200, 255);
        #endregion
        #region Dialog Colors
        /// <summary>
        /// The dialog colours are private and not readonly, and are reached only through the
        /// GetSpeaker and GetOfficer methods.
        /// </summary>
        private static Color COMMISSAR_NAME_COLOR = new Color(0.8f, 0.47f, 0.0f, 1.0f);
        private static Color COMMISSAR_TEXT_COLOR = new Color(0.8f, 0.47f, 0.1f, 1.0f);
        private static Color COMMISSAR_TEXT_SHADOW_COLOR = new Color(0.0f, 0.0f, 0.0f, 0.44f);
        private static Color IMC_NAME_COLOR = Color.White;
        /// <summary>
        /// Color is a struct, so this copies the value of PAGE_COLOR during static initialisation.
        /// </summary>
        private static Color IMC_TEXT_COLOR = PAGE_COLOR;
        private static Color DEFAULT_TEXT_SHADOW_COLOR = new Color(0.0f, 0.0f, 0.0f, 0.31f);
        #endregion
        #region Debug Colors
        private static Color DEBUG_BOX_COLOR = new Color(1.0f, 0.0f, 1.0f, 0.5f);
        #endregion
        #region Overworld Colors
        public static readonly Color WORLD_TEXT_COLOR = LABEL_COLOR;
        #endregion

        /// <summary>
        /// A sentinel far outside any screen that callers use for hidden;
        /// ComputeClampedLabelScreenPosition compares against it exactly.
        /// </summary>
        private static readonly Vector2 OFF_SCREEN_POSITION = new Vector2(100000.0f, 100000.0f);
        /// <summary>
        /// Labels keep 8 pixels clear of the safe frame's top. Their right limit sits 280 pixels
        /// inside the safe frame's right edge and their bottom limit 48 pixels above its bottom
        /// edge.
        /// </summary>
        private static readonly Vector2 LABEL_SAFE_MINIMUM_SCREEN_POSITION = new Vector2(GUIDimensions.SAFE_FRAME.Left, GUIDimensions.SAFE_FRAME.Top + 8.0f);
        private static readonly Vector2 LABEL_SAFE_MAXIMUM_SCREEN_POSITION = new Vector2(GUIDimensions.SAFE_FRAME.Right - 280, GUIDimensions.SAFE_FRAME.Bottom - 48);
        private static readonly float LABEL_CLAMPED_MAXIMUM_Y = 520.0f;
        /// <summary>
        /// Icons count as visible up to 80 pixels left of and 64 pixels above the screen origin, so
        /// an icon partly past those edges is still drawn.
        /// </summary>
        private static readonly Vector2 ICON_SAFE_MINIMUM_SCREEN_POSITION = new Vector2(-80, -64);
        private static readonly Vector2 ICON_SAFE_MAXIMUM_SCREEN_POSITION = new Vector2(GUIDimensions.WIDTH, GUIDimensions.HEIGHT);
        /// <summary>
        /// The fade starts in FADING_IN with age zero, so the first Update calls fade a display box
        /// in over 0.2 seconds.
        /// </summary>
        private static eDisplayBoxFadeStage _displayBoxFadeStage = eDisplayBoxFadeStage.FADING_IN;
        private static float _controlPadPulseAge;
        private static float _unitControlPadPulse;
        private static float _displayBoxFadeAge;
        private static float _unitDisplayBoxOpacity;
        /// <summary>
        /// The three selection-pulse constants are passed to the Pulser constructor in order.
        /// </summary>
        private static readonly Pulser _pulser = new Pulser(BASE_AMOUNT, RANGE, DURATION);
        /// <summary>
        /// Casting to byte drops any fractional part of the Pulser's value.
        /// </summary>
        public static byte SelectionPulser { get { return (byte)_pulser.Value; } }
        public static float UnitSelectionPulse { get { return _unitControlPadPulse; } }
        /// <summary>
        /// Maps the 0 to 1 fade onto 0.6 to 1.0, so a display box never drops below 60% opacity.
        /// </summary>
        public static float UnitDisplayBoxOpacity { get { return ((_unitDisplayBoxOpacity * 0.4f) + 0.6f); } }
        /// <summary>
        /// The three updates share no state, so their order here does not matter.
        /// </summary>
        public static void Update(float timeElapsed)
        {
            GUIHelper.UpdateControlPadPulse(timeElapsed);
            GUIHelper.UpdateDisplayBoxOpacity(timeElapsed);
            _pulser.Update(timeElapsed);
        }
        public static void FadeInDisplayBoxOpacity()
        {
            _displayBoxFadeAge = 0.0f;
            _unitDisplayBoxOpacity = 0.0f;
            _displayBoxFadeStage = eDisplayBoxFadeStage.FADING_IN;
        }
        /// <summary>
        /// Opacity jumps straight to 1.0, even if a fade-in was still under way.
        /// </summary>
        public static void FadeOutDisplayBoxOpacity()
        {
            _displayBoxFadeAge = 0.0f;
            _unitDisplayBoxOpacity = 1.0f;
            _displayBoxFadeStage = eDisplayBoxFadeStage.FADING_OUT;
        }
        public static void DrawDebugBox(Rectangle destinationRectangle, Texture2D guiTexture, SpriteBatch spriteBatch)
        {
            // A zero-size source rectangle; this relies on the texel at 64,64 being solid.
            Rectangle solidSourceRectangle = new Rectangle(64, 64, 0, 0);
            // The debug box is drawn in magenta at half alpha.
            spriteBatch.Draw(guiTexture, destinationRectangle, solidSourceRectangle, DEBUG_BOX_COLOR);
        }
        /// <summary>
        /// Any speaker other than the Commissar falls back to the IMC colours, and the two methods
        /// below follow the same pattern.
        /// </summary>
        public static Color GetSpeakerNameColor(eSpeaker speaker)
        {
            switch (speaker)
            {
                case eSpeaker.Commissar: return COMMISSAR_NAME_COLOR;
            }
            return IMC_NAME_COLOR;
        }
        /// <summary>
        /// Only the Commissar is handled; any other officer ID throws.
        /// </summary>
        public static Color GetOfficerNameColor(eOfficerID officerID)
        {
            switch (officerID)
            {
                case eOfficerID.Commissar: return GetSpeakerNameColor(eSpeaker.Commissar);
            }
            throw new InvalidOperationException("Unknown OfficerID!");
        }
        public static Color GetSpeakerTextColor(eSpeaker speaker)
        {
            switch (speaker)
            {
                case eSpeaker.Commissar: return COMMISSAR_TEXT_COLOR;
            }
            return IMC_TEXT_COLOR;
        }
        public static Color GetSpeakerShadowColor(eSpeaker speaker)
        {
            switch (speaker)
            {
                case eSpeaker.Commissar: return COMMISSAR_TEXT_SHADOW_COLOR;
            }
            return DEFAULT_TEXT_SHADOW_COLOR;
        }
        /// <summary>
        /// Converts elapsed game time to seconds as a float, the unit that Update expects.
        /// </summary>
        public static float GetTimeElapsed(GameTime gameTime)
        {
            return (float)gameTime.ElapsedGameTime.TotalSeconds;
        }
        /// <summary>
        /// A point behind the camera comes back as 100000,100000, which fails the range check and
        /// so stays off screen.
        /// </summary>
        public static Vector2 ComputeLabelScreenPosition(Vector3 worldPosition)
        {
            Vector2 screenPosition = GUIHelper.ComputeScreenPosition(worldPosition);
            // Labels outside the safe frame are hidden completely rather than clamped.
            if ((screenPosition.X < LABEL_SAFE_MINIMUM_SCREEN_POSITION.X) || (screenPosition.X > LABEL_SAFE_MAXIMUM_SCREEN_POSITION.X) ||
                (screenPosition.Y < LABEL_SAFE_MINIMUM_SCREEN_POSITION.Y) || (screenPosition.Y > LABEL_SAFE_MAXIMUM_SCREEN_POSITION.Y))
            {
                screenPosition = OFF_SCREEN_POSITION;
            }
            return screenPosition;
        }
        public static Vector2 ComputeClampedLabelScreenPosition(Vector3 worldPosition)
        {
            Vector2 screenPosition = GUIHelper.ComputeScreenPosition(worldPosition);
            // Points behind the camera stay hidden; points in front of it are pinned to the safe
            // frame, and Y is capped at 520.
            if (screenPosition != OFF_SCREEN_POSITION)
            {
                // For example, a projected X of -50 is pinned to the safe frame's left edge, so
                // the label stays visible at the border.
                screenPosition.X = MathHelper.Clamp(screenPosition.X, LABEL_SAFE_MINIMUM_SCREEN_POSITION.X, LABEL_SAFE_MAXIMUM_SCREEN_POSITION.X);
                screenPosition.Y = MathHelper.Clamp(screenPosition.Y, LABEL_SAFE_MINIMUM_SCREEN_POSITION.Y, LABEL_CLAMPED_MAXIMUM_Y);
            }
            return screenPosition;
        }
        /// <summary>
        /// Icons use the same hide-instead-of-clamp rule as labels, but with wider bounds.
        /// </summary>
        public static Vector2 ComputeIconScreenPosition(Vector3 worldPosition)
        {
            Vector2 screenPosition = GUIHelper.ComputeScreenPosition(worldPosition);
            if ((screenPosition.X < ICON_SAFE_MINIMUM_SCREEN_POSITION.X) || (screenPosition.X > ICON_SAFE_MAXIMUM_SCREEN_POSITION.X) ||
                (screenPosition.Y < ICON_SAFE_MINIMUM_SCREEN_POSITION.Y) || (screenPosition.Y > ICON_SAFE_MAXIMUM_SCREEN_POSITION.Y))
            {
                screenPosition = OFF_SCREEN_POSITION;
            }
            return screenPosition;
        }
        /// <summary>
        /// Viewport.Project also returns a position for points behind the camera, so the dot
        /// product with Forward is what decides whether the point is visible.
        /// </summary>
        private static Vector2 ComputeScreenPosition(Vector3 worldPosition)
        {
            CameraData data = GlobalAccess.TheCamera.GetData();
            // An identity world matrix is used because worldPosition is already in world space.
            Vector3 projectedWorldPosition = data.Viewport.Project(worldPosition, data.ProjectionMatrix, data.ViewMatrix, Matrix.Identity);

            Vector3 cameraToWorldUnit = worldPosition - data.Position;
            cameraToWorldUnit.Normalize();
            // A positive dot product means the point lies within 90 degrees of the camera's
            // forward direction.
            bool drawnOnScreen = (Vector3.Dot(data.Forward, cameraToWorldUnit) > 0.0f);

            Vector2 screenPosition = drawnOnScreen ? new Vector2(projectedWorldPosition.X, projectedWorldPosition.Y) : OFF_SCREEN_POSITION;
            return screenPosition;
        }
        private static void UpdateControlPadPulse(float timeElapsed)
        {
            _controlPadPulseAge += timeElapsed;
            // The whole cycles are dropped and the fractional part is folded into a triangle wave
            // from 0 to 1 and back to 0. Raising it to the 16th power leaves only a short spike.
            // At the cycle midpoint the pulse reaches 1 minus 0.25, which is 0.75, and it rests at
            // 1.0 the rest of the time.
            float modulatedValue = _controlPadPulseAge / CONTROL_PAD_PULSE_INTERVAL;
            // The int cast truncates. The age only ever grows, so the fraction stays between 0 and
            // 1.
            float wholePart = (int)modulatedValue;
            float fractionalPart = modulatedValue - wholePart;
            float unitValue = fractionalPart;
            // Worked example: at an age of 1.2 seconds the fraction is 0.5, the unit value becomes
            // 1, and the pulse is 0.75. At an age of 3.0 seconds the fraction is 0.25 and the unit
            // value 0.5, and 0.5 to the 16th power is about 0.000015, so the pulse is almost
            // exactly 1.0.
            if (unitValue > 0.5f)
            {
                unitValue = 0.5f - (unitValue - 0.5f);
            }
            unitValue *= 2.0f;
            unitValue = (float)Math.Pow(unitValue, POWER_CURVE_Y);
            float contrast = 1.0f - UNIT_CONTROL_PAD_PULSE_MINIMUM;
            _unitControlPadPulse = 1.0f - (unitValue * contrast);
        }
        private static void UpdateDisplayBoxOpacity(float timeElapsed)
        {
            switch (_displayBoxFadeStage)
            {
                case eDisplayBoxFadeStage.FADING_IN:
                    // Worked example: 0.1 seconds into a fade-in the unit opacity is 0.5, which
                    // UnitDisplayBoxOpacity reports as 0.8.
                    _displayBoxFadeAge += timeElapsed;
                    if (_displayBoxFadeAge < DISPLAY_BOX_FADE_IN_DURATION)
                    {
                        _unitDisplayBoxOpacity = _displayBoxFadeAge / DISPLAY_BOX_FADE_IN_DURATION;
                    }
                    else
                    {
                        _unitDisplayBoxOpacity = 1.0f;
                        // FULLY_OPAQUE has no case below, so opacity holds at 1.0 until one of the
                        // fade methods is called.
                        _displayBoxFadeStage = eDisplayBoxFadeStage.FULLY_OPAQUE;
                    }
                break;
                case eDisplayBoxFadeStage.FADING_OUT:
                    _displayBoxFadeAge += timeElapsed;
                    if (_displayBoxFadeAge < DISPLAY_BOX_FADE_OUT_DURATION)
                    {
                        // Worked example: 0.075 seconds into a fade-out the unit opacity is 0.5.
                        _unitDisplayBoxOpacity = 1.0f - (_displayBoxFadeAge / DISPLAY_BOX_FADE_OUT_DURATION);
                    }
                    else
                    {
                        // When the fade-out ends it restarts a fade-in from zero, so the box comes
                        // straight back instead of staying hidden.
                        GUIHelper.FadeInDisplayBoxOpacity();
                    }
                break;
            }
        }
    }
}
