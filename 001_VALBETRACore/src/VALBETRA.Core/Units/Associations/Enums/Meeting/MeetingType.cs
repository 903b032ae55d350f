namespace VALBETRA.Core.Units.Associations.Enums.Meeting
{
    /// <summary>
    /// MEETING_LAW_2866_III is 0 and is the type of an unset value.
    /// </summary>
    public enum MeetingType
    {
        MEETING_LAW_2866_III, //Совещание по закону 2866-III (общие собрания в домах)
        INITIALS_LAW_3270, //Инициал собрание по закону 3270
        MEETING_LAW_3270, //Совещание по закону 3270 ("ОСМД")
    }
}
