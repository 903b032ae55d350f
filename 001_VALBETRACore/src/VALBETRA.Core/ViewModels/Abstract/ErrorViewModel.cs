namespace VALBETRA.Core.ViewModels.Abstract
{
    /// <summary>
    /// A view model with an input error shown under its form.
    /// </summary>
    public abstract class ErrorViewModel : BaseViewModel
    {
        private string _errorText;
        private bool _hasError;

        public string ErrorText
        {
            get => _errorText;
            set => SetProperty(ref _errorText, value);
        }

        public bool HasError
        {
            get => _hasError;
            set => SetProperty(ref _hasError, value);
        }

        /// <summary>
        /// Shows <paramref name="error"/>: a text key is translated, a text stays as it is.
        /// </summary>
        protected void SetError(string error)
        {
            ErrorText = GetText(error);
            HasError = true;
        }

        protected void ResetError()
        {
            ErrorText = string.Empty;
            HasError = false;
        }
    }
}
