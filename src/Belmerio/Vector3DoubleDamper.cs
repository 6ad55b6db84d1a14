using Microsoft.Xna.Framework;
using System.Linq;

namespace Belmerio
{
    /// <summary>
    /// A Vector3 damper that smoothly dampens from one value to another in a "springy" way.
    /// At any time, the spring can be moved towards, or away from, a given origin value.
    /// </summary>
    public class Vector3DoubleDamper
    {
        #region FIELDS
        /// <summary>
        /// One float damper per axis, so each component springs independently while sharing the
        /// same smooth times.
        /// </summary>
        private readonly FloatDoubleDamper _damperX;    // Composite X-axis damper.
        private readonly FloatDoubleDamper _damperY;    // Composite Y-axis damper.
        private readonly FloatDoubleDamper _damperZ;    // Composite Z-axis damper.
        /// <summary>
        /// Cached and refreshed on each get, so reading CurrentValue allocates nothing per frame.
        /// </summary>
        private Vector3 _currentValue;                  // Used only to avoid generating new objects all the time.
        private Vector3 _targetValue;                   // Same as above.
        #endregion

        #region PROPERTIES
        /// <summary>
        /// Gets or sets the current dampened value. Setting this value causes the dampened value to jump
        /// to the current value, resetting the velocity of the damper to zero.
        /// </summary>
        public Vector3 CurrentValue
        {
            // Rebuilt from the three axis dampers on every read, so it always reflects the latest
            // Update.
            get 
            { 
                _currentValue.X = _damperX.CurrentValue;
                _currentValue.Y = _damperY.CurrentValue;
                _currentValue.Z = _damperZ.CurrentValue;
                return _currentValue;
            }
            set
            {
                // Each axis setter jumps its damper to the new value, so any pending motion on
                // that axis is discarded.
                _damperX.CurrentValue = value.X;
                _damperY.CurrentValue = value.Y;
                _damperZ.CurrentValue = value.Z;
                // Keeps the cached vector in step with the axis dampers, although the getter
                // refreshes it anyway.
                _currentValue.X = value.X;
                _currentValue.Y = value.Y;
                _currentValue.Z = value.Z;
            }
        }

        /// <summary>
        /// Gets or sets the origin to which the damper should move its target value, and away from which it will
        /// move at any time.
        /// </summary>
        public Vector3 Origin
        {
            // Assembled fresh from the three axes on each read; changing the returned copy does
            // not move the origin.
            get
            {
                return new Vector3(_damperX.Origin, _damperY.Origin, _damperZ.Origin);
            }
            set
            {
                _damperX.Origin = value.X;
                _damperY.Origin = value.Y;
                _damperZ.Origin = value.Z;
            }
        }

        /// <summary>
        /// Gets the delta between the current value and the target value.
        /// </summary>
        public Vector3 DeltaValue
        {
            get
            {
                return new Vector3(_damperX.DeltaValue, _damperY.DeltaValue, _damperZ.DeltaValue);
            }
        }

        /// <summary>
        /// Gets or sets the damper's target value.
        /// </summary>
        public Vector3 TargetValue
        {
            get 
            { 
                // Refreshed from the axis dampers so the result matches the per-axis targets even
                // if they were changed individually.
                _targetValue.X = _damperX.TargetValue;
                _targetValue.Y = _damperY.TargetValue;
                _targetValue.Z = _damperZ.TargetValue;
                return _targetValue;
            }
            set
            {
                // All three axis targets change together, so the spring heads for the new point on
                // every axis in the same frame.
                _damperX.TargetValue = value.X;
                _damperY.TargetValue = value.Y;
                _damperZ.TargetValue = value.Z;
                _targetValue.X = value.X;
                _targetValue.Y = value.Y;
                _targetValue.Z = value.Z; 
            }
        }

        /// <summary>
        /// Gets or sets whether the damper is enabled. When disabled, the current value is set equal to the target
        /// value.
        /// </summary>
        public bool Enabled
        {
            // Only the X damper is read; this is accurate only while all three axes are switched
            // through this property together.
            get
            {
                return _damperX.Enabled;
            }
            set
            {
                _damperX.Enabled = value;
                _damperY.Enabled = value;
                _damperZ.Enabled = value;
            }
        }
        #endregion

        #region CONSTRUCTOR
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="currentAndTargetValue">Value to initialize both the current and target values to.</param>
        /// <param name="origin">Origin value to initialize with.</param>
        /// <param name="towardsSmoothTime">Smooth time when dampening towards the origin.</param>
        /// <param name="awaySmoothTime">Smooth time when dampening away from the origin.</param>
        public Vector3DoubleDamper(Vector3 currentAndTargetValue, Vector3 origin, float towardsSmoothTime, float awaySmoothTime)
        {
            // Create the dampers for the three axes.
            _damperX = new FloatDoubleDamper(currentAndTargetValue.X, origin.X, towardsSmoothTime, awaySmoothTime);
            // Each axis starts at rest at its given component, with the same pair of smooth times.
            _damperY = new FloatDoubleDamper(currentAndTargetValue.Y, origin.Y, towardsSmoothTime, awaySmoothTime);
            _damperZ = new FloatDoubleDamper(currentAndTargetValue.Z, origin.Z, towardsSmoothTime, awaySmoothTime);

            // Set the origin.
            Origin = origin;
        }
        #endregion

        #region UPDATE
        /// <summary>
        /// Update each axis damper.
        /// </summary>
        /// <param name="timeElapsed">Physical time elapsed since last frame.</param>
        public void Update(float timeElapsed)
        {
            // All three axes advance by the same elapsed time, so they stay in step.
            _damperX.Update(timeElapsed);
            _damperY.Update(timeElapsed);
            _damperZ.Update(timeElapsed);
        }
        #endregion
    }
}
