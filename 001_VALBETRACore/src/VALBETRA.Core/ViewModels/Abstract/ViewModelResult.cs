namespace VALBETRA.Core.ViewModels.Abstract
{
    /// <summary>
    /// The result a view model hands back to the one that navigated to it.
    /// </summary>
    public class ViewModelResult : ViewModelParameter
    {
        public ViewModelResult(object value) : base(value)
        {
        }
    }
}
