/*
 * Base for cameras that keep all of their state in one CameraData object, which GetData hands out
 * by reference. Subclasses supply Update and build it from the protected helpers:
 * thumbstick-driven yaw and pitch, pitch drift and clamping, damper ticks, and the altitude offset
 * derived from pitch. LookAt and UpdateData then rebuild the position, directions and matrices
 * from that state. Culling uses its own point, placed by SetCullFromPosition, and can differ from
 * the camera position.
 */
namespace Belmerio.Engine.Graphics
{
    using Belmerio.Core;
    using Belmerio.Settings;
    using Microsoft.Xna.Framework;
    using System;

    public abstract class BaseCamera : ICameraInterface
    {
        protected CameraData _data = new CameraData();

        public abstract void Update(float timeElapsed);
        public virtual void Initialize(Game game)
        {
            // The aspect ratio comes from the deferred render buffers' size, so the projection
            // matches what is rendered into those buffers.
            float aspectRatio = ((float)DeferredRenderTargets.BUFFERS_WIDTH) / ((float)DeferredRenderTargets.BUFFERS_HEIGHT);
            this._data.Initialize(aspectRatio);
        }

        public CameraData GetData()
        {
            return this._data;
        }

        public void LookAt(Vector3 position)
        {
            this.LookAt(position, Vector3.Zero);
        }

        /// <summary>
        /// Moves the culling point to the target plus offset, turned by the current yaw, and then
        /// rebuilds the derived data so the matrices reflect the new target at once.
        /// </summary>
        public void LookAt(Vector3 position, Vector3 offset)
        {
            this._data.LookAtPosition = position;
            this._data.LookAtOffset = offset;
            this.SetCullFromPosition(position + offset, this._data.Yaw);
            this.UpdateData();
        }

        public void DrawDebugInformation()
        {
            SOLLETRO_DebugText.RequestNewLine();
            SOLLETRO_DebugText.LastLine.Append("      Looking at: (");
            // Adding 0.5 before the int cast rounds non-negative values to the nearest integer;
            // the cast truncates toward zero, so -2.7 is shown as -2.
            SOLLETRO_DebugText.LastLine.AppendNumber((int)(this._data.LookAtPosition.X + 0.5f));
            SOLLETRO_DebugText.LastLine.Append(", ");
            SOLLETRO_DebugText.LastLine.AppendNumber((int)(this._data.LookAtPosition.Y + 0.5f));
            SOLLETRO_DebugText.LastLine.Append(", ");
            SOLLETRO_DebugText.LastLine.AppendNumber((int)(this._data.LookAtPosition.Z + 0.5f));
            SOLLETRO_DebugText.LastLine.Append(")");
            SOLLETRO_DebugText.RequestNewLine();
            SOLLETRO_DebugText.LastLine.Append("    Culling from: (");
            SOLLETRO_DebugText.LastLine.AppendNumber((int)(this._data.PositionForCulling.X + 0.5f));
            SOLLETRO_DebugText.LastLine.Append(", ");
            SOLLETRO_DebugText.LastLine.AppendNumber((int)(this._data.PositionForCulling.Y + 0.5f));
            SOLLETRO_DebugText.LastLine.Append(", ");
            SOLLETRO_DebugText.LastLine.AppendNumber((int)(this._data.PositionForCulling.Z + 0.5f));
            SOLLETRO_DebugText.LastLine.Append(")");
        }

        /// <summary>
        /// Finds the point FarPlane * unitFocalDistance units along Forward and drops its height;
        /// for example FarPlane 1000 and 0.5 give the XZ of the point 500 units ahead.
        /// </summary>
        public virtual Vector2 GetHeightmapCenterPosition(float unitFocalDistance)
        {
            float focalDistance = this._data.FarPlane * unitFocalDistance;
            Vector3 focalPoint = this._data.Position + (this._data.Forward * focalDistance);
            return new Vector2(focalPoint.X, focalPoint.Z);
        }

        /// <summary>
        /// Moves pitch toward the target by at most AutomaticPitchPerSecond * timeElapsed per call
        /// and snaps once it is within one step; with pitch 0.5, target 0.2 and a step of 0.1,
        /// pitch becomes 0.4.
        /// </summary>
        public void DriftPitchTowards(float pitch, float timeElapsed)
        {
            float pitchDifference = this._data.Pitch - pitch;
            float maximumPitchStep = this._data.AutomaticPitchPerSecond * timeElapsed;
            if (Math.Abs(pitchDifference) > maximumPitchStep)
            {
                if (pitchDifference > 0f)
                {
                    this._data.Pitch -= maximumPitchStep;
                }
                else
                {
                    this._data.Pitch += maximumPitchStep;
                }
            }
            else
            {
                this._data.Pitch = pitch;
            }
        }

        protected void UpdateCriticalDampers(float timeElapsed)
        {
            this._data.AltitudeDamper.Update(timeElapsed);
            this._data.ShakePitchDamper.Update(timeElapsed);
            this._data.ShakeRollDamper.Update(timeElapsed);
            this._data.ShakeYawDamper.Update(timeElapsed);
        }

        protected virtual void UpdateYaw(float timeElapsed)
        {
            this.UpdateYawFromControlPad(timeElapsed);
            this._data.WrapCameraYawSafely();
        }

        protected virtual void UpdatePitch(float timeElapsed)
        {
            this.UpdatePitchFromControlPad(timeElapsed);
        }

        protected void UpdateAltitudeOffsetFromPitch()
        {
            // The vertical offset has the opposite sign to pitch and is zero at pitch 0.
            this._data.PositionOffset.Y = (float)(-Math.Atan(this._data.Pitch) * this._data.PitchOrbitalRadius);
        }

        /// <summary>
        /// Rotates a unit forward vector by pitch (plus offset and shake) about X, then shake roll
        /// about Z, then yaw (plus offset and shake) about Y, and returns the point one unit from
        /// Position in that direction.
        /// </summary>
        protected Vector3 ComputeLookAt()
        {
            return (this._data.Position + Vector3.Transform(Vector3.Forward, Matrix.CreateRotationX((this._data.Pitch + this._data.PitchOffset) + this._data.ShakePitchDamper.CurrentValue) * (Matrix.CreateRotationZ(this._data.ShakeRollDamper.CurrentValue) * Matrix.CreateRotationY((this._data.Yaw + this._data.YawOffset) + this._data.ShakeYawDamper.CurrentValue))));
        }

        protected void UpdateData()
        {
            this._data.UpdatePosition();
            this._data.UpdateDirections();
            this._data.UpdateMatrices(this.GetCameraAt());
        }

        /// <summary>
        /// Virtual so subclasses can change the target used for the matrices; this version lowers
        /// the look-at point by the altitude damper's delta.
        /// </summary>
        protected virtual Vector3 GetCameraAt()
        {
            Vector3 lookAtPosition = this._data.LookAtPosition;
            lookAtPosition.Y -= this._data.AltitudeDamper.DeltaValue;
            return lookAtPosition;
        }

        protected void SetCullFromPosition(Vector3 position, float yaw)
        {
            // OffsetForCulling is given in yaw-relative space, so it turns with the camera about
            // the Y axis.
            this._data.PositionForCulling = position + Vector3.Transform(this._data.OffsetForCulling, Matrix.CreateRotationY(yaw));
        }

        protected virtual void ClampPitch()
        {
            this._data.Pitch = MathHelper.Clamp(this._data.Pitch, this._data.MinimumPitch, this._data.MaximumPitch);
        }

        private void UpdateYawFromControlPad(float timeElapsed)
        {
            float amount = this._data.YawPerSecond * timeElapsed;
            // Positive stick X lowers yaw; with YawPerSecond 2, timeElapsed 0.5 and full
            // deflection, yaw drops by 1.
            this._data.Yaw -= GlobalAccess.TheInputManager.AimingThumbStick.X * amount;
        }

        private void UpdatePitchFromControlPad(float timeElapsed)
        {
            float pitchChange = (this._data.PitchPerSecond * timeElapsed) * GlobalAccess.TheInputManager.AimingThumbStick.Y;
            // With look inversion on, the sign of the stick's effect is flipped before the change
            // is applied and clamped.
            if (SettingsSingleton.Instance.Gameplay.LookInversion)
            {
                pitchChange *= -1f;
            }
            this._data.Pitch += pitchChange;
            this.ClampPitch();
        }
    }
}
