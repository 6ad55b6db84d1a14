/*
 * Keeps a fixed set of point lights in one PointLightBatch, with parallel arrays holding each
 * slot's base radius, base power and lifetimes. Each Instantiate call claims the slot at
 * _nextIndex, advances the index with wrap-around, and writes position, radius, colour and power
 * into the batch. Update then rescales every slot's radius and power from the stored base values
 * by how much of its life has gone. Queue and GetLights pass the same batch on.
 */
using System.Collections.Generic;
using Belmerio.Core;
using Microsoft.Xna.Framework;

namespace Belmerio
{
    /// <summary>
    /// Fixed pool of point lights reused in order; when all are taken the oldest slot is
    /// overwritten.
    /// </summary>
    public class LightRingBuffer
    {
        /// <summary>
        /// Sets the length of every parallel array and the number of batch slots; Instantiate needs
        /// at least one, since it writes slot _nextIndex.
        /// </summary>
        public int TotalLights { get; private set; }

        /// <summary>
        /// Colour in XYZ and power in W, given to every slot before its first Instantiate.
        /// </summary>
        private readonly Vector4 DEFAULT_COLOR_AND_POWER = new Vector4(1, 0.6f, 0, 1.15f);
        private const float INDOOR_FLASH_POWER_FACTOR = 1;
        /// <summary>
        /// Outdoor flashes get twice the power; indoor flashes keep the configured power.
        /// </summary>
        private const float OUTDOOR_FLASH_POWER_FACTOR = 2;

        private PointLightBatch _lights;

        /// <summary>
        /// Slot the next Instantiate writes; starts at 0.
        /// </summary>
        private int _nextIndex;

        /// <summary>
        /// Marks lights that never fade; compared exactly in Update.
        /// </summary>
        private const float PERSISTANT_LIFETIME = -1;
        /// <summary>
        /// Unfaded values are kept apart from the batch so Update scales from them each frame
        /// instead of compounding the fade.
        /// </summary>
        private float[] _radius;
        private float[] _power;
        private float[] _remainingLifetime;
        private float[] _fullLifetime;

        public LightRingBuffer(int totalLights)
        {
            _lights = new PointLightBatch();

            TotalLights = totalLights;
            
            _radius = new float[TotalLights];
            _power = new float[TotalLights];
            _remainingLifetime = new float[TotalLights];
            _fullLifetime = new float[TotalLights];

            ConstructLights();
        }

        public void Instantiate(Vector3 position, FlashSettings flashSettings)
        {
            // Index is captured before advancing; e.g. with 4 lights, five calls write slots 0, 1,
            // 2, 3, 0.
            var index = _nextIndex;
            IncrementAndWrapIndex();

            // Minimum plus range times a random unit float; e.g. minimum 2, range 3, draw 0.5
            // gives radius 3.5.
            _radius[index] = flashSettings.minimumRadius + flashSettings.radiusRange * MoreMathHelper.GetRandomUnitFloat();
            var positionAndRadius = new Vector4(position.X, position.Y, position.Z, _radius[index]);
            _lights.SetPositionAndRadius(index, positionAndRadius);
 
            // Indoor or outdoor state is read once, when the flash spawns.
            var indoorOutdoorState = GlobalAccess.TheCamera.GetData().EnvironmentalState.IndoorOutdoorState;
            var isIndoors = indoorOutdoorState == eIndoorOutdoorState.Indoors;
            var flashPowerFactor = isIndoors ? INDOOR_FLASH_POWER_FACTOR : OUTDOOR_FLASH_POWER_FACTOR;
            // Only power takes the indoor/outdoor factor; each colour channel gets its own random
            // draw.
            _power[index] = (flashSettings.minimumColorAndPower.W + flashSettings.colorAndPowerRange.W * MoreMathHelper.GetRandomUnitFloat()) * flashPowerFactor;
            var colorAndPower = new Vector4(flashSettings.minimumColorAndPower.X + flashSettings.colorAndPowerRange.X * MoreMathHelper.GetRandomUnitFloat(),
                flashSettings.minimumColorAndPower.Y + flashSettings.colorAndPowerRange.Y * MoreMathHelper.GetRandomUnitFloat(),
                flashSettings.minimumColorAndPower.Z + flashSettings.colorAndPowerRange.Z * MoreMathHelper.GetRandomUnitFloat(),
                _power[index]);
            _lights.SetColorAndPower(index, colorAndPower);

            // Equal values start the flash at full radius and power.
            _remainingLifetime[index] = flashSettings.lifetime;
            _fullLifetime[index] = flashSettings.lifetime;
        }

        public void Instantiate(Vector4 positionAndRadius, Vector4 colorAndPower)
        {
            var index = _nextIndex;
            IncrementAndWrapIndex();

            _radius[index] = positionAndRadius.W;
            _lights.SetPositionAndRadius(index, positionAndRadius);

            _power[index] = colorAndPower.W;
            _lights.SetColorAndPower(index, colorAndPower);

            // The -1 marker excludes this slot from the countdown in Update.
            _remainingLifetime[index] = PERSISTANT_LIFETIME;
            _fullLifetime[index] = PERSISTANT_LIFETIME;
        }

        public void Update(float timeElapsed)
        {
            // Every slot is rewritten each call, including slots never instantiated.
            for (var i = 0; i < TotalLights; ++i)
            {
                if (_fullLifetime[i] != PERSISTANT_LIFETIME && _remainingLifetime[i] > 0)
                {
                    // Clamped at zero so an expired light stays fully faded instead of going
                    // negative.
                    _remainingLifetime[i] = MathHelper.Clamp(_remainingLifetime[i] - timeElapsed, 0, float.MaxValue);
                }


                // For persistent lights both values are -1, so the ratio is 1 and they stay at
                // full size and power.
                var remainingLifePercentage = _remainingLifetime[i] / _fullLifetime[i];
                var lifeGone = 1 - remainingLifePercentage;
                // Eases out: e.g. with half the life gone, 1 - 0.5*0.5 = 0.75 of the full radius
                // and power remain.
                var remainingFactor = 1 - lifeGone * lifeGone;

                // Multiplies the stored base values, so the batch holds only the faded result.
                _lights.SetRadius(i, _radius[i] * remainingFactor);
                _lights.SetPower(i, _power[i] * remainingFactor);
            }
        }

        public void Queue()
        {
            _lights.Queue();
        }

        public PointLightBatch GetLights()
        {
            return _lights;
        }

        private void ConstructLights()
        {
            var lightInstances = new List<LightInstance>(TotalLights);
            for (var i = 0; i < TotalLights; ++i)
            {
                // Zero position and radius until the slot is first instantiated.
                lightInstances.Add(new LightInstance(Vector4.Zero, DEFAULT_COLOR_AND_POWER, LightInstance.FULL_ALTITUDE_RANGE));

                // Initial lifetime values give a finite ratio in Update for slots never
                // instantiated.
                _radius[i] = 1;
                _power[i] = 1;
                _fullLifetime[i] = 1;
                _remainingLifetime[i] = _fullLifetime[i];
            }

            _lights.ConstuctArray(lightInstances);
        }

        private void IncrementAndWrapIndex()
        {
            _nextIndex++;

            // E.g. with TotalLights 4, advancing past 3 wraps to 0.
            var highestIndex = TotalLights - 1;
            if (_nextIndex > highestIndex)
            {
                _nextIndex = 0;
            }
        }
    }
}
