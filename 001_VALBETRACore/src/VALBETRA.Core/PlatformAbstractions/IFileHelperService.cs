using System.Collections.Generic;

namespace VALBETRA.Core.PlatformAbstractions
{
    public interface IFileHelperService
    {
        /// <summary>
        /// The file types the file picker offers.
        /// </summary>
        List<string> SupportedFileTypes { get; }
    }
}
