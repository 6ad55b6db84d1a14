using System;
using System.Linq;

using Microsoft.Xna.Framework.Content;

namespace Belmerio
{
    public static class Enum<TEnum>
    {
        #region -- Enums Read Write (Content) --

        /// <summary>
        /// Returns an <typeparamref name="TEnum"/> parsed from a string value.
        /// </summary>
        public static TEnum Parse(string value)
        {
            // The match is case-insensitive. A name that is not in TEnum, or a TEnum that is not
            // an enum type, makes Enum.Parse throw.
            return (TEnum)System.Enum.Parse(typeof(TEnum), value, true);
        }

        /// <summary>
        /// Returns an <typeparamref name="TEnum"/> parsed from a given content string.
        /// </summary>
        public static TEnum Parse(ContentReader input)
        {
            // Consumes one string from the content stream, so calls must follow the order in which
            // values were written.
            return (TEnum)System.Enum.Parse(typeof(TEnum), input.ReadString(), true);
        }

        #endregion
    }
}
