// Stand-in for the Plugin.StoreReview package, written for this project: the review contract.
using System.Threading.Tasks;

namespace Plugin.StoreReview.Abstractions
{
    public interface IStoreReview
    {
        Task RequestReview(bool testMode);
    }
}
