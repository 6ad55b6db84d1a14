/*
 * Damps a Vector4 by giving each component its own FloatDoubleDamper, all built with the same
 * towards and away smooth times. Each component picks its smooth time on its own: it uses the away
 * time while its target is farther from its origin than its current value is, and the towards time
 * otherwise. The properties split a Vector4 into the four dampers on set and rebuild one on get.
 * Update moves all four by the same elapsed time.
 */
using Microsoft.Xna.Framework;

namespace Belmerio
{
    /// <summary>
    /// Damps each component of a Vector4 with its own <see cref="FloatDoubleDamper"/>.
    /// </summary>
    public class Vector4DoubleDamper
    {
        readonly FloatDoubleDamper _damperX;

        readonly FloatDoubleDamper _damperY;

        readonly FloatDoubleDamper _damperZ;

        readonly FloatDoubleDamper _damperW;

        /// <summary>
        /// Cache that the CurrentValue getter refills from the dampers on every read. Because
        /// Vector4 is a struct, callers get a copy and cannot change this field.
        /// </summary>
        Vector4 _currentValue;

        Vector4 _targetValue;

        /// <summary>
        /// Sets or returns the current value.
        /// </summary>
        public Vector4 CurrentValue
        {
            get
            {
                // Rebuilt from the dampers each time, so the value seen is the one after the
                // latest Update.
                _currentValue.X = _damperX.CurrentValue;
                _currentValue.Y = _damperY.CurrentValue;
                _currentValue.Z = _damperZ.CurrentValue;
                _currentValue.W = _damperW.CurrentValue;

                return _currentValue;
            }
            set
            {
                // Each damper's CurrentValue setter also picks that component's smooth time again
                // from its new distance to the origin.
                _damperX.CurrentValue = value.X;
                _damperY.CurrentValue = value.Y;
                _damperZ.CurrentValue = value.Z;
                _damperW.CurrentValue = value.W;

                _currentValue.X = value.X;
                _currentValue.Y = value.Y;
                _currentValue.Z = value.Z;
                _currentValue.W = value.W;
            }
        }

        /// <summary>
        /// Sets or returns the origin.
        /// </summary>
        public Vector4 Origin
        {
            get
            {
                return new Vector4(_damperX.Origin,
                                        _damperY.Origin,
                                        _damperZ.Origin,
                                        _damperW.Origin);
            }
            set
            {
                // Each damper picks its smooth time again, since moving the origin can change
                // which of current and target lies farther from it.
                _damperX.Origin = value.X;
                _damperY.Origin = value.Y;
                _damperZ.Origin = value.Z;
                _damperW.Origin = value.W;
            }
        }

        /// <summary>
        /// Returns the delta value.
        /// </summary>
        public Vector4 DeltaValue
        {
            get
            {
                // Built fresh on each read from every damper's own delta.
                return new Vector4(_damperX.DeltaValue,
                                        _damperY.DeltaValue,
                                        _damperZ.DeltaValue,
                                        _damperW.DeltaValue);
            }
        }

        /// <summary>
        /// Sets or returns the target value.
        /// </summary>
        public Vector4 TargetValue
        {
            get
            {
                _targetValue.X = _damperX.TargetValue;
                _targetValue.Y = _damperY.TargetValue;
                _targetValue.Z = _damperZ.TargetValue;
                _targetValue.W = _damperW.TargetValue;

                return _targetValue;
            }
            set
            {
                // Setting a target makes each component choose its smooth time. With origin 0 and
                // current 2, a target of 5 is farther from the origin, so the away time is used; a
                // target of 1 uses the towards time.
                _damperX.TargetValue = value.X;
                _damperY.TargetValue = value.Y;
                _damperZ.TargetValue = value.Z;
                _damperW.TargetValue = value.W;

                _targetValue.X = value.X;
                _targetValue.Y = value.Y;
                _targetValue.Z = value.Z;
                _targetValue.W = value.W;
            }
        }

        /// <summary>
        /// Sets or returns whether the easer is enabled (if it is updated when Update() is called).
        /// </summary>
        public bool Enabled
        {
            get
            {
                // Reads only the X damper. The setter below writes all four, so they stay in step
                // when changed through this property.
                return _damperX.Enabled;
            }
            set
            {
                _damperX.Enabled = value;
                _damperY.Enabled = value;
                _damperZ.Enabled = value;
                _damperW.Enabled = value;
            }
        }   

        /// <summary>
        /// Creates a new Vector4DoubleDamper.
        /// </summary>
        public Vector4DoubleDamper(Vector4 currentAndTargetValue,
                                        Vector4 origin,
                                        float towardsSmoothTime,
                                        float awaySmoothTime)                                  
        {
            // Every damper starts with current equal to target, so their distances to the origin
            // match and each begins with the towards smooth time.
            _damperX = new FloatDoubleDamper(currentAndTargetValue.X,
                                                         origin.X,
                                                         towardsSmoothTime,
                                                         awaySmoothTime);

            _damperY = new FloatDoubleDamper(currentAndTargetValue.Y,
                                                         origin.Y,
                                                         towardsSmoothTime,
                                                         awaySmoothTime);

            _damperZ = new FloatDoubleDamper(currentAndTargetValue.Z,
                                                         origin.Z,
                                                         towardsSmoothTime,
                                                         awaySmoothTime);

            _damperW = new FloatDoubleDamper(currentAndTargetValue.W,
                                                         origin.W,
                                                         towardsSmoothTime,
                                                         awaySmoothTime);
            // Goes through the Origin setter, so every damper sets its origin and picks its smooth
            // time once more.
            Origin = origin;
        }

        public void Update(float timeElapsed)
        {
            // The components are not linked, so each can settle at a different time when their
            // smooth times differ.
            _damperX.Update(timeElapsed);
            _damperY.Update(timeElapsed);
            _damperZ.Update(timeElapsed);
            _damperW.Update(timeElapsed);
        }      
    }
}
