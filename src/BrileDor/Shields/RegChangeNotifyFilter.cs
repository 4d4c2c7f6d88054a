/*
 * Bit flags that combine: Key | Value gives 5.
 */
using System;

namespace BrileDor.Shields
{
    [Flags]
    public enum RegChangeNotifyFilter
    {
        Key = 1,
        Attribute = 2,
        Value = 4,
        Security = 8
    }
}
