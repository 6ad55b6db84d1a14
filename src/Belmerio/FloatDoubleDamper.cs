using System;

namespace Belmerio
{
    /// <summary>
    /// Critically damps a float, using one smooth time when moving towards the origin and another when moving away from it.
    /// </summary>
    public class FloatDoubleDamper
    {
        /// <summary>
        /// Holds the current value, target and delta. This class only chooses the damper's
        /// SmoothTime.
        /// </summary>
        readonly FloatCriticalDamper _damper;

        float _origin;

        float _towardsSmoothTime;

        float _awaySmoothTime;

        /// <summary>
        /// Sets or returns the current value.
        /// </summary>
        public float CurrentValue
        {
            get
            {
                return _damper.CurrentValue;
            }
            set
            {
                _damper.CurrentValue = value;

                // The choice of smooth time depends on origin, current and target, so every setter
                // that changes one of them recomputes it.
                _damper.SmoothTime = GetSmoothTime();
            }
        }

        /// <summary>
        /// Sets or returns the origin.
        /// </summary>
        public float Origin
        {
            get
            {
                return _origin;
            }
            set
            {
                _origin = value;

                // Moving the origin can flip a component between the towards and away times.
                _damper.SmoothTime = GetSmoothTime();
            }
        }

        /// <summary>
        /// Returns the delta value.
        /// </summary>
        public float DeltaValue
        {
            get
            {
                return _damper.DeltaValue;
            }
        }

        /// <summary>
        /// Sets or returns the target value.
        /// </summary>
        public float TargetValue
        {
            get
            {
                return _damper.TargetValue;
            }
            set
            {
                _damper.TargetValue = value;

                // A new target is the usual point where the direction relative to the origin
                // changes.
                _damper.SmoothTime = GetSmoothTime();
            }
        }

        /// <summary>
        /// Sets or returns the towards smooth time value.
        /// </summary>
        public float TowardsSmoothTime
        {
            get
            {
                return _towardsSmoothTime;
            }
            set
            {
                _towardsSmoothTime = value;

                // Applied at once if the towards time is the one currently chosen.
                _damper.SmoothTime = GetSmoothTime();
            }
        }

        /// <summary>
        /// Sets or returns the away smooth time value.
        /// </summary>
        public float AwaySmoothTime
        {
            get
            {
                return _awaySmoothTime;
            }
            set
            {
                _awaySmoothTime = value;

                // Applied at once if the away time is the one currently chosen.
                _damper.SmoothTime = GetSmoothTime();
            }
        }

        /// <summary>
        /// Sets or returns whether the easer is enabled (if it is updated when Update() is called).
        /// </summary>
        public bool Enabled
        {
            get
            {
                return _damper.Enabled;
            }
            set
            {
                _damper.Enabled = value;
            }
        }   

        /// <summary>
        /// Creates a new FloatDoubleDamper.
        /// </summary>
        public FloatDoubleDamper(float currentAndTargetValue,
                                        float origin,
                                        float towardsSmoothTime,
                                        float awaySmoothTime)                                   
        {
            _origin = origin;
            _towardsSmoothTime = towardsSmoothTime;
            _awaySmoothTime = awaySmoothTime;

            // Current and target are equal here, so the distances tie and the towards time is used
            // at first.
            _damper = new FloatCriticalDamper(currentAndTargetValue,
                                                             GetSmoothTime(origin, currentAndTargetValue, currentAndTargetValue));
        }

        public void Update(float timeElapsed)
        {
            // The smooth time is not recomputed during Update. It keeps the last choice until a
            // setter runs, even as the current value moves.
            _damper.Update(timeElapsed);
        }      
        
        /// <summary>
        /// Gets and calculates the smooth time.
        /// </summary>
        float GetSmoothTime()
        {
            return GetSmoothTime(_origin, _damper.CurrentValue, _damper.TargetValue);
        }

        float GetSmoothTime(float origin, float currentValue, float targetValue)
        {        
            float currentDistance = Math.Abs(currentValue - origin);
            float targetDistance = Math.Abs(targetValue - origin);
                                    
            // Away applies only when the target is strictly farther from the origin than the
            // current value, and ties go towards. Example: origin 0 and current 2 use away for a
            // target of 5 and towards for a target of -1, because distance 1 is less than 2.
            if (targetDistance > currentDistance)
                return _awaySmoothTime;
            else
                return _towardsSmoothTime;
        }                
    }
}
