namespace VALBETRA.Core.Handlers.Associations
{
    /// <summary>
    ///     The socket notification types of the associations, by the name the server sends
    /// </summary>
    public sealed class AssociationsNotificationTypes
    {
        public static readonly AssociationsNotificationTypes RentOperationAdded = new(nameof(RentOperationAdded));

        private AssociationsNotificationTypes(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
