namespace VALBETRA.Core.Units.Associations.Enums.Meeting
{
    /// <summary>
    /// Действия над совещанием
    /// </summary>
    public enum AdministrateMeetingActionType
    {
        /// <summary>
        /// Начать online голосование
        /// </summary>
        StartOnlineVoting,

        /// <summary>
        /// Продолжить голосование
        /// </summary>
        ContinueVoting,

        /// <summary>
        /// Окончательно завершить совещание
        /// </summary>
        FinishMeeting,

        /// <summary>
        /// Открытие страницы информации о совещании (index)
        /// </summary>
        Activity,

        /// <summary>
        /// Открытие страницы результатов голосования
        /// </summary>
        Results,
    }
}
