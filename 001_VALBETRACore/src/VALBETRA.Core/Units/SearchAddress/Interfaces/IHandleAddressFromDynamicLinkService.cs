namespace VALBETRA.Core.Units.SearchAddress.Interfaces
{
    /// <summary>
    /// Callers can set TempSavedAssociationId only through HandleAddressDynamicLink.
    /// </summary>
    public interface IHandleAddressFromDynamicLinkService
    {
        /// <summary>
        ///     Sets the association id saved from a link, then redirects to the address selector
        /// </summary>
        /// <param name="associationId">Company Id</param>
        public void HandleAddressDynamicLink(string associationId);

        /// <summary>
        ///     Temporary record of the id of the association from the link
        /// </summary>
        public string TempSavedAssociationId { get; }
    }
}
