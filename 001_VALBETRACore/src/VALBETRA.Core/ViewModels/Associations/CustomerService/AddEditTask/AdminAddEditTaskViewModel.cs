/*
 * Admin screen for creating or editing a customer service task, built on a shared add/edit base
 * class, adding a category type, a building or apartment as the task's place, and a responsible
 * user. On load, InitTask copies the existing task into the selection properties, then
 * SetCategoryInfo limits the category types to those the selected category allows and sets which
 * place pickers are enabled. Picks come back from the autocomplete screen through
 * TryNavigateToAutocomplete. On save, SavePreCheck checks that the place the category type needs
 * is set, then Save sends one payload to the add or edit call and closes the screen only on
 * success.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Common.Autocomplete.Models;
using VALBETRA.Core.Common.Autocomplete.Models.Parameters;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Units.Associations.DTO.CustomerService;
using VALBETRA.Core.Units.Associations.Enums.CustomerService;
using VALBETRA.Core.Units.Associations.Interfaces;
using VALBETRA.Core.Units.Associations.Interfaces.CustomerService;
using VALBETRA.Core.Units.Associations.Models.CustomerService;
using VALBETRA.Core.Units.Files.Interfaces;
using VALBETRA.Core.Units.Publications.Models;
using VALBETRA.Core.Units.Publications.Models.POCO;
using VALBETRA.Core.ViewModels.Abstract;
using MvvmCross.ViewModels;

namespace VALBETRA.Core.ViewModels.Associations.CustomerService.AddEditTask {
    public class AdminAddEditTaskViewModel : BaseAddEditTaskViewModel {
        private readonly ITaskOperationAdminService _taskOperationAdminService;
        private bool _canSelectCategoryType;
        private bool _canSelectCommonCategoryType;
        private bool _canSelectCommonBuildingCategoryType;
        private bool _canSelectIndividualCategoryType;
        private bool _canSelectInternalCategoryType;
        private bool _canSelectBuilding;
        private bool _canSelectApartment;
        private AutocompletePOCO _selectedApartment;
        private AutocompletePOCO _selectedBuilding;
        private AutocompletePOCO _selectedResponsible;
        /// <summary>
        /// A new task starts as COMMON; SetCategoryInfo may replace this if the selected category
        /// does not allow it.
        /// </summary>
        private CustomerTaskCategoryType _selectedCategoryType = CustomerTaskCategoryType.COMMON;

        /// <summary>
        /// Each command is built through the wrapper service, which takes either a parameter-typed
        /// handler or a parameterless one.
        /// </summary>
        public AdminAddEditTaskViewModel(IFilesSendService filesSendService, IFileStoreService fileStoreService, IImageSizeService imageSizeService, IUserAddressService userAddressService, ITaskOperationAdminService taskOperationAdminService) : base(filesSendService, fileStoreService, imageSizeService, userAddressService) {
            _taskOperationAdminService = taskOperationAdminService;

            // The view passes the chosen category type, and SelectCategoryType updates both the
            // selection and the place picker flags.
            SelectCategoryTypeCommand = ServerCommandWrapperService.GetParallelCommand<CustomerTaskCategoryType>(SelectCategoryType);
            // The command parameter names the list to open, and the returned item fills the
            // matching selection property.
            OpenAutocompleteCommand = ServerCommandWrapperService.GetParallelCommand<AutocompleteType>(TryNavigateToAutocomplete);
            ClearResponsibleUserCommand = ServerCommandWrapperService.GetParallelCommand(ClearResponsibleUser);
            ClearSelectedBuildingCommand = ServerCommandWrapperService.GetParallelCommand(ClearSelectedBuilding);
        }

        public bool CanSelectCategoryType {
            get => _canSelectCategoryType;
            set => SetProperty(ref _canSelectCategoryType, value);
        }

        public bool CanSelectCommonCategoryType {
            get => _canSelectCommonCategoryType;
            set => SetProperty(ref _canSelectCommonCategoryType, value);
        }

        public bool CanSelectCommonBuildingCategoryType {
            get => _canSelectCommonBuildingCategoryType;
            set => SetProperty(ref _canSelectCommonBuildingCategoryType, value);
        }

        public bool CanSelectIndividualCategoryType {
            get => _canSelectIndividualCategoryType;
            set => SetProperty(ref _canSelectIndividualCategoryType, value);
        }

        public bool CanSelectInternalCategoryType {
            get => _canSelectInternalCategoryType;
            set => SetProperty(ref _canSelectInternalCategoryType, value);
        }

        public CustomerTaskCategoryType SelectedCategoryType {
            get => _selectedCategoryType;
            set => SetProperty(ref _selectedCategoryType, value);
        }

        public bool CanSelectBuilding {
            get => _canSelectBuilding;
            set => SetProperty(ref _canSelectBuilding, value);
        }

        public bool CanSelectApartment {
            get => _canSelectApartment;
            set => SetProperty(ref _canSelectApartment, value);
        }

        public AutocompletePOCO SelectedApartment {
            get => _selectedApartment;
            set => SetProperty(ref _selectedApartment, value);
        }

        public AutocompletePOCO SelectedBuilding {
            get => _selectedBuilding;
            set => SetProperty(ref _selectedBuilding, value);
        }

        public AutocompletePOCO SelectedResponsible {
            get => _selectedResponsible;
            set => SetProperty(ref _selectedResponsible, value);
        }

        public ICommand SelectCategoryTypeCommand { get; }
        public ICommand OpenAutocompleteCommand { get; }
        public ICommand ClearResponsibleUserCommand { get; }
        public ICommand ClearSelectedBuildingCommand { get; }

        /// <summary>
        /// The base step runs first, so Task and SelectedCategory are ready before the admin-only
        /// fields are filled from them.
        /// </summary>
        protected override void InitTask() {
            base.InitTask();

            // No task to copy from, so the defaults stay, including the COMMON category type.
            if (Task == null) {
                return;
            }

            if (Task.Apartment != null) {
                SelectedApartment = new AutocompletePOCO {
                    Id = Task.Apartment.Id,
                    Title = Task.Apartment.Name
                };
            }

            if (Task.Building != null) {
                SelectedBuilding = new AutocompletePOCO {
                    Id = Task.Building.Id,
                    Title = Task.Building.Name
                };
            }

            // The user id becomes the autocomplete Id, so Save sends it back unchanged as the
            // responsible user's id.
            if (Task.ResponsibleUser != null) {
                SelectedResponsible = new AutocompletePOCO {
                    Id = Task.ResponsibleUser.UserId,
                    Title = Task.ResponsibleUser.UserName.FullName,
                    LogoUrl = Task.ResponsibleUser.AvatarLink
                };
            }

            // The stored type is restored before SetCategoryInfo runs, so it is kept when the
            // category allows it and replaced only when it does not.
            SelectedCategoryType = Task.CategoryType;
            SetCategoryInfo();
        }

        /// <summary>
        /// The type buttons are shown only when the category allows more than one type; each
        /// button's flag is updated only in that case.
        /// </summary>
        protected override void SetCategoryInfo() {
            // With no accessibility list the type selector is locked and the current type is kept
            // as it is.
            if (SelectedCategory.Accessibility == null) {
                CanSelectCategoryType = false;
            }
            else if (SelectedCategory.Accessibility.Count == 1) {
                CanSelectCategoryType = false;

                if (!SelectedCategory.Accessibility.Contains(SelectedCategoryType)) {
                    SelectedCategoryType = SelectedCategory.Accessibility.FirstOrDefault();
                }
            }
            else {
                CanSelectCategoryType = true;
                CanSelectCommonCategoryType = SelectedCategory.Accessibility.Contains(CustomerTaskCategoryType.COMMON);
                CanSelectCommonBuildingCategoryType =
                    SelectedCategory.Accessibility.Contains(CustomerTaskCategoryType.COMMON_BUILDING);
                CanSelectIndividualCategoryType = SelectedCategory.Accessibility.Contains(CustomerTaskCategoryType.APARTMENT);
                CanSelectInternalCategoryType = SelectedCategory.Accessibility.Contains(CustomerTaskCategoryType.INTERNAL);

                if (!SelectedCategory.Accessibility.Contains(SelectedCategoryType)) {
                    SelectedCategoryType = SelectedCategory.Accessibility.FirstOrDefault();
                }
            }

            // Runs on every path so the building and apartment flags always match the type chosen
            // above.
            SelectCategoryType(SelectedCategoryType);
        }

        protected override async Task Save() {
            var attachments = new List<PublicationFile>();

            // Photos that failed are left out, so only files that loaded without error are sent as
            // attachments.
            if (PhotosItemsSource != null) {
                attachments.AddRange(PhotosItemsSource.Where(x => !x.IsError).Select(x => x.ToPublicationFile()));
            }

            // A responsible object is always sent; when no user is picked, its UserId is null.
            var taskData = new TaskCreateEditAdminData {
                CategoryId = SelectedCategory.Id,
                Content = Content.Trim(),
                Priority = IsHighPriority ? CustomerTaskPriority.HIGH : CustomerTaskPriority.NORMAL,
                Attachments = attachments,
                AssociationId = Association?.Id,
                Responsible = new TaskResponsibleUser {
                    UserId = SelectedResponsible?.Id
                }
            };

            // Only the place matching the current type goes into the payload, so a building picked
            // before switching to APARTMENT is not sent. COMMON sends neither id.
            switch (SelectedCategoryType) {
                case CustomerTaskCategoryType.COMMON_BUILDING:
                    taskData.BuildingId = SelectedBuilding?.Id;
                    break;
                case CustomerTaskCategoryType.APARTMENT:
                    taskData.ApartmentId = SelectedApartment?.Id;
                    break;
                case CustomerTaskCategoryType.INTERNAL:
                    taskData.Internal = true;
                    break;
            }

            // Create calls AddTask; any other operation type edits the loaded task by its id.
            if (OperationType == OperationType.Create) {
                var addTransaction = 
                    await _taskOperationAdminService.AddTask(taskData);

                if (!addTransaction.OperationSucceeded) {
                    // On failure the result is shown as an alert resource key and the screen stays
                    // open with the user's input.
                    await AsyncAlertFromResources(addTransaction.Result, "");
                    return;
                }
            }
            else {
                var editTransaction = 
                    await _taskOperationAdminService.EditTask(Task.Id, taskData);

                if (!editTransaction.OperationSucceeded) {
                    await AsyncAlertFromResources(editTransaction.Result, "");
                    return;
                }
            }

            // The screen is closed only after the add or edit has succeeded.
            await NavigationService.Close(this);
        }

        /// <summary>
        /// The base checks run first; the checks here only add the rule that the chosen type's
        /// place must be set.
        /// </summary>
        protected override async Task<bool> SavePreCheck() {
            if (!await base.SavePreCheck()) {
                return false;
            }

            // An apartment task needs an apartment and a building task needs a building; both
            // cases show the same message.
            if (SelectedCategoryType == CustomerTaskCategoryType.APARTMENT && SelectedApartment == null) {
                await AsyncAlertFromResources("CustomerService.Create.EmptyPlaceError", "");
                return false;
            }

            if (SelectedCategoryType == CustomerTaskCategoryType.COMMON_BUILDING && SelectedBuilding == null) {
                await AsyncAlertFromResources("CustomerService.Create.EmptyPlaceError", "");
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Called by the command and by SetCategoryInfo; only APARTMENT enables the apartment
        /// picker and only COMMON_BUILDING enables the building picker.
        /// </summary>
        private void SelectCategoryType(CustomerTaskCategoryType categoryType) {
            SelectedCategoryType = categoryType;

            // A type not listed here leaves both picker flags as they were.
            switch (categoryType) {
                case CustomerTaskCategoryType.APARTMENT:
                    // Switching type does not clear an earlier building or apartment pick, but
                    // Save sends only the one that matches the type.
                    CanSelectBuilding = false;
                    CanSelectApartment = true;
                    break;
                case CustomerTaskCategoryType.COMMON:
                    CanSelectBuilding = false;
                    CanSelectApartment = false;
                    break;
                case CustomerTaskCategoryType.INTERNAL:
                    CanSelectBuilding = false;
                    CanSelectApartment = false;
                    break;
                case CustomerTaskCategoryType.COMMON_BUILDING:
                    CanSelectBuilding = true;
                    CanSelectApartment = false;
                    break;
            }
        }

        private async Task TryNavigateToAutocomplete(AutocompleteType autocompleteType) {
            // The lookup is scoped to the current association's id and the requested list type.
            var parameter = new TaskAutocompleteParameter(Association.Id, autocompleteType);

            // The autocomplete screen returns a result that is read as an AutocompletePOCO; null
            // means no item came back.
            var resultAutocomplete = (await NavigationService.Navigate<AutocompleteViewModel,
                ViewModelParameter, ViewModelResult>(
                    new AutocompleteViewModelParameter {
                        Parameter = parameter
                    }))
                ?.Deserialize<AutocompletePOCO>();

            // Nothing came back, so the existing selections are left unchanged.
            if (resultAutocomplete == null) {
                return;
            }

            // The request's type decides which property gets the item; any other type drops the
            // result.
            switch (autocompleteType) {
                case AutocompleteType.TaskApartment:
                    SelectedApartment = resultAutocomplete;
                    break;
                case AutocompleteType.TaskBuilding:
                    SelectedBuilding = resultAutocomplete;
                    break;
                case AutocompleteType.TaskResponsibleUser:
                    SelectedResponsible = resultAutocomplete;
                    break;
            }
        }

        /// <summary>
        /// Clearing sends a responsible object with a null user id on the next save.
        /// </summary>
        private void ClearResponsibleUser() {
            SelectedResponsible = null;
        }

        /// <summary>
        /// Clearing the building makes SavePreCheck reject a COMMON_BUILDING task until a building
        /// is picked again.
        /// </summary>
        private void ClearSelectedBuilding() {
            SelectedBuilding = null;
        }
    }
}
