/*
 * Produces a wandering orientation and a pulsing altitude offset for an object. Update counts down
 * a randomized interval; each time it expires, one random axis of the target pitch, yaw and roll
 * gets a new random value, and a critical damper eases the current orientation toward that target.
 * A Pulser drives the extra altitude independently.
 */
using Microsoft.Xna.Framework;


namespace Belmerio
{
    public class Floater
    {
        public Vector3 PitchYawRoll
        {
            get { return pitchYawRoll.CurrentValue; }
            // Setting both target and current snaps the orientation at once, with no easing.
            set { pitchYawRoll.TargetValue = value;
                  pitchYawRoll.CurrentValue = value; }
        }

        public float AdditionalAltitude
        {
            get { return altitude.Value; }
        }


        const float ALTITUDE_PULSER_BASE_AMOUNT = 0.0f;
        const float ALTITUDE_PULSER_RANGE = 0.25f;
        const float ALTITUDE_PULSER_DURATION = 2.0f;

        Vector3CriticalDamper pitchYawRoll;
        Vector3 pitchYawRollVariance;
        Pulser altitude = new Pulser( ALTITUDE_PULSER_BASE_AMOUNT, ALTITUDE_PULSER_RANGE, ALTITUDE_PULSER_DURATION );

        
        float orientationInterval = 1.0f;
        float orientationIntervalVariance = 0.5f;
        float timeUntilChangeOrientation;



        public Floater( Vector3 pitchYawRollVariance, float smoothTime,  float orientationInterval, float orientationIntervalVariance )
        {
            pitchYawRoll = new Vector3CriticalDamper( Vector3.Zero, smoothTime );
            this.pitchYawRollVariance = pitchYawRollVariance;

            this.orientationInterval = orientationInterval;
            this.orientationIntervalVariance = orientationIntervalVariance;

            timeUntilChangeOrientation = GetTimeUntilChangeOrientation();
        }


        public void Update( float timeElapsed )
        {
            timeUntilChangeOrientation -= timeElapsed;

            // The timer is replaced rather than topped up, so any overshoot past zero is dropped.
            if (timeUntilChangeOrientation < 0)
            {
                timeUntilChangeOrientation = GetTimeUntilChangeOrientation();

                ChangeTargetOrientation();
            }

            pitchYawRoll.Update( timeElapsed );

            altitude.Update( timeElapsed );
        }


        float GetTimeUntilChangeOrientation()
        {
            // With the defaults 1 and 0.5, a random factor of -1 gives 0.5 seconds and a factor of
            // 1 gives 1.5 seconds.
            var withVariance = MoreMathHelper.GetRandomSignedUnitFloat();
            return ( orientationInterval + ( orientationIntervalVariance * withVariance ) );
        }


        void ChangeTargetOrientation()
        {
            // Subtracting 0.5 centres the factor on zero: a draw of 0.9 gives 0.4, which with an
            // axis variance of 10 sets that axis target to 4.
            var unitFactor = MoreMathHelper.GetRandomUnitFloat() - 0.5f;
            // Only one axis changes per interval; the other two keep their earlier targets.
            var coordinateToMutate = MoreMathHelper.GetRandomInteger( 3 );
            switch (coordinateToMutate)
            {
                case 0:
                    pitchYawRoll.TargetValue.X = unitFactor * pitchYawRollVariance.X;
                    return;

                case 1:
                    pitchYawRoll.TargetValue.Y = unitFactor * pitchYawRollVariance.Y;
                    return;

                case 2:
                    pitchYawRoll.TargetValue.Z = unitFactor * pitchYawRollVariance.Z;
                    return;
            }
        }
    }
}
