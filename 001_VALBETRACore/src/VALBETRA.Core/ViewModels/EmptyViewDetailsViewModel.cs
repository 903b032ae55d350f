/*
 * Holds what a details screen shows for an empty section. Prepare reads a serialized
 * EmptyViewDetailsViewModelParameter and copies its view type and HTML text into the two bound
 * properties.
 */
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Models.ViewModelParameters;
using VALBETRA.Core.ViewModels.Abstract;

namespace VALBETRA.Core.ViewModels
{
    /// <summary>
    /// The details of an empty section: its picture by type and the association's text about it.
    /// </summary>
    public class EmptyViewDetailsViewModel : BaseViewModel
    {
        private InternetEmptyViewType _viewType;
        private string _htmlText;

        public InternetEmptyViewType ViewType
        {
            get => _viewType;
            set => SetProperty(ref _viewType, value);
        }

        public string HtmlText
        {
            get => _htmlText;
            set => SetProperty(ref _htmlText, value);
        }

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);

            var details = parameter?.Deserialize<EmptyViewDetailsViewModelParameter>();
            // A null parameter, or one that yields no details, returns early and leaves ViewType
            // at its default and HtmlText null.
            if (details is null)
            {
                return;
            }

            ViewType = details.ViewType;
            HtmlText = details.HtmlText;
        }
    }
}
