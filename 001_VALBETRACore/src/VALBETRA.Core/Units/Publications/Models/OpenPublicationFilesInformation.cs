/*
 * Splits a publication's attachments into documents and photos for display. Each non-image
 * attachment becomes a PublicationFilePOCO in Documents. Image attachments become
 * PublicationPhotoPOCO entries in Photos, with main images first, and PublicationPhotosHelper then
 * sets their cell sizes.
 */
using System.Collections.Generic;
using System.Linq;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Publications.Helpers;
using VALBETRA.Core.Units.Publications.Models.POCO;
using MvvmCross.ViewModels;

namespace VALBETRA.Core.Units.Publications.Models
{
    public class OpenPublicationFilesInformation : MvxNotifyPropertyChanged
    {
        public OpenPublicationFilesInformation(List<PublicationFile> publicationFiles)
        {
            // On null or empty input both lists stay null rather than empty, so readers of
            // Documents and Photos must check for null.
            if (publicationFiles is null || publicationFiles.Count == 0)
                return;

            IEnumerable<PublicationFile> documents =
                publicationFiles.Where(x => x.DocumentType is not DocumentType.IMG);

            if (documents.Any())
                Documents = documents.Select(x => new PublicationFilePOCO(x))
                                     .ToList();

            IEnumerable<PublicationFile> photos = publicationFiles.Where(x => x.DocumentType is DocumentType.IMG);

            if (!photos.Any())
                return;

            // OrderBy is stable, so main photos (key 0) come before the others (key 1) and each
            // group keeps its input order; e.g. [a, b(main), c] becomes [b, a, c].
            IOrderedEnumerable<PublicationFile> sortedPhotos = photos.OrderBy(e => e.Main ? 0 : 1);

            Photos = sortedPhotos.Select(x => new PublicationPhotoPOCO(x))
                                 .ToList();

            PublicationPhotosHelper.CalculateOpenPublicationCellSize(Photos);
        }

        public List<PublicationFilePOCO> Documents { get; set; }

        public List<PublicationPhotoPOCO> Photos { get; set; }
    }
}
