/*
 * Shows the associations handed over by the previous screen and moves on to apartment selection
 * for the one the user picks. Prepare takes both the list and the add-property navigation type
 * from the parameter. SelectionChanged passes the picked association and that type to
 * SelectApartmentViewModel. NotFoundAddress passes the whole incoming parameter to
 * AddRequestWithAddressViewModel.
 */
using MvvmCross.Commands;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.SearchAddress.Models;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.Units.SearchAddress.ViewModelParameters;
using VALBETRA.Core.Units.Associations.Enums;

namespace VALBETRA.Core.ViewModels.SearchAddress
{
	public class SelectAssociationViewModel : BaseListViewModel
	{
		private SelectAssociationViewModelParameter _parameter;
		public AddPropertyNavigationType AddPropertyNavigationType { get; set; }

		public SelectAssociationViewModel()
		{
			NotFoundAddressCommand = ServerCommandWrapperService.GetParallelCommand(NotFoundAddress);
		}

		public ICommand NotFoundAddressCommand { get; }

		public override void Prepare(ViewModelParameter parameter)
		{
			base.Prepare(parameter);
			_parameter = parameter.Deserialize<SelectAssociationViewModelParameter>();
			AddPropertyNavigationType = _parameter.AddPropertyNavigationType;
			// The list comes from the parameter's Associations, not from a request made here.
			ItemsSource = _parameter?.Associations;
		}

		protected override async Task SelectionChanged(object item)
		{
			// Items that are not a SearchedAssociation are ignored.
			if (!(item is SearchedAssociation association))
				return;

			await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
			{
				var selectApartmentViewModelParameter = new SelectApartmentViewModelParameter()
				{
					AddPropertyNavigationType = AddPropertyNavigationType,
					Association = association
				};
				await NavigationService.Navigate<SelectApartmentViewModel, ViewModelParameter>(new ViewModelParameter(selectApartmentViewModelParameter));
			});
		}

		private async Task NotFoundAddress()
		{
			// Passes the received parameter on unchanged, so the manual request screen gets the
			// same associations and navigation type.
			await NavigationService.Navigate<AddRequestWithAddressViewModel, ViewModelParameter>(new ViewModelParameter(_parameter));
		}
	}
}
