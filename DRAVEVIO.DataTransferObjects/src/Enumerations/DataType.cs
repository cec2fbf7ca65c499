/*
 * Value data types, explicitly numbered 0 to 4, so Decimal is the default value.
 */
using System;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    public enum DataType
    {
        Decimal = 0,
        EpochTime = 1,
        Boolean = 2,
        String = 3,
        DateTime = 4,
    }
}
