using System.Collections.Generic;

namespace VALBETRA.Core.Common.Models
{
    /// <summary>
    /// One page of a server list.
    /// </summary>
    public class PageableResponse<T>
    {
        public List<T> Content { get; set; }

        public long TotalElements { get; set; }

        public int TotalPages { get; set; }

        public bool Last { get; set; }
    }
}
