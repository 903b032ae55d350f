// Stand-in for the Plugin.StoreReview package, written for this project. There is no app store on a
// desktop: review is not supported, and a request for one fails.
using System;
using System.Threading.Tasks;
using Plugin.StoreReview.Abstractions;

namespace Plugin.StoreReview
{
    public static class CrossStoreReview
    {
        public static bool IsSupported => false;

        public static IStoreReview Current { get; } = new NoStoreReview();

        private sealed class NoStoreReview : IStoreReview
        {
            public Task RequestReview(bool testMode) => throw new NotSupportedException("No app store to review in");
        }
    }
}
