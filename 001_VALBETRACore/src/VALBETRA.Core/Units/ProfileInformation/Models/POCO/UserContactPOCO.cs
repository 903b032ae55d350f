/*
 * Bindable contact entry kept in sync with a UserContact from the server. Init copies the type,
 * value and phone type, and NeedUpdate and Equals compare those same three fields.
 * DeleteItemCommand and ChangePhoneTypeCommand publish messenger messages with this item as both
 * sender and payload, so whatever owns the list can act on it.
 */
using System.Windows.Input;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.ProfileInformation.Enums;
using VALBETRA.Core.Units.ProfileInformation.Models.Messages;

namespace VALBETRA.Core.Units.ProfileInformation.Models.POCO
{
	public class UserContactPOCO : RangedCollectionPOCO<UserContact>
	{
		private PhoneType? _phoneType;
		private MvxCommand _deleteItemCommand;
		private MvxCommand _changePhoneTypeCommand;

		public override string Id { get; set; }

		public override void Init(UserContact t)
		{
			Type = t.Type;
			Value = t.Value;
			PhoneType = t.PhoneType;
		}

		public override bool NeedUpdate(UserContact t)
		{
			// This is the exact negation of Equals, so an item is either equal or in need of an
			// update, never both.
			return !Type.Equals(t.Type) || !string.Equals(Value, t.Value) || PhoneType != t.PhoneType;
		}

		public override bool Equals(UserContact t)
		{
			return Type.Equals(t.Type) && string.Equals(Value, t.Value) && PhoneType == t.PhoneType;
		}

		public UserContactType Type { get; set; }

		public PhoneType? PhoneType
		{
			get => _phoneType;
			set => SetProperty(ref _phoneType, value);
		}

		public string Value { get; set; }

		/// <summary>
		/// The command is created on first access and then cached. The messenger is resolved from
		/// the IoC container each time the command runs.
		/// </summary>
		public ICommand DeleteItemCommand =>
			_deleteItemCommand ?? (_deleteItemCommand =
				new MvxCommand(() => Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new RemoveUserContactMessage(this, this))));

		public ICommand ChangePhoneTypeCommand =>
			_changePhoneTypeCommand ?? (_changePhoneTypeCommand =
				new MvxCommand(() => Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new ChangePhoneTypeCommand(this, this))));
	}
}
