using System.Threading.Tasks;
using Android.Content;
using VALBETRA.Droid.Helpers;

namespace VALBETRA.Droid.Interfaces
{
    /// <summary>
    /// An activity that starts another one and awaits its result.
    /// </summary>
    public interface IStartActivityForResult
    {
        Task<ActivityResult> StartActivityForResultAsync(Intent intent);
    }
}
