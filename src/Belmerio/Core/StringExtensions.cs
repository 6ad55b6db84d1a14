using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework.Content;

namespace Belmerio.Core
{
    /// <summary>
    /// Extensions for System.String.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Decimal places shown for every unit above Bytes; plain byte counts are shown with none.
        /// </summary>
        private const int PRECISION = 2;

        /// <summary>
        /// The key multiplier used in the multiplier and add string ID.
        /// </summary>
        public const int HASH_MULTIPLIER = 31;

        /// <summary>
        /// The index into this list is the power of 1024, so the order must stay Bytes, Kilobytes,
        /// Megabytes, Gigabytes, TeraBytes.
        /// </summary>
        private static readonly IList<string> _units;

        #region -- Constructors --

        static StringExtensions()
        {
            var result = new List<string>();
            result.Add("Bytes");
            result.Add("Kilobytes ");
            result.Add("Megabytes");
            result.Add("Gigabytes");
            result.Add("TeraBytes");
            _units = result;
        }

        #endregion

        /// <summary>
        /// Converts a value to bytes to a nice readable format.
        /// </summary>
        public static string ToFormattedAsMemory(this long bytes)
        {
            //get log of bytes, or 0 if less than 0
            double unitIndex    = Math.Floor((bytes > 0 ? Math.Log(bytes) : 0) / Math.Log(1024));
            // Sizes beyond the last unit stay in TeraBytes and show a value above 1024.
            unitIndex           = Math.Min(unitIndex, _units.Count - 1);   //restrict index to sizes we have available
            // Example: 1536 gives a floored log of 1, so the value is 1536 / 1024 = 1.50 in the
            // second unit. Zero and negative inputs use index 0.
            double result       = bytes / Math.Pow(1024, unitIndex);
            
            return string.Concat(result.ToString(0 == unitIndex ? "F0" : "F" + PRECISION), " ", _units[(int)unitIndex]);
        }

        /// <summary>
        /// Counts the number of words in a string.
        /// </summary>
        public static int CountWords(this string input)
        {
            int wordCount = 0;
            // A word is counted where a whitespace character is followed by a letter, digit or
            // punctuation mark. The first word has no whitespace before it, so the loop starts at
            // index 1.
            for (int index = 1; index < input.Length; index++)      //skip the 1st word
                if (char.IsWhiteSpace(input[index - 1]))
                    if (char.IsLetterOrDigit(input[index]) || char.IsPunctuation(input[index]))
                        wordCount++;

            // Example: "one two" has one transition, and this adds 1 for a total of 2. Input of
            // two characters or fewer gets no addition.
            if (input.Length > 2)                                   //count the last word
                wordCount++;

            return wordCount;
        }

        /// <summary>
        /// Returns a new string of the original truncated per number of words.
        /// </summary>
        public static string GetTrimmedSubstring(this string input, int wordCount)
        {
            int wordsSeen = 0;
            // Example: "a b c" with a word count of 2 returns "a b ". The whitespace after the
            // kept words stays in the result.
            for (int index = 1; index < input.Length; index++)
                if (char.IsWhiteSpace(input[index - 1]))
                {
                    if (char.IsLetterOrDigit(input[index]) || char.IsPunctuation(input[index]))
                        wordsSeen++;
                    if (wordsSeen >= wordCount)             //number of words
                        return input.Remove(index);
                }
            return input;
        }

        /// <summary>
        /// Returns a hash code that keeps the 6 most significant bits of the running hash and shifts the rest, giving the same result on every platform.
        /// </summary>
        public static int GetPlatformSafeHashCode(this string input) 
        { 
            int hash = 0; 
            for (int index = 0, length = input.Length; index < length; index++)
            { 
                // Keeps the top 6 bits and folds in the rest shifted by 6. The mask needs
                // unchecked because it is above int.MaxValue. Example: "AB" gives 65, then 4160 ^
                // 66 = 4226.
                hash = (hash & unchecked((int)0xFC000000)) ^ (hash << 6) ^ input[index]; 
            } 
            return hash;     
        }

        /// <summary>
        /// Generates an integer ID based on a string input.
        /// </summary>
        public static int GetID(this string input)
        {
            int hash = 0;
            for (int index = 0, length = input.Length; index < length; index++)
            {
                // Example: "AB" gives 65 * 31 + 66 = 2081. Overflow wraps in the default unchecked
                // context. Empty input gives 0.
                hash = (HASH_MULTIPLIER * hash) + input[index];
            }
            return hash;
        }
    }
}
