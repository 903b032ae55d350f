namespace VALBETRA.Core.Handlers.Authorization
{
    /// <summary>
    ///     The socket notification types of the sign-in, by the name the server sends
    /// </summary>
    public sealed class AuthorizationNotificationTypes
    {
        public static readonly AuthorizationNotificationTypes CallStatusChanged = new(nameof(CallStatusChanged));
        public static readonly AuthorizationNotificationTypes SendSmsFailed = new(nameof(SendSmsFailed));

        private AuthorizationNotificationTypes(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
