namespace VALBETRA.Core.Units.Authorization.ViewModelParameters
{
    /// <summary>
    /// A confirmed phone number on its way to the registration screen
    /// </summary>
    public class RegistrationViewModelParameter
    {
        public string Phone { get; set; }

        /// <summary>
        /// The confirmation code, or "IVR" after a confirming call
        /// </summary>
        public string Code { get; set; }

        public bool SearchAssociationRequired { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }
    }
}
