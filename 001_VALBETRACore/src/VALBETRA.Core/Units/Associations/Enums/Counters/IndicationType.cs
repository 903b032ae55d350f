namespace VALBETRA.Core.Units.Associations.Enums.Counters
{
    /// <summary>
    /// List is 0, so an unset value points at the counter list.
    /// </summary>
    public enum IndicationType
    {
        List, // список при выборе счетчика
        Consumption, //  вкладка потребления счетчика
        AddIndication //  блок добавления показаний
    }
}
