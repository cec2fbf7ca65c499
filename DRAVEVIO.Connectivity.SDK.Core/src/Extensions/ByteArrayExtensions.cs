/*
 * Turns bytes into a Guid by parsing their hex digits, in order, as the 32-digit "N" form. Null
 * input, or a length other than 16, yields Guid.Empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAVEVIO.Connectivity.SDK.Core.Extensions
{
    static class ByteArrayExtensions
    {
        public static Guid ToGuid(this IEnumerable<byte> byteArray)
        {
            Guid guid = Guid.Empty;
            if (byteArray is object)
                Guid.TryParseExact(BitConverter.ToString(byteArray.ToArray()).Replace("-", ""), "N", out guid);

            return guid;
        }
    }
}
