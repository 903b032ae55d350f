/*
 * Shows a money amount with a currency label and lets callers format, size and color both through
 * properties. MoneyValue, ShowAsDouble and Absolut each re-render the amount from all three
 * current values via Convert, so the order in which they are assigned does not change the final
 * text. Theme, BalancePositive, ColoredBalance and ColoredDebt all set the same two text colors,
 * so whichever is assigned last decides the color. Size picks text sizes and currency padding from
 * named presets, and Currency falls back to a translated label when blank.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using System;
using VALBETRA.Droid.Helpers;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Helpers;

namespace VALBETRA.Droid.Widgets
{
    [Register("valbetra.Droid.Widgets.MoneyItemWidget")]
    public class MoneyItemWidget : ConstraintLayout
    {
        #region Constructors
        /// <summary>
        /// Runtime wrapping constructor; Init is not called, so both text views stay null on this
        /// path.
        /// </summary>
        public MoneyItemWidget(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public MoneyItemWidget(Context context, IAttributeSet attrs)
             : base(context, attrs)
        {
            Init(context);
        }
        #endregion

        #region Fields
        protected int LayoutId => Resource.Layout.widget_money_item;

        private TextView _tvValue;
        private TextView _tvCurrency;

        private bool _showAsDouble;

        /// <summary>
        /// Chooses which formatter Convert uses: false gives the rounded formatter, true the other.
        /// </summary>
        public bool ShowAsDouble
        {
            get => _showAsDouble;
            set
            {
                _showAsDouble = value;
                _tvValue.Text = Convert(MoneyValue, value, Absolut);
            }
        }

        private bool _absolut;

        public bool Absolut
        {
            get => _absolut;
            set
            {
                _absolut = value;
                _tvValue.Text = Convert(MoneyValue, ShowAsDouble, value);
            }
        }

        private double _moneyValue;

        public double MoneyValue
        {
            get => _moneyValue;
            set
            {
                _moneyValue = value;
                _tvValue.Text = Convert(value, ShowAsDouble, Absolut);
            }
        }

        private string _currency;

        public string Currency
        {
            get => _currency;
            set
            {
                _currency = value;
                // A null, empty or whitespace-only currency shows the text for key ShortUahString,
                // but the field keeps the raw value, so the getter can return null while a label
                // is shown.
                _tvCurrency.Text = (string.IsNullOrWhiteSpace(value) ? Translator.GetText("ShortUahString") : value);
            }
        }

        private string _theme;

        public string Theme
        {
            get => _theme;
            set
            {
                _theme = value;

                // Each color is read from a color resource as a string and parsed with
                // Color.ParseColor. Matching is case-sensitive, and any name outside the five
                // cases leaves the colors unchanged.
                switch (value)
                {
                    case "White":
                        _tvValue.SetTextColor(Color.ParseColor(Resources.GetString(Resource.Color.white)));
                        _tvCurrency.SetTextColor(Color.ParseColor(Resources.GetString(Resource.Color.white)));
                        break;

                    case "Black":
                        _tvValue.SetTextColor(Color.ParseColor(Resources.GetString(Resource.Color.black)));
                        _tvCurrency.SetTextColor(Color.ParseColor(Resources.GetString(Resource.Color.white_three)));
                        break;

                    case "AlwaysBlack":
                        _tvValue.SetTextColor(Color.ParseColor(Resources.GetString(Resource.Color.black_three)));
                        _tvCurrency.SetTextColor(Color.ParseColor(Resources.GetString(Resource.Color.white_three)));
                        break;

                    case "Red":
                        _tvValue.SetTextColor(Color.ParseColor(Resources.GetString(Resource.Color.red)));
                        _tvCurrency.SetTextColor(Color.ParseColor(Resources.GetString(Resource.Color.red)));
                        break;

                    case "Color":
                        // Green for a MoneyValue of zero or more, red below zero, judged only at
                        // the moment Theme is set; a later MoneyValue change does not recolor, so
                        // the amount has to be set first.
                        if (MoneyValue >= 0)
                        {
                            _tvValue.SetTextColor(Color.ParseColor(Resources.GetString(Resource.Color.green)));
                            _tvCurrency.SetTextColor(Color.ParseColor(Resources.GetString(Resource.Color.green)));
                        }
                        else
                        {
                            _tvValue.SetTextColor(Color.ParseColor(Resources.GetString(Resource.Color.red)));
                            _tvCurrency.SetTextColor(Color.ParseColor(Resources.GetString(Resource.Color.red)));
                        }
                        break;
                }
            }
        }

        private string _size;

        public string Size
        {
            get => _size;
            set
            {
                _size = value;

                // Sizes are in dip; the currency also gets start padding, which is relative and so
                // lands on the right in right-to-left layouts, plus bottom padding. For example,
                // Big gives a 28 dip amount, 16 dip currency, DpToPx(10) start and DpToPx(4)
                // bottom padding. Unknown names leave sizes as they were.
                switch (value)
                {
                    case "Little":
                        _tvValue.SetTextSize(ComplexUnitType.Dip, 14);
                        _tvCurrency.SetTextSize(ComplexUnitType.Dip, 12);
                        _tvCurrency.SetPaddingRelative(PixelsConverter.DpToPx(2), 0, 0, PixelsConverter.DpToPx(1));
                        break;

                    case "Small":
                        _tvValue.SetTextSize(ComplexUnitType.Dip, 16);
                        _tvCurrency.SetTextSize(ComplexUnitType.Dip, 13);
                        _tvCurrency.SetPaddingRelative(PixelsConverter.DpToPx(3), 0, 0, PixelsConverter.DpToPx(1));
                        break;

                    case "Normal":
                        _tvValue.SetTextSize(ComplexUnitType.Dip, 18);
                        _tvCurrency.SetTextSize(ComplexUnitType.Dip, 14);
                        _tvCurrency.SetPaddingRelative(PixelsConverter.DpToPx(4), 0, 0, PixelsConverter.DpToPx(1));
                        break;

                    case "Medium":
                        _tvValue.SetTextSize(ComplexUnitType.Dip, 20);
                        _tvCurrency.SetTextSize(ComplexUnitType.Dip, 15);
                        _tvCurrency.SetPaddingRelative(PixelsConverter.DpToPx(5), 0, 0, PixelsConverter.DpToPx(1));
                        break;

                    case "Big":
                        _tvValue.SetTextSize(ComplexUnitType.Dip, 28);
                        _tvCurrency.SetTextSize(ComplexUnitType.Dip, 16);
                        _tvCurrency.SetPaddingRelative(PixelsConverter.DpToPx(10), 0, 0, PixelsConverter.DpToPx(4));
                        break;

                    case "Large":
                        _tvValue.SetTextSize(ComplexUnitType.Dip, 38);
                        _tvCurrency.SetTextSize(ComplexUnitType.Dip, 19);
                        _tvCurrency.SetPaddingRelative(PixelsConverter.DpToPx(8), 0, 0, PixelsConverter.DpToPx(5));
                        break;
                }
            }
        }

        private bool _balancePositive;

        public bool BalancePositive
        {
            get => _balancePositive;
            set
            {
                _balancePositive = value;

                // True gives a black amount with a white_three currency; false grays both.
                if (value)
                {
                    _tvValue.SetTextColor(Color.ParseColor(Resources.GetString(Resource.Color.black)));
                    _tvCurrency.SetTextColor(Color.ParseColor(Resources.GetString(Resource.Color.white_three)));
                }
                else
                {
                    _tvValue.SetTextColor(Color.ParseColor(Resources.GetString(Resource.Color.gray)));
                    _tvCurrency.SetTextColor(Color.ParseColor(Resources.GetString(Resource.Color.gray)));
                }
            }
        }

        /// <summary>
        /// Read only by ColoredBalance when the balance is exactly zero, so it has to be assigned
        /// before ColoredBalance.
        /// </summary>
        public bool LightBackground { get; set; }

        private double _coloredBalance;

        public double ColoredBalance
        {
            get => _coloredBalance;
            set
            {
                _coloredBalance = value;
                // Positive balances are green and negative ones gray; for example, 150 is green
                // and -20 is gray. Zero uses black_three on a light background and black
                // otherwise, with a white_three currency.
                if (value > 0)
                {
                    _tvValue.SetTextColor(Color.ParseColor(Resources.GetString(Resource.Color.green)));
                    _tvCurrency.SetTextColor(Color.ParseColor(Resources.GetString(Resource.Color.green)));
                }
                else if (value < 0)
                {
                    _tvValue.SetTextColor(Color.ParseColor(Resources.GetString(Resource.Color.gray)));
                    _tvCurrency.SetTextColor(Color.ParseColor(Resources.GetString(Resource.Color.gray)));
                }
                else
                {
                    if (LightBackground)
                    {
                        _tvValue.SetTextColor(Color.ParseColor(Resources.GetString(Resource.Color.black_three)));
                    }
                    else
                    {
                        _tvValue.SetTextColor(Color.ParseColor(Resources.GetString(Resource.Color.black)));
                    }

                    _tvCurrency.SetTextColor(Color.ParseColor(Resources.GetString(Resource.Color.white_three)));
                }
            }
        }

        private double _coloredDebt;

        public double ColoredDebt
        {
            get => _coloredDebt;
            set
            {
                _coloredDebt = value;
                // Colors run opposite to ColoredBalance: a negative debt is green, a positive one
                // gray, and zero black with a white_three currency. LightBackground is not
                // consulted here.
                if (value < 0)
                {
                    _tvValue.SetTextColor(Color.ParseColor(Resources.GetString(Resource.Color.green)));
                    _tvCurrency.SetTextColor(Color.ParseColor(Resources.GetString(Resource.Color.green)));
                }
                else if (value > 0)
                {
                    _tvValue.SetTextColor(Color.ParseColor(Resources.GetString(Resource.Color.gray)));
                    _tvCurrency.SetTextColor(Color.ParseColor(Resources.GetString(Resource.Color.gray)));
                }
                else
                {
                    _tvValue.SetTextColor(Color.ParseColor(Resources.GetString(Resource.Color.black)));
                    _tvCurrency.SetTextColor(Color.ParseColor(Resources.GetString(Resource.Color.white_three)));
                }
            }
        }


        #endregion

        #region Methods
        private void Init(Context context)
        {
            View layout = Inflate(context, LayoutId, this);

            // The null-conditional calls leave both fields null instead of throwing here if
            // Inflate returns null.
            _tvValue = layout?.FindViewById<TextView>(Resource.Id.money_item_widget_value);
            _tvCurrency = layout?.FindViewById<TextView>(Resource.Id.money_item_widget_currency_tv);
        }

        /// <summary>
        /// Shared by the three value setters. With absolut the sign is dropped first, so -12.5 is
        /// formatted as 12.5; then asDouble false routes the value to
        /// DoubleToRoundedDecimalStringComma and true to DoubleToDecimalStringComma.
        /// </summary>
        private string Convert(double value, bool asDouble, bool absolut)
        {
            if (absolut)
            {
                value = Math.Abs(value);
            }
            return !asDouble ?
                NumberToFormattedStringConverter.DoubleToRoundedDecimalStringComma(value) :
                NumberToFormattedStringConverter.DoubleToDecimalStringComma(value);
        }
        #endregion
    }
}
