namespace VALBETRA.Core.Units.Associations.Enums.Meeting
{
    /// <summary>
    /// BY_COUNT is 0 and is the default calculation.
    /// </summary>
    public enum MeetingVotesCalculation
    {
        BY_COUNT, //Равное кол-во голосов у каждого участника
        BY_SIZE //Для расчета голосов используеться, в большиство случаев, общая площадь квартиры участника (поле в биллинге - "бали")
    }
}
