/*
 * Names the dictionary type that maps scope keys to shared connection entries.
 */
using System.Collections.Generic;

namespace RalleTro.WELTERIX.Common.DALC
{
    internal class SharableConnectionPool : Dictionary<SharableConnectionScopeKey, SharableConnectionInfo>
    {
    }
}
