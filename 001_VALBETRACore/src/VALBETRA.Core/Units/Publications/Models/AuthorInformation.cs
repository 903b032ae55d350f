/*
 * Copies a publication's author fields into a bindable object. The name, second line and photo URL
 * setters raise change notifications through SetProperty, while AuthorId is a plain auto-property
 * that raises none.
 */
using MvvmCross.ViewModels;

namespace VALBETRA.Core.Units.Publications.Models
{
    public class AuthorInformation : MvxNotifyPropertyChanged
    {
        private string _authorFullName;
        private string _authorLine2;
        private string _authorFullPhotoUrl;

        /// <summary>
        /// Expects a non-null publication, because every field is read from it without a check.
        /// </summary>
        public AuthorInformation(Publication publication)
        {
            AuthorId = publication.AuthorId;
            AuthorFullName = publication.AuthorName;
            AuthorLine2 = publication.AuthorLine2;
            AuthorFullPhotoUrl = publication.AuthorAvatarLink;
        }

        public string AuthorId { get; set; }
        public string AuthorFullName { get => _authorFullName; set => SetProperty(ref _authorFullName, value); }
        public string AuthorLine2 { get => _authorLine2; set => SetProperty(ref _authorLine2, value); }
        public string AuthorFullPhotoUrl { get => _authorFullPhotoUrl; set => SetProperty(ref _authorFullPhotoUrl, value); }
    }
}
