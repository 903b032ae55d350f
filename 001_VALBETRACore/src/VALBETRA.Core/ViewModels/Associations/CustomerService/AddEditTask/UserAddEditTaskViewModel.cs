/*
 * Lets a user create or edit a customer-service task and choose the place it concerns, on top of
 * the base add/edit task flow. SetPlaces builds the list of places allowed by the selected
 * category's accessibility: the association, buildings, or the user's apartments. It runs from
 * InitTask and again each time the category is set, and decides whether the user picks a place or
 * a single place is preselected and described. InitTask then marks the place matching the task's
 * apartment, building or association. SavePreCheck requires a selected place, and Save sends the
 * form data to the operation service and closes on success or shows an alert on failure.
 */
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Enums.CustomerService;
using VALBETRA.Core.Units.Associations.Interfaces;
using VALBETRA.Core.Units.Associations.Interfaces.CustomerService;
using VALBETRA.Core.Units.Associations.Models.CustomerService;
using VALBETRA.Core.Units.Files.Interfaces;
using VALBETRA.Core.Units.Publications.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace VALBETRA.Core.ViewModels.Associations.CustomerService.AddEditTask
{
    public class UserAddEditTaskViewModel : BaseAddEditTaskViewModel
    {
        private readonly ITaskOperationService _taskOperationService;

        private bool _canSelectPlace;
        private bool _showSinglePlaceDescription;
        private string _singlePlaceDescription;
        private List<TaskPlaceData> _placesItemsSource;

        public UserAddEditTaskViewModel(IFilesSendService filesSendService, IFileStoreService fileStoreService, IImageSizeService imageSizeService, IUserAddressService userAddressService, ITaskOperationService taskOperationService) : base(filesSendService, fileStoreService, imageSizeService, userAddressService)
        {
            _taskOperationService = taskOperationService;

            // The command hands the tapped TaskPlaceData to SelectPlace, which updates the
            // Selected flags in PlacesItemsSource.
            SelectPlaceCommand = ServerCommandWrapperService.GetParallelCommand<TaskPlaceData>(SelectPlace);
        }

        public bool CanSelectPlace
        {
            get => _canSelectPlace;
            set => SetProperty(ref _canSelectPlace, value);
        }

        public bool ShowSinglePlaceDescription
        {
            get => _showSinglePlaceDescription;
            set => SetProperty(ref _showSinglePlaceDescription, value);
        }

        public string SinglePlaceDescription
        {
            get => _singlePlaceDescription;
            set => SetProperty(ref _singlePlaceDescription, value);
        }

        public List<TaskPlaceData> PlacesItemsSource
        {
            get => _placesItemsSource;
            set => SetProperty(ref _placesItemsSource, value);
        }

        public ICommand SelectPlaceCommand { get; }

        /// <summary>
        /// Rebuilds the place list and, when more than one place is offered, marks the one matching
        /// the task being edited. With a single place, SetPlaces has already selected it.
        /// </summary>
        protected override void InitTask()
        {
            base.InitTask();

            SetPlaces();

            if (!CanSelectPlace)
                return;

            // The most specific id wins. A task with both an apartment and a building id selects
            // only the apartment entry. If no entry matches, nothing is selected, and SavePreCheck
            // will later block saving with an alert.
            if (!string.IsNullOrEmpty(Task.Apartment?.Id))
            {
                var selectedItem = PlacesItemsSource?.FirstOrDefault(x => x.Id == Task.Apartment?.Id);
                if (selectedItem == null)
                    return;

                selectedItem.Selected = true;
            }
            else if (!string.IsNullOrEmpty(Task.Building?.Id))
            { 
                var selectedItem = PlacesItemsSource?.FirstOrDefault(x => x.Id == Task.Building?.Id);
                if (selectedItem == null)
                    return;

                selectedItem.Selected = true;
            }
            else
            {
                var selectedItem = PlacesItemsSource?.FirstOrDefault(x => x.Id == Task.AssociationId);
                if (selectedItem == null)
                    return;

                selectedItem.Selected = true;
            }
        }

        protected override async Task Save()
        {
            // SavePreCheck reports a missing place with an alert, while this guard returns
            // silently without saving.
            var selectedPlace = PlacesItemsSource?.FirstOrDefault(x => x.Selected);
            if (selectedPlace == null)
                return;

            var attachments = new List<PublicationFile>();

            // Photos flagged IsError are left out, so only successfully prepared photos are
            // attached.
            if (PhotosItemsSource != null)
                attachments.AddRange(PhotosItemsSource.Where(x => !x.IsError).Select(x => x.ToPublicationFile()));

            var data = new Units.Associations.DTO.CustomerService.TaskCreateEditData
            {
                CategoryId = SelectedCategory.Id,
                Content = Content.Trim(),
                Priority = IsHighPriority ? CustomerTaskPriority.HIGH : CustomerTaskPriority.NORMAL,
                Attachments = attachments,
                AssociationId = Association?.Id
            };

            // An association place sets neither BuildingId nor ApartmentId. The task is then tied
            // only through AssociationId set above.
            switch (selectedPlace.PlaceType)
            {
                case PlaceType.BUILDING:
                    data.BuildingId = selectedPlace.Id;
                    break;
                case PlaceType.APARTMENT:
                    data.ApartmentId = selectedPlace.Id;
                    break;
            }

            // Any operation other than Create is treated as an edit of the existing task,
            // identified by Task.Id.
            if (OperationType == OperationType.Create)
            {
                var result = await _taskOperationService.AddTask(data);
                if (!result.OperationSucceeded)
                {
                    // The failed result's Result value is used as the resource key for the alert
                    // text. The view stays open so the user can retry.
                    await AsyncAlertFromResources(result.Result);
                    return;
                }
            }
            else
            {
                var result = await _taskOperationService.EditTask(Task.Id, data);
                if (!result.OperationSucceeded)
                {
                    await AsyncAlertFromResources(result.Result);
                    return;
                }
            }

            // Reached only when the add or edit call succeeded.
            await NavigationService.Close(this);
        }

        /// <summary>
        /// Base checks run first, so their alerts take precedence over the missing-place alert.
        /// </summary>
        protected override async Task<bool> SavePreCheck()
        {
            if (!await base.SavePreCheck())
                return false;

            if (PlacesItemsSource?.FirstOrDefault(x => x.Selected) == null)
            {
                await AsyncAlertFromResources("CustomerService.Create.EmptyPlaceError");

                return false;
            }

            return true;
        }

        /// <summary>
        /// Keeps the list single-select: every Selected flag is cleared before the chosen item is
        /// marked.
        /// </summary>
        private void SelectPlace(TaskPlaceData placeData)
        {
            PlacesItemsSource.ForEach((TaskPlaceData item) => item.Selected = false);
            placeData.Selected = true;
        }

        /// <summary>
        /// A category change rebuilds the list with new TaskPlaceData objects, so any earlier
        /// selection is dropped.
        /// </summary>
        protected override void SetCategoryInfo()
        {
            SetPlaces();
        }

        private void SetPlaces()
        {
            // Reset first so a description from a previous category is not shown for the new one.
            ShowSinglePlaceDescription = false;

            if (SelectedCategory == null)
            {
                PlacesItemsSource = null;
                CanSelectPlace = false;
                return;
            }

            // A category without accessibility types offers no places at all.
            if (SelectedCategory.Accessibility == null || SelectedCategory.Accessibility.Count == 0)
            {
                PlacesItemsSource = null;
                CanSelectPlace = false;
                return;
            }

            // A null apartment list is treated as empty, so no building or apartment entries are
            // produced from it.
            var apartments = Association.Apartments ?? new List<Units.Associations.Models.UserAddresses.Apartment>();

            var taskPlaces = new List<TaskPlaceData>();

            // The COMMON type adds one entry for the whole association, named by formatting the
            // association's name into the translated template.
            if (SelectedCategory.Accessibility.Contains(CustomerTaskCategoryType.COMMON))
            {
                taskPlaces.Add(new TaskPlaceData
                {
                    Name = String.Format(Translator.GetText("CustomerService.PlaceType.Association"), Association.Name),
                    PlaceType = PlaceType.ASSOCIATION,
                    Id = Association.Id,
                    AssociationsType = Association.Type
                });
            }

            // Building entries appear only when the association has more than one building. There
            // is one entry per distinct building among the user's apartments, named from the first
            // apartment in that building. For example, apartments in buildings B1, B1 and B2 give
            // two entries: B1 and B2.
            if (SelectedCategory.Accessibility.Contains(CustomerTaskCategoryType.COMMON_BUILDING) && Association.BuildingsCount > 1)
            {
                var apartmentBuildingsIds = apartments.Select(x => x.BuildingId).Distinct().ToList();
                if (apartmentBuildingsIds.Count == 1)
                {
                    var apartment = apartments.FirstOrDefault();
                    taskPlaces.Add(new TaskPlaceData
                    {
                        Name = String.Format(Translator.GetText("CustomerService.PlaceType.Building"), apartment?.BuildingName),
                        PlaceType = PlaceType.BUILDING,
                        Id = apartment?.BuildingId
                    });
                }
                else
                {
                    foreach (var buildingId in apartmentBuildingsIds)
                    {
                        var apartment = apartments.FirstOrDefault(x => x.BuildingId == buildingId);
                        taskPlaces.Add(new TaskPlaceData
                        {
                            Name = String.Format(Translator.GetText("CustomerService.PlaceType.Building"), apartment?.BuildingName),
                            PlaceType = PlaceType.BUILDING,
                            Id = apartment?.BuildingId
                        });
                    }
                }
            }

            // One entry is added per user apartment, using its short name and apartment id.
            if (SelectedCategory.Accessibility.Contains(CustomerTaskCategoryType.APARTMENT))
            {
                apartments.ForEach(x =>
                {
                    taskPlaces.Add(new TaskPlaceData
                    {
                        Name = x?.ShortName,
                        PlaceType = PlaceType.APARTMENT,
                        Id = x?.ApartmentId
                    });
                });
            }

            PlacesItemsSource = taskPlaces;

            // With no places, the empty list is kept and no single-place description is shown.
            if (taskPlaces.Count == 0)
                return;

            // Several places mean the user must choose one explicitly.
            if (taskPlaces.Count > 1)
            {
                CanSelectPlace = true;
                return;
            }

            // Exactly one place: it is preselected, the picker is hidden, and a description
            // explains where the task goes.
            var singlePlace = PlacesItemsSource.FirstOrDefault();
            if (singlePlace != null)
                singlePlace.Selected = true;
            CanSelectPlace = false;

            ShowSinglePlaceDescription = true;
            // For the single apartment case, apartments[0] is that only apartment. Its short name
            // and the association name fill the template.
            if (taskPlaces.FirstOrDefault()?.PlaceType == PlaceType.APARTMENT)
            {
                SinglePlaceDescription = String.Format(GetText("CustomerService.Create.SingleApartmentDescription"), apartments[0].ShortName, Association.Name);
            }
            else if(taskPlaces.FirstOrDefault()?.PlaceType == PlaceType.BUILDING)
            {
                // For the single building case, the building name comes from the first apartment,
                // which belongs to the only building listed.
                SinglePlaceDescription = String.Format(GetText("CustomerService.Create.SingleBuildingDescription"), apartments.FirstOrDefault()?.BuildingName);
            }
            else
            {
                // For the association case, the text is chosen by association type. Construction,
                // housing coop and housing office share one template. Other types leave
                // SinglePlaceDescription unchanged.
                switch (Association.Type)
                {
                    case AssociationsType.CONSTRUCTION:
                    case AssociationsType.HOUSING_COOP:
                    case AssociationsType.HOUSING_OFFICE:
                        SinglePlaceDescription = String.Format(GetText("CustomerService.Create.SingleHousingDescription"), Association.Name);
                        break;
                    case AssociationsType.PRIVATE_SECTOR_COOP:
                        SinglePlaceDescription = String.Format(GetText("CustomerService.Create.SinglePrivateSectorDescription"), Association.Name);
                        break;
                    case AssociationsType.GARAGE_COOP:
                        SinglePlaceDescription = String.Format(GetText("CustomerService.Create.SingleGarageCoopDescription"), Association.Name);
                        break;
                }
            }
        }
    }
}
