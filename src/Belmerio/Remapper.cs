using Microsoft.Xna.Framework;

namespace Belmerio
{
    /// <summary>
    /// Maps [minimumFrom, maximumFrom] linearly onto [minimumTo, maximumTo]; e.g. 0..10 to 100..200
    /// maps 5 to 150.
    /// </summary>
    public class Remapper
    {
        float _minimumFrom;
        float _minimumTo;
        float _maximumFrom;
        float _ratio;
        public Remapper(float minimumFrom, float maximumFrom, float minimumTo, float maximumTo)
        {
            _minimumFrom = minimumFrom;
            _minimumTo = minimumTo;
            _maximumFrom = maximumFrom;
            // Equal minimumFrom and maximumFrom divide by zero and give an infinite or NaN ratio.
            _ratio = (maximumTo - minimumTo) / (maximumFrom - minimumFrom);
        }

        /// <summary>
        /// Maps a value in one range between two other values, but clamps the input 
        /// to that range.
        /// </summary>
        public float Map(float fromValue)
        {
            // Clamp expects minimumFrom no greater than maximumFrom.
            fromValue = MathHelper.Clamp(fromValue, _minimumFrom, _maximumFrom);
            var normalisedValue = fromValue - _minimumFrom;
            var ratioedValue = normalisedValue * _ratio;
            return _minimumTo + ratioedValue;
        }
    }
}
