using VALBETRA.Core.Units.SearchAddress.DTO;

namespace VALBETRA.Core.Units.SearchAddress.Models.POCO
{
    /// <summary>
    /// One line of the address search: an association of the app or an address offered by the place search.
    /// </summary>
    public class SelectAddressPOCO
    {
        public SelectAddressPOCO(GooglePrediction prediction)
        {
            Prediction = prediction;
        }

        public SelectAddressPOCO(SearchedAssociation association)
        {
            Association = association;
        }

        public GooglePrediction Prediction { get; }

        public SearchedAssociation Association { get; }

        public string Title => Association?.AssociationName ?? Prediction?.Description;

        public string Subtitle => Association?.Address;
    }
}
