/*
 * Shows the continue-voting screen, where tapping a date container opens a date picker that starts
 * on the view model's Date and blocks days before today. The chosen date is written back to
 * ViewModel.Date. OnCreate looks up the container and then attaches the click handler, and
 * OnDestroy detaches it.
 */
using System;
using System.Linq.Expressions;
using Android.App;
using Android.OS;
using Android.Views;
using AndroidX.ConstraintLayout.Widget;
using VALBETRA.Core.Helpers;
using VALBETRA.Core.ViewModels.Associations.Meeting;
using VALBETRA.Droid.CustomControls;
using VALBETRA.Droid.Views.Abstract;
using VALBETRA.Droid.Widgets;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.Associations.Meeting;

[Activity(
    Label = "UpdateAppActivity",
    Theme = "@style/Valbetra.TransparentFullScreenLight")]

public class ContinueVotingActivity : BaseInnerActivity<ContinueVotingViewModel>
{
    private ConstraintLayout _dateContainer;
    
    protected override int LayoutId => Resource.Layout.activity_meeting_continue_voting;

    protected override void OnCreate(Bundle bundle)
    {
        base.OnCreate(bundle);
        SetContentView(LayoutId);
        
        _dateContainer = FindViewById<ConstraintLayout>(Resource.Id.dateContainer);
        
        InitHandlers();
    }

    private void DateClick(object sender, EventArgs e)
    {
        var date = ViewModel.Date;
        // DateTime.Month runs from 1 to 12 but the Android picker counts months from 0 to 11, so
        // the code subtracts one; for example, March (3) is passed as 2.
        var dateSetListener = new DatePickerDialog(this, Resource.Style.DialogFullScreenTheme, DateSet, date.Year, date.Month-1, date.Day);
        // MinDate takes milliseconds since the epoch, so today's date is converted first; this
        // greys out every earlier day.
        dateSetListener.DatePicker.MinDate = DateConvertor.DateTimeInUtcMilliseconds(DateTime.Today);
        dateSetListener.Show();
    }

    private void DateSet(object sender, DatePickerDialog.DateSetEventArgs args)
    {
        // args.Date comes back as a normal DateTime, so the month needs no adjustment here.
        ViewModel.Date = args.Date;
    }

    private void InitHandlers()
    {
        _dateContainer.Click += DateClick;
    }

    protected override void OnDestroy()
    {
        _dateContainer.Click -= DateClick;
        
        base.OnDestroy();
    }
}
