/*
 * Bindable wrapper around a privacy setting. Its type, value and display text raise change
 * notifications through SetProperty, while the group id list does not.
 */
using System.Collections.Generic;
using MvvmCross.ViewModels;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.ProfileInformation.Enums;
using VALBETRA.Core.Units.ProfileInformation.Models.Messages;

namespace VALBETRA.Core.Units.ProfileInformation.Models.POCO
{
	public class PrivacyPOCO : MvxNotifyPropertyChanged
	{
		private PrivacyType _privacyType;
		private PrivacyValue _privacyValue;
		private string _textPrivacyValue;

		public PrivacyPOCO()
		{
		}

		public PrivacyPOCO(Privacy privacy)
		{
			PrivacyType = privacy.PrivacyType;
			PrivacyValue = privacy.PrivacyValue;
			// The list reference is shared with the source Privacy rather than copied, so edits
			// through either object show in both.
			GroupIds = privacy.GroupIds;
		}

		public PrivacyType PrivacyType
		{
			get => _privacyType;
			set => SetProperty(ref _privacyType, value);
		}

		public PrivacyValue PrivacyValue
		{
			get => _privacyValue;
			set => SetProperty(ref _privacyValue, value);
		}

		/// <summary>
		/// This is not filled from Privacy and stays null until something assigns it.
		/// </summary>
		public string TextPrivacyValue
		{
			get => _textPrivacyValue;
			set => SetProperty(ref _textPrivacyValue, value);
		}

		public List<string> GroupIds { get; set; }
	}
}
