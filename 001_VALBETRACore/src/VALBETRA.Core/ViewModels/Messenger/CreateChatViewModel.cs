/*
 * Lets the user name a new custom group from users chosen on an earlier screen, create it and open
 * its chat. Prepare builds ItemsSource from the parameter's SelectedUsers. CreateGroup then checks
 * the name, sends the members' ids to the creation service and navigates to the new conversation.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Common.Collections;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Messenger.Entities;
using VALBETRA.Core.Units.Messenger.Models.POCO;
using VALBETRA.Core.Units.Messenger.Models.ViewModelParameters;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;
using VALBETRA.Core.Units.Users;
using VALBETRA.Core.Units.Users.Comparers;
using VALBETRA.Core.Units.Users.Models.POCO;
using VALBETRA.Core.ViewModels.Abstract;
// ReSharper disable SuggestVarOrType_Elsewhere

namespace VALBETRA.Core.ViewModels.Messenger;

public class CreateChatViewModel : BaseViewModel
{
    private readonly IConversationCreationService _conversationCreationService;

    public CreateChatViewModel(IConversationCreationService conversationCreationService)
    {
        _conversationCreationService = conversationCreationService;

        CreateGroupCommand = ServerCommandWrapperService.GetParallelCommand(CreateGroup);
    }

    public override string Title => GetText("CreateChatTitle");

    private string _groupName;
    public string GroupName
    {
        get => _groupName;
        set => SetProperty(ref _groupName, value);
    }

    /// <summary>
    /// Computed on each read from ItemsSource.Count.
    /// </summary>
    public string MembersCount
    {
        get => ItemsSource.Count.ToString();
    }

    private RangedCollection<UserPOCO, UserView> _itemsSource;
    public RangedCollection<UserPOCO, UserView> ItemsSource
    {
        get => _itemsSource;
        set => SetProperty(ref _itemsSource, value);
    }

    public ICommand CreateGroupCommand { get; }

    public override void Prepare(ViewModelParameter parameter)
    {
        base.Prepare(parameter);

        var typedParameter = parameter?.Deserialize<CreateGroupViewModelParameter>();

        // Without selected users, ItemsSource is left unset.
        if (typedParameter?.SelectedUsers is null)
            return;
        
        ItemsSource = new RangedCollection<UserPOCO, UserView>(typedParameter.SelectedUsers,
            UserComparer.Instance);
    }

    /// <summary>
    /// A null, empty or whitespace name only shows an alert, with no service call. A failed
    /// creation also ends with an alert. On success the chat opens with the returned ConversationId
    /// and IsNavigationToMain set.
    /// </summary>
    private async Task CreateGroup()
    {
        if (string.IsNullOrWhiteSpace(GroupName))
        {
            await AsyncAlertFromResources(GetText("InputGroupNameErrorString"), "");
            return;
        }

        var result =
            await _conversationCreationService.CreateCustomGroup(null, GroupName,
                ItemsSource.Select(x => x.Id).ToList());

        if (!result.OperationSucceeded)
        {
            await AsyncAlertFromResources(GetText("CouldntCreateGroupErrorString"), "");
            return;
        }

        await NavigationService.Navigate<ChatViewModel, ViewModelParameter>(new ViewModelParameter(new ChatParameter
        {
            ConversationId = result.Result.ConversationId,
            IsNavigationToMain = true
        }));
    }
}
