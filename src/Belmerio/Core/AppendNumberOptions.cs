/*
 * Bit flags for appending numbers: None is 0, and PositiveSign | NumberGroup combine to 3.
 */
namespace Belmerio.Core
{
    using System;

    // 3
    [Flags]
    public enum AppendNumberOptions
    {
        None = 0,
        PositiveSign = 1,
        NumberGroup = 2,
    }
}
