/*
 * Media-choosing options, where multiple selection and file picking are off and description is on
 * by default.
 */
namespace VALBETRA.Core.Common.Models.ViewModelParameters
{
    public class ChooseMediaViewModelParameter
    {
        public bool AllowMultipleSelection { get; set; }
        public bool AllowFilePicking { get; set; }
        public bool AllowDescription { get; set; } = true;
    }
}
