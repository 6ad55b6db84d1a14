using System;
using System.Text;

namespace Belmerio.Core
{
    /// <summary>
    /// Extensions for System.Text.StringBuilder. Numbers are formatted into a buffer on the stack,
    /// so appending them creates no garbage.
    /// </summary>
    public static class StringBuilderExtensions
    {
        /// <summary>
        /// Enough characters for any long or float, group separators included.
        /// </summary>
        private const int BUFFER_LENGTH = 64;

        /// <summary>
        /// Appends the number as its ToString would write it.
        /// </summary>
        public static StringBuilder AppendNumber(this StringBuilder builder, int number, AppendNumberOptions options = AppendNumberOptions.None)
        {
            Span<char> buffer = stackalloc char[BUFFER_LENGTH];
            int length;
            number.TryFormat(buffer, out length, GetIntegerFormat(options));
            return AppendSign(builder, number > 0, options).Append(buffer.Slice(0, length));
        }

        public static StringBuilder AppendNumber(this StringBuilder builder, long number, AppendNumberOptions options = AppendNumberOptions.None)
        {
            Span<char> buffer = stackalloc char[BUFFER_LENGTH];
            int length;
            number.TryFormat(buffer, out length, GetIntegerFormat(options));
            return AppendSign(builder, number > 0, options).Append(buffer.Slice(0, length));
        }

        public static StringBuilder AppendNumber(this StringBuilder builder, float number, AppendNumberOptions options = AppendNumberOptions.None)
        {
            Span<char> buffer = stackalloc char[BUFFER_LENGTH];
            int length;
            // Grouping keeps every significant decimal digit the plain format would show.
            number.TryFormat(buffer, out length, (options & AppendNumberOptions.NumberGroup) != 0 ? "#,0.#########" : default(ReadOnlySpan<char>));
            return AppendSign(builder, number > 0, options).Append(buffer.Slice(0, length));
        }

        /// <summary>
        /// The same value as string.GetPlatformSafeHashCode for the builder's text.
        /// </summary>
        public static int GetPlatformSafeHashCode(this StringBuilder builder)
        {
            int hash = 0;
            foreach (ReadOnlyMemory<char> chunk in builder.GetChunks())
            {
                ReadOnlySpan<char> span = chunk.Span;
                for (int index = 0; index < span.Length; index++)
                {
                    hash = (hash & unchecked((int)0xFC000000)) ^ (hash << 6) ^ span[index];
                }
            }
            return hash;
        }

        /// <summary>
        /// The same value as string.GetID for the builder's text.
        /// </summary>
        public static int GetID(this StringBuilder builder)
        {
            int hash = 0;
            foreach (ReadOnlyMemory<char> chunk in builder.GetChunks())
            {
                ReadOnlySpan<char> span = chunk.Span;
                for (int index = 0; index < span.Length; index++)
                {
                    hash = (StringExtensions.HASH_MULTIPLIER * hash) + span[index];
                }
            }
            return hash;
        }

        private static ReadOnlySpan<char> GetIntegerFormat(AppendNumberOptions options)
        {
            return (options & AppendNumberOptions.NumberGroup) != 0 ? "N0" : default(ReadOnlySpan<char>);
        }

        private static StringBuilder AppendSign(StringBuilder builder, bool isPositive, AppendNumberOptions options)
        {
            if (isPositive && (options & AppendNumberOptions.PositiveSign) != 0)
            {
                builder.Append('+');
            }
            return builder;
        }
    }
}
