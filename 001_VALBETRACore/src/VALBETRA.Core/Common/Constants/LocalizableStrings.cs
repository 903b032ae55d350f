/*
 * Each constant's value is exactly the resource key it stands for, and the constants are kept in
 * ordinal order of their names, which new keys can follow. A value changed here must still match a
 * resource key exactly, including case and dots.
 */
namespace VALBETRA.Core.Common.Constants
{
    /// <summary>
    /// Keys of the texts in Res.resx that the converters and view models name.
    /// </summary>
    public static class LocalizableStrings
    {
        /// <summary>
        /// Most names equal their key word for word; only keys with dots are spelled differently in
        /// the name.
        /// </summary>
        public const string ApartmentShortTitle = "ApartmentShortTitle";

        public const string ApartmentString = "ApartmentString";

        public const string CommercialString = "CommercialString";

        public const string Copy = "Copy";

        public const string CouldnotGetNotificationSettingsString = "CouldnotGetNotificationSettingsString";

        public const string CouldntGetPrivacySettings = "CouldntGetPrivacySettings";

        /// <summary>
        /// A dot in a key becomes an underscore in the name: Counters_ListTitle holds
        /// "Counters.ListTitle".
        /// </summary>
        public const string Counters_ListTitle = "Counters.ListTitle";

        public const string CustomerService_ListTitle = "CustomerService.ListTitle";

        public const string DeleteString = "DeleteString";

        public const string DocumentsString = "DocumentsString";

        public const string EmailString = "EmailString";

        public const string FinancesString = "FinancesString";

        /// <summary>
        /// Five account type keys share the Finances.AccountType prefix, while Finances.Debt and
        /// Finances.OverBilling sit one level higher.
        /// </summary>
        public const string Finances_AccountType_Budget = "Finances.AccountType.Budget";

        public const string Finances_AccountType_Cashbox = "Finances.AccountType.Cashbox";

        public const string Finances_AccountType_Credit = "Finances.AccountType.Credit";

        public const string Finances_AccountType_Current = "Finances.AccountType.Current";

        public const string Finances_AccountType_Deposit = "Finances.AccountType.Deposit";

        public const string Finances_Debt = "Finances.Debt";

        public const string Finances_OverBilling = "Finances.OverBilling";

        public const string GarageString = "GarageString";

        public const string GoverningBodyString = "GoverningBodyString";

        public const string InfoDeskString = "InfoDeskString";

        /// <summary>
        /// Six meeting status keys sit under the singular Meeting.Status, while the title key below
        /// uses the plural Meetings.
        /// </summary>
        public const string Meeting_Status_Finished = "Meeting.Status.Finished";

        public const string Meeting_Status_FinishedNoVoting = "Meeting.Status.FinishedNoVoting";

        public const string Meeting_Status_InProgress = "Meeting.Status.InProgress";

        public const string Meeting_Status_InvitationSigning = "Meeting.Status.InvitationSigning";

        public const string Meeting_Status_VotingListSigning = "Meeting.Status.VotingListSigning";

        public const string Meeting_Status_VotingListSigningFinished = "Meeting.Status.VotingListSigningFinished";

        public const string Meetings_Title = "Meetings.Title";

        /// <summary>
        /// Three keys sit under the Messenger prefix, each one level deep.
        /// </summary>
        public const string Messenger_Details = "Messenger.Details";

        public const string Messenger_Edit = "Messenger.Edit";

        public const string Messenger_Reply = "Messenger.Reply";

        public const string MoneyPerSquareString = "MoneyPerSquareString";

        public const string NeighborhoodString = "NeighborhoodString";

        public const string OtherApartmentString = "OtherApartmentString";

        public const string ParkingString = "ParkingString";

        public const string PrivateBuildingString = "PrivateBuildingString";

        /// <summary>
        /// Three phone keys sit under Profile.Contacts, one each for the login, main and work
        /// phone.
        /// </summary>
        public const string Profile_Contacts_LoginPhone = "Profile.Contacts.LoginPhone";

        public const string Profile_Contacts_MainPhone = "Profile.Contacts.MainPhone";

        public const string Profile_Contacts_WorkPhone = "Profile.Contacts.WorkPhone";

        /// <summary>
        /// This key nests one level deeper than its neighbour Publications.Create.SelectGroup,
        /// under GroupSelected.
        /// </summary>
        public const string Publications_Create_GroupSelected_Title = "Publications.Create.GroupSelected.Title";

        public const string Publications_Create_SelectGroup = "Publications.Create.SelectGroup";

        public const string SelectGroupViewString = "SelectGroupViewString";

        public const string ShortUahString = "ShortUahString";

        public const string StorageString = "StorageString";

        public const string TariffShortString = "TariffShortString";

        public const string UtilitiesOnlineString = "UtilitiesOnlineString";
    }
}
