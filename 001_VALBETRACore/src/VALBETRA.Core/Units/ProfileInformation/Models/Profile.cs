/*
 * Json.NET model of a user profile, with public fields mapped to camelCase JSON names. Two methods
 * project the id, name parts and avatar onto lighter objects: a conversation profile for messaging
 * and a navigation parameter for the user profile screen. UserContact is the entry type held in
 * the contacts list.
 */
using System;
using System.Collections.Generic;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Common.Models.ViewModelParameters;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Messenger.Models;
using VALBETRA.Core.Units.ProfileInformation.Enums;
using VALBETRA.Core.Units.Users.DTO;
using MvvmCross;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace VALBETRA.Core.Units.ProfileInformation.Models
{
	public class Profile
	{
		[JsonProperty(PropertyName = "authorities")]
		public List<string> Authorities;

		[JsonProperty(PropertyName = "avatarLink")]
		public string AvatarLink;

		/// <summary>
		/// Nullable, so a missing or null birthday stays null instead of becoming DateTime's
		/// default.
		/// </summary>
		[JsonProperty(PropertyName = "birthday")]
		public DateTime? Birthday;

		[JsonProperty(PropertyName = "empties")]
		public Dictionary<string, EmptyInfo> Empties { get; set; }

		[JsonProperty(PropertyName = "contacts")]
		public List<UserContact> Contacts;

		[JsonProperty(PropertyName = "firstName")]
		public string Firstname;

		[JsonProperty(PropertyName = "lastName")]
		public string Lastname;

		/// <summary>
		/// Not nullable, so a missing gender leaves the enum's zero value.
		/// </summary>
		[JsonProperty(PropertyName = "gender")]
		public Gender Gender;

		[JsonProperty(PropertyName = "locale")]
		public string Locale;

		[JsonProperty(PropertyName = "id")]
		public string Id;

		[JsonProperty(PropertyName = "login")]
		public string Login;

		[JsonProperty(PropertyName = "paternalName")]
		public string PaternalName;

		/// <summary>
		/// The JSON names "about" and "mobileVersion" map to differently named fields, AboutMe and
		/// CurrentVersion.
		/// </summary>
		[JsonProperty(PropertyName = "about")]
		public string AboutMe;

		[JsonProperty(PropertyName = "mobileVersion")]
		public string CurrentVersion;

		[JsonProperty(PropertyName = "registrationDate")]
		public long RegistrationDate;

		[JsonProperty(PropertyName = "showDemo")]
		public bool ShowDemo;

		/// <summary>
		/// The avatar link becomes Photo, and the other copied fields keep their names.
		/// </summary>
		public ConversationProfile ToConversationProfile()
		{
			return new ConversationProfile
			{
				Photo = AvatarLink,
				PaternalName = PaternalName,
				Firstname = Firstname,
				Lastname = Lastname,
				Id = Id
			};
		}

		/// <summary>
		/// Only the names change casing, such as Firstname to FirstName. Authorities, contacts and
		/// the remaining fields are not carried over.
		/// </summary>
		public UserProfileViewModelParameter ToUserParameter()
		{
			return new UserProfileViewModelParameter
			{
				Id = Id,
				AvatarLink = AvatarLink,
				FirstName = Firstname,
				LastName = Lastname,
				PaternalName = PaternalName
			};
		}
	}

	public class UserContact
	{
		[JsonProperty(PropertyName = "value")]
		public string Value { get; set; }

		[JsonProperty(PropertyName = "type")]
		public UserContactType Type { get; set; }

		/// <summary>
		/// Nullable, so contacts without a phone type deserialize with null.
		/// </summary>
		[JsonProperty(PropertyName = "phoneType")]
		public PhoneType? PhoneType { get; set; }
	}
}
