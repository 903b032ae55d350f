using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.ViewModels.Abstract;

namespace VALBETRA.Core.ViewModels.Associations.Utilities
{
    /// <summary>
    /// Прикладна модель для відображення форми LiqPay для оплати ЖКП
    /// </summary>
    public class LiqPayWebViewModel : BaseViewModel
    {
        #region Service
        
        public override string Title => GetText("Association.Utilities.Pay.LiqPay.Title");

        #endregion
        
        #region Property

        /// <summary>
        /// Команда для обробки закриття форми після оплати
        /// </summary>
        public ICommand CloseAfterPaymentCommand { get; }

        /// <summary>
        /// Чи була форма закрита після оплати
        /// </summary>
        public bool ClosedAfterPayment { get; set; }

        /// <summary>
        /// Посилання сторінки LiqPay
        /// </summary>
        public string LiqPayUrl { get; set; }

        #endregion
        
        #region Constructor
        
        public LiqPayWebViewModel()
        {
            // Created once per instance and wrapped as a parallel command.
            CloseAfterPaymentCommand = ServerCommandWrapperService.GetParallelCommand(CloseAfterPayment);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Передати параметри для перезапису стану прикладної моделі
        /// </summary>
        /// <param name="parameter">Параметри прикладної моделі для копіювання</param>
        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);
            // The payload is read as a plain string holding the LiqPay page address. It overwrites
            // any earlier URL on each Prepare call.
            LiqPayUrl = parameter.Deserialize<string>();
        }

        #endregion
        
        #region Private methods

        private async Task CloseAfterPayment()
        {
            // Set before Close is awaited, so anything reading the flag during or after closing
            // sees that the form ended through payment.
            ClosedAfterPayment = true;
            await Close();
        }

        #endregion
    }
}
