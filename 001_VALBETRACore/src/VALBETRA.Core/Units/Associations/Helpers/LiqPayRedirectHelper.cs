namespace VALBETRA.Core.Units.Associations.Helpers
{
    /// <summary>
    /// The flag is static, so every caller in the process reads and writes the same value.
    /// </summary>
    public class LiqPayRedirectHelper
    {
        /// <summary>
        /// Маркер: был ли осуществлен редирект со страницы оплаты счета сразу нескольких квартир
        /// </summary>
        public static bool PayFromMultipleApartments { get; set; }
    }
}
