/*
 * Drives a two-tab counter screen, indications and consumption, by turning view-model state into
 * view visibility, colours and backgrounds. OnCreate caches every view once, hooks click handlers
 * on the two period containers and only then calls CreateBindings; all four bound property setters
 * write straight to those cached views, so the lookups must finish before the bindings are
 * applied. Tapping a period container opens a year/month dialog limited to the view-model's period
 * years, and the picked value is clamped and sent to a view-model command. OnDestroy removes the
 * two click handlers that OnCreate added.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.ConstraintLayout.Widget;
using Com.Airbnb.Lottie;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Units.Associations.Enums.Counters;
using VALBETRA.Core.ViewModels.Associations.Counters;
using VALBETRA.Droid.Converters.Counters;
using VALBETRA.Droid.CustomControls.MonthYearPicker;
using VALBETRA.Droid.Extensions;
using VALBETRA.Droid.Views.Abstract;
using VALBETRA.Droid.Widgets;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.Associations.Counters
{
    /// <summary>
    /// SingleTask launch mode makes Android reuse an existing instance of this activity in its task
    /// instead of creating a second one, and the screen is locked to portrait.
    /// </summary>
    [MvxActivityPresentation]
    [Activity(
        Label = "OpenCounterActivity",
        Theme = "@style/Valbetra.TransparentStatusActionBar",
        ScreenOrientation = ScreenOrientation.Portrait,
        LaunchMode = LaunchMode.SingleTask
    )]
    public class OpenCounterActivity : BaseInnerActivity<OpenCounterViewModel>
    {
        /// <summary>
        /// Layout resource handed to the base activity; every FindViewById call in OnCreate expects
        /// its ids to exist in this layout.
        /// </summary>
        protected override int LayoutId => Resource.Layout.activity_open_counter;

        /// <summary>
        /// Its image and click action are set by bindings in CreateBindings, not in OnCreate.
        /// </summary>
        private CustomImageView _actionButton;
        private ConstraintLayout _indicationContainer;
        private ConstraintLayout _consumptionContainer;
        private ConstraintLayout _indicatorButton;
        private AppCompatImageView _ivIndicator;
        private TextView _tvIndicator;
        private ConstraintLayout _consumptionButton;
        private AppCompatImageView _ivConsumption;
        private TextView _tvConsumption;
        private ConstraintLayout _indicationMonthPeriodContainer;
        private ConstraintLayout _indicationDataContainer;
        private ConstraintLayout _indicationsLoadingContainer;
        private ConstraintLayout _indicationFailedToLoad;
        private LottieAnimationView _avIndicationLoadingView;
        private ConstraintLayout _consumptionYearPeriodContainer;
        private TextView _listSelector;
        private TextView _chartSelector;
        private MvxRecyclerView _consumptionList;
        private CounterConsumptionPlotView _consumptionPlot;
        private ConstraintLayout _consumptionDataContainer;
        private ConstraintLayout _consumptionLoadingContainer;
        private ConstraintLayout _consumptionFailedToLoad;
        private LottieAnimationView _avConsumptionLoadingView;

        /// <summary>
        /// Backing fields keep the last value pushed in by a binding; the getters return these
        /// values and never read the current view state back.
        /// </summary>
        private CounterSelectedPage _selectedPage;
        private EmptyViewState _indicationsEmptyViewState;
        private ConsumptionViewType _selectedConsumptionViewType;
        private EmptyViewState _consumptionEmptyViewState;
        
        /// <summary>
        /// Selecting Indications shows the indications container, gives its tab button the selected
        /// background and white icon and text, and greys out the consumption tab. Any other enum
        /// value falls to the default branch and does the reverse, so the consumption page is what
        /// shows for every non-Indications value.
        /// </summary>
        public CounterSelectedPage SelectedPage
        {
            get => _selectedPage;
            set
            {
                _selectedPage = value;
                switch (value)
                {
                    case CounterSelectedPage.Indications:
                        _indicationContainer.Visibility = Android.Views.ViewStates.Visible;
                        _consumptionContainer.Visibility = Android.Views.ViewStates.Gone;
                        _indicatorButton.SetBackgroundResource(Resource.Drawable.smart_filter_item_selected_bg);
                        _consumptionButton.SetBackgroundResource(Resource.Drawable.smart_filter_item_bg);
                        _ivIndicator.SetColorFilter(ColorExtensions.GetColorFromResources(Resource.Color.white));
                        _tvIndicator.SetTextColor(ColorExtensions.GetColorFromResources(Resource.Color.white));
                        _ivConsumption.SetColorFilter(ColorExtensions.GetColorFromResources(Resource.Color.dahgray));
                        _tvConsumption.SetTextColor(ColorExtensions.GetColorFromResources(Resource.Color.dahgray));
                        break;
                    default:
                        _indicationContainer.Visibility = Android.Views.ViewStates.Gone;
                        _consumptionContainer.Visibility = Android.Views.ViewStates.Visible;
                        _indicatorButton.SetBackgroundResource(Resource.Drawable.smart_filter_item_bg);
                        _consumptionButton.SetBackgroundResource(Resource.Drawable.smart_filter_item_selected_bg);
                        _ivIndicator.SetColorFilter(ColorExtensions.GetColorFromResources(Resource.Color.dahgray));
                        _tvIndicator.SetTextColor(ColorExtensions.GetColorFromResources(Resource.Color.dahgray));
                        _ivConsumption.SetColorFilter(ColorExtensions.GetColorFromResources(Resource.Color.white));
                        _tvConsumption.SetTextColor(ColorExtensions.GetColorFromResources(Resource.Color.white));
                        break;
                }
            }
        }

        /// <summary>
        /// Maps a loading state onto the indications views so that at most one of data, spinner or
        /// failure is meant to show. None shows the data container and hides the loading and
        /// failure containers; Loading shows the loading container with the animation playing;
        /// NoInternetConnection keeps the loading container visible but stops and hides the
        /// animation and shows the failure container. Any other value is stored but changes no
        /// view.
        /// </summary>
        public EmptyViewState IndicationsEmptyViewState
        {
            get { return _indicationsEmptyViewState; }
            set
            {
                _indicationsEmptyViewState = value;
                switch (value)
                {
                    case EmptyViewState.None:
                        // The animation is cancelled as well as hidden, so it does not keep
                        // running while out of sight.
                        _avIndicationLoadingView.CancelAnimation();
                        _avIndicationLoadingView.Visibility = Android.Views.ViewStates.Gone;
                        _indicationFailedToLoad.Visibility = Android.Views.ViewStates.Gone;
                        _indicationsLoadingContainer.Visibility = Android.Views.ViewStates.Gone;
                        _indicationDataContainer.Visibility = Android.Views.ViewStates.Visible;
                        break;
                    case EmptyViewState.Loading:
                        _avIndicationLoadingView.PlayAnimation();
                        _avIndicationLoadingView.Visibility = Android.Views.ViewStates.Visible;
                        _indicationsLoadingContainer.Visibility = Android.Views.ViewStates.Visible;
                        _indicationFailedToLoad.Visibility = Android.Views.ViewStates.Gone;
                        _indicationDataContainer.Visibility = Android.Views.ViewStates.Gone;
                        break;
                    case EmptyViewState.NoInternetConnection:
                        _avIndicationLoadingView.CancelAnimation();
                        _avIndicationLoadingView.Visibility = Android.Views.ViewStates.Gone;
                        _indicationsLoadingContainer.Visibility = Android.Views.ViewStates.Visible;
                        _indicationFailedToLoad.Visibility = Android.Views.ViewStates.Visible;
                        _indicationDataContainer.Visibility = Android.Views.ViewStates.Gone;
                        break;
                }
            }
        }

        /// <summary>
        /// Switches the consumption page between list and chart. The active selector gets
        /// customBlack3 text on the gray_button_8_bg background, while the inactive one gets
        /// dahgray text and its background is cleared to null. Only one of the recycler list and
        /// the plot view is visible at a time. Every value other than List is treated as the chart.
        /// </summary>
        public ConsumptionViewType SelectedConsumptionViewType
        {
            get => _selectedConsumptionViewType;
            set
            {
                _selectedConsumptionViewType = value;
                switch (value)
                {
                    case ConsumptionViewType.List:
                        _listSelector.SetTextColor(ColorExtensions.GetColorFromResources(Resource.Color.customBlack3));
                        _listSelector.SetBackgroundResource(Resource.Drawable.gray_button_8_bg);
                        _chartSelector.SetTextColor(ColorExtensions.GetColorFromResources(Resource.Color.dahgray));
                        _chartSelector.Background = null;
                        _consumptionList.Visibility = Android.Views.ViewStates.Visible;
                        _consumptionPlot.Visibility = Android.Views.ViewStates.Gone;
                        break;
                    default:
                        _listSelector.SetTextColor(ColorExtensions.GetColorFromResources(Resource.Color.dahgray));
                        _listSelector.Background = null;
                        _chartSelector.SetTextColor(ColorExtensions.GetColorFromResources(Resource.Color.customBlack3));
                        _chartSelector.SetBackgroundResource(Resource.Drawable.gray_button_8_bg);
                        _consumptionList.Visibility = Android.Views.ViewStates.Gone;
                        _consumptionPlot.Visibility = Android.Views.ViewStates.Visible;
                        break;
                }
            }
        }


        /// <summary>
        /// Same three-state logic as IndicationsEmptyViewState, applied to the consumption data,
        /// loading, failure and animation views. Values outside None, Loading and
        /// NoInternetConnection are stored without touching the views.
        /// </summary>
        public EmptyViewState ConsumptionEmptyViewState
        {
            get { return _consumptionEmptyViewState; }
            set
            {
                _consumptionEmptyViewState = value;
                switch (value)
                {
                    case EmptyViewState.None:
                        _avConsumptionLoadingView.CancelAnimation();
                        _avConsumptionLoadingView.Visibility = Android.Views.ViewStates.Gone;
                        _consumptionFailedToLoad.Visibility = Android.Views.ViewStates.Gone;
                        _consumptionLoadingContainer.Visibility = Android.Views.ViewStates.Gone;
                        _consumptionDataContainer.Visibility = Android.Views.ViewStates.Visible;
                        break;
                    case EmptyViewState.Loading:
                        _avConsumptionLoadingView.PlayAnimation();
                        _avConsumptionLoadingView.Visibility = Android.Views.ViewStates.Visible;
                        _consumptionLoadingContainer.Visibility = Android.Views.ViewStates.Visible;
                        _consumptionFailedToLoad.Visibility = Android.Views.ViewStates.Gone;
                        _consumptionDataContainer.Visibility = Android.Views.ViewStates.Gone;
                        break;
                    case EmptyViewState.NoInternetConnection:
                        _avConsumptionLoadingView.CancelAnimation();
                        _avConsumptionLoadingView.Visibility = Android.Views.ViewStates.Gone;
                        _consumptionLoadingContainer.Visibility = Android.Views.ViewStates.Visible;
                        _consumptionFailedToLoad.Visibility = Android.Views.ViewStates.Visible;
                        _consumptionDataContainer.Visibility = Android.Views.ViewStates.Gone;
                        break;
                }
            }
        }


        /// <summary>
        /// Runs the base OnCreate first, because the lookups below need the content view to be in
        /// place already. It then finds and caches each view the property setters use, attaches the
        /// two picker handlers and applies the bindings last.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Toolbar and ViewLayout come from the base activity. This screen hides the shared
            // toolbar and sets its own background on the root layout.
            Toolbar.Visibility = Android.Views.ViewStates.Gone;
            ViewLayout.SetBackgroundResource(Resource.Drawable.valbetraWhite);

            _actionButton = FindViewById<CustomImageView>(Resource.Id.iv_action);
            _actionButton.Visibility = Android.Views.ViewStates.Visible;
            _actionButton.SetColorFilter(Resource.Color.white);

            _indicationContainer = FindViewById<ConstraintLayout>(Resource.Id.cl_IndicationContainer);
            _consumptionContainer = FindViewById<ConstraintLayout>(Resource.Id.cLayutConsumptionContainer);

            _indicatorButton = FindViewById<ConstraintLayout>(Resource.Id.button_Indicator);
            _ivIndicator = FindViewById<AppCompatImageView>(Resource.Id.iv_Indicator);
            _tvIndicator = FindViewById<TextView>(Resource.Id.tv_Indicator);

            _consumptionButton = FindViewById<ConstraintLayout>(Resource.Id.button_consumption);
            _ivConsumption = FindViewById<AppCompatImageView>(Resource.Id.iv_consumption);
            _tvConsumption = FindViewById<TextView>(Resource.Id.tv_Consumption);

            _indicationMonthPeriodContainer = FindViewById<ConstraintLayout>(Resource.Id.cBox_MonthPeriodContainer);
            // The handler is a named method rather than a lambda, so OnDestroy can detach this
            // exact delegate.
            _indicationMonthPeriodContainer.Click += OpenIndicationDatePicker;

            _indicationDataContainer = FindViewById<ConstraintLayout>(Resource.Id.cl_DataContainer);
            _indicationsLoadingContainer = FindViewById<ConstraintLayout>(Resource.Id.avLayout_IndicatorLoading);
            _indicationFailedToLoad = FindViewById<ConstraintLayout>(Resource.Id.fTLContainer_IndicationsFailed);
            _avIndicationLoadingView = FindViewById<LottieAnimationView>(Resource.Id.indication_loader);

            _consumptionYearPeriodContainer = FindViewById<ConstraintLayout>(Resource.Id.consumptionYearPeriodContainer);
            _consumptionYearPeriodContainer.Click += OpenConsumptionDatePicker;

            _chartSelector = FindViewById<TextView>(Resource.Id.chartSelectorTextView);
            _listSelector = FindViewById<TextView>(Resource.Id.listSelectorTextView);

            _consumptionList = FindViewById<MvxRecyclerView>(Resource.Id.consumptionList);
            _consumptionPlot = FindViewById<CounterConsumptionPlotView>(Resource.Id.consumptionPlotView);

            _consumptionDataContainer = FindViewById<ConstraintLayout>(Resource.Id.cl_CounterConsumption_DataContainer);
            _consumptionLoadingContainer = FindViewById<ConstraintLayout>(Resource.Id.cl_CounterConsumption_LoadingContainer);
            _consumptionFailedToLoad = FindViewById<ConstraintLayout>(Resource.Id.cl_CounterConsumption_LoadingFailedContainer);
            _avConsumptionLoadingView = FindViewById<LottieAnimationView>(Resource.Id.consumption_loader);
            
            // Must stay after all FindViewById calls, since the bound setters dereference the
            // cached fields.
            CreateBindings();
        }

        /// <summary>
        /// Opens the consumption picker starting at the view-model's current Period, with the
        /// selectable years limited to the years of ConsumptionPeriod's StartDate and EndDate.
        /// </summary>
        private void OpenConsumptionDatePicker(object sender, EventArgs e)
        {
            var dialog = new YearMonthPickerDialog(this, OnConsumptionPeriodDateSet, ViewModel.ConsumptionPeriod.Period, true);
            dialog.SetMinYear(ViewModel.ConsumptionPeriod.StartDate.Year);
            dialog.SetMaxYear(ViewModel.ConsumptionPeriod.EndDate.Year);
            dialog.Show();
        }

        /// <summary>
        /// Only the year matters here: the month argument is ignored and the result is always
        /// January 1 of a year, clamped to the period's year range. For example, with StartDate in
        /// 2019 and EndDate in 2023, picking 2025 sends 2023-01-01 and picking 2017 sends
        /// 2019-01-01. The end check runs before the start check, so if the start year were ever
        /// later than the end year, the start year would win.
        /// </summary>
        private void OnConsumptionPeriodDateSet(int year, int month)
        {
            var date = new DateTime(year, 1, 1);
            if (year > ViewModel.ConsumptionPeriod.EndDate.Year)
            {
                date = new DateTime(ViewModel.ConsumptionPeriod.EndDate.Year, 1, 1);
            }

            if (year < ViewModel.ConsumptionPeriod.StartDate.Year)
            {
                date = new DateTime(ViewModel.ConsumptionPeriod.StartDate.Year, 1, 1);
            }
            ViewModel.ConsumptionDateChangedCommand.Execute(date);
        }

        /// <summary>
        /// Binds the action button's ImageUrl to ActionType through CounterActionImageConverter and
        /// its Click to CounterActionCommand. It also binds the four state properties of this
        /// activity to matching view-model properties. The bindings only take effect when Apply is
        /// called. The method is virtual, so a subclass can replace or extend the binding set.
        /// </summary>
        protected virtual void CreateBindings()
        {
            var set = this.CreateBindingSet<OpenCounterActivity, OpenCounterViewModel>();
            set.Bind(_actionButton).For(x => x.ImageUrl).To(vm => vm.ActionType).WithConversion<CounterActionImageConverter>();
            set.Bind(_actionButton).For("Click").To(vm => vm.CounterActionCommand);
            set.Bind(this).For(x => x.SelectedPage).To(vm => vm.CounterSelectedPage);
            set.Bind(this).For(x => x.IndicationsEmptyViewState).To(vm => vm.IndicationsEmptyViewState);
            set.Bind(this).For(x => x.SelectedConsumptionViewType).To(vm => vm.SelectedConsumptionViewType);
            set.Bind(this).For(x => x.ConsumptionEmptyViewState).To(vm => vm.ConsumptionEmptyViewState);
            set.Apply();
        }

        /// <summary>
        /// Same dialog as the consumption picker, but seeded from IndicationPeriod and with false
        /// passed as the last constructor argument.
        /// </summary>
        private void OpenIndicationDatePicker(object sender, EventArgs e)
        {
            var dialog = new YearMonthPickerDialog(this, OnIndicationDateSet, ViewModel.IndicationPeriod.Period, false);
            dialog.SetMinYear(ViewModel.IndicationPeriod.StartDate.Year);
            dialog.SetMaxYear(ViewModel.IndicationPeriod.EndDate.Year);
            dialog.Show();
        }

        /// <summary>
        /// Builds the first day of the picked month and clamps it to the full StartDate and EndDate
        /// values, not just to their years. For example, if StartDate is 2021-03-15 and March 2021
        /// is picked, 2021-03-01 is earlier than the start, so 2021-03-15 itself is sent and not
        /// the first of the month. The command is called through a null-conditional, so when it is
        /// null the pick has no effect.
        /// </summary>
        private void OnIndicationDateSet(int year, int month)
        {
            var date = new DateTime(year, month, 1);
            if (date < ViewModel.IndicationPeriod.StartDate)
            {
                date = ViewModel.IndicationPeriod.StartDate;
            }
            if (date > ViewModel.IndicationPeriod.EndDate)
            {
                date = ViewModel.IndicationPeriod.EndDate;
            }

            ViewModel.IndicationDateChangedCommand?.Execute(date);
        }

        /// <summary>
        /// Detaches the click handlers attached in OnCreate, so the two containers no longer hold
        /// references to this activity's methods.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            _indicationMonthPeriodContainer.Click -= OpenIndicationDatePicker;
            _consumptionYearPeriodContainer.Click -= OpenConsumptionDatePicker;
        }
    }
}
