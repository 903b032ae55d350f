namespace VALBETRA.Core.PlatformAbstractions
{
    public interface IBaseEncodingService
    {
        /// <summary>
        /// The bytes that the hexadecimal string <paramref name="hex"/> writes.
        /// </summary>
        byte[] EncodeHexToBase16(string hex);
    }
}
