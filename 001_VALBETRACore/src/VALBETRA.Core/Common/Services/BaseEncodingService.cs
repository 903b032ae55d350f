using System;
using VALBETRA.Core.PlatformAbstractions;

namespace VALBETRA.Core.Common.Services
{
    /// <summary>
    /// Reads the hexadecimal strings the server packs bit sets in (the user's permissions).
    /// </summary>
    public class BaseEncodingService : IBaseEncodingService
    {
        public byte[] EncodeHexToBase16(string hex)
        {
            if (string.IsNullOrEmpty(hex))
            {
                return Array.Empty<byte>();
            }

            return Convert.FromHexString(hex.Length % 2 == 0 ? hex : "0" + hex);
        }
    }
}
