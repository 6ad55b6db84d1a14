/*
 * Frames a conversation between the current officer and a target entity. The camera looks at the
 * midpoint between the two, raised by a fixed height, and its altitude eases toward a height above
 * the target. Initialize sets the fixed camera data once. Activate must run before Update, because
 * Update reads the target that Activate stores. Each Update eases the altitude, recomputes the
 * look-at point and altitude target, derives pitch from altitude and then pushes everything
 * through UpdateData.
 */
using Microsoft.Xna.Framework;
using Belmerio.Core;
using Belmerio.Settings;
using Belmerio.Engine.Graphics;

namespace Belmerio.Gameplay
{
    public class ConversationCamera : BaseCamera
    {
        private static float OFFSET_ON_Z = 1.7f;
        private static float ALTITUDE_OFFSET = 1.12f;
        private static float INITIAL_ALTITUDE_OFFSET = 1.6f;
        private const float FIELD_OF_VIEW = 90f;
        private const float SMOOTH_TIME = 1f;

        public readonly float OFFSET_FROM_TARGET_YAW = MathHelper.ToRadians(10);

        /// <summary>
        /// Stays null until Activate runs. Update passes it on without a check, so Update must not
        /// run before Activate.
        /// </summary>
        private IBaseEntityInterface _target = null;

        public override void Initialize(Microsoft.Xna.Framework.Game game)
        {
            base.Initialize(game);

            _data.PositionOffset.Z = OFFSET_ON_Z;

            // This target is only a placeholder: Activate and each Update replace it with the
            // target's own height plus this relative altitude.
            _data.AltitudeDamper.TargetValue = SettingsSingleton.Instance.ConversationCamera.RelativeAltitude;
            _data.YawPerSecond = 0.0f; // N.B.: Forces the instant jump don't remove.
            _data.FieldOfView = FIELD_OF_VIEW;
            _data.Viewport = game.GraphicsDevice.Viewport;
            _data.AltitudeDamper.SmoothTime = SMOOTH_TIME;

            UpdateData();
        }

        public void Activate(IBaseEntityInterface target)
        {
            _target = target;

            // The camera is turned 10 degrees off the target's own yaw instead of matching it
            // exactly.
            _data.Yaw = target.PitchYawRoll.Y + OFFSET_FROM_TARGET_YAW;

            UpdateLookAtPosition(target);

            // Starting the damper 1.6 above the target, while its target value sits at
            // RelativeAltitude above, makes the camera glide from that start height toward the
            // settled height over SMOOTH_TIME.
            _data.AltitudeDamper.CurrentValue = target.GetDrawPosition().Y + INITIAL_ALTITUDE_OFFSET;
            UpdateAltitude(target);
        }

        public override void Update(float timeElapsed)
        {
            // The culling position is taken from the previous frame's look-at point, before
            // UpdateLookAtPosition replaces it below.
            _data.PositionForCulling = _data.LookAtPosition;

            UpdateCriticalDampers(timeElapsed);
            UpdateLookAtPosition(_target);
            UpdateAltitude(_target);
            // Pitch comes from the altitude after it has been eased, so the altitude dampers must
            // update first.
            _data.CalculatePitchFromAltitude();

            UpdateData();
        }

        private void UpdateLookAtPosition(IBaseEntityInterface npc)
        {
            Vector3 officerPosition = GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer.GetDrawPosition();
            Vector3 npcPosition = npc.GetDrawPosition();
            // With the officer at (0,0,0) and the NPC at (2,0,4), the midpoint is (1,0,2), and
            // ALTITUDE_OFFSET then lifts it to (1,1.12,2).
            Vector3 lookAtPosition = (officerPosition + npcPosition) / 2;
            lookAtPosition.Y += ALTITUDE_OFFSET;

            LookAt(lookAtPosition);
        }

        private void UpdateAltitude(IBaseEntityInterface target)
        {
            float targetAltitude = target.GetDrawPosition().Y + SettingsSingleton.Instance.ConversationCamera.RelativeAltitude;
            _data.AltitudeDamper.TargetValue = targetAltitude;
        }
    }
}
