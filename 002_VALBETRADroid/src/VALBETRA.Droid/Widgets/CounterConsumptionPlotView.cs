/*
 * Plots monthly consumption from a list of ConsumptionPOCO items with OxyPlot. Assigning
 * ItemsSource rebuilds the whole PlotModel: one colored line per entry of Indications, a stem bar
 * per item at its largest value, a month category axis and a value axis padded by 10 percent. The
 * dashed horizontal guide lines need the axis minor step, which is known only after rendering.
 * Draw therefore adds them once, on the first pass after a rebuild, and redraws. _annotations is
 * the flag SetChart and Draw share for that one-time step.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Units.Associations.Extensions;
using VALBETRA.Core.Units.Associations.Models.POCO.Counters;
using VALBETRA.Droid.Extensions;
using Extend;
using OxyPlot;
using OxyPlot.Annotations;
using OxyPlot.Axes;
using OxyPlot.Series;
using OxyPlot.Xamarin.Android;
using Color = Android.Graphics.Color;

namespace VALBETRA.Droid.Widgets
{
    [Register("valbetra.droid.widgets.CounterConsumptionPlotView")]
    public class CounterConsumptionPlotView : PlotView
    {
        private LinearAxis _yAxis;
        private CategoryAxis _xAxis;
        private List<LineAnnotation> _annotations;
        private List<ConsumptionPOCO> _itemsSource;

        public CounterConsumptionPlotView(Context context) : base(context)
        {
        }

        public CounterConsumptionPlotView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public CounterConsumptionPlotView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs,
            defStyle)
        {
        }

        public List<ConsumptionPOCO> ItemsSource
        {
            get => _itemsSource;
            set
            {
                _itemsSource = value;
                SetChart();
            }
        }

        private void SetChart()
        {
            // Removes every input binding from the controller, including OxyPlot's default pan,
            // zoom and tracker gestures, so the chart stays fixed.
            ActualController.UnbindAll();
            if (ItemsSource is null || ItemsSource.Count == 0)
            {
                // Null or empty data shows a blank model.
                Model = new PlotModel();
                return;
            }

            // Resetting to null lets the next Draw add guide lines for the new axis.
            _annotations = null;
            var plotModel = new PlotModel
            {
                PlotAreaBorderColor = OxyColors.Transparent,
                LegendPlacement = LegendPlacement.Outside,
                LegendPosition = LegendPosition.TopCenter,
                LegendOrientation = LegendOrientation.Horizontal
            };
            
            plotModel.Series.AddRange(GetLineSeries());
            plotModel.Series.Add(GetStemSeries());
            
            plotModel.Axes.Add(_xAxis = GetXAxis());
            plotModel.Axes.Add(_yAxis = GetYAxis());
            
            Model = plotModel;
            // Runs after Model is assigned because it also sets the model's legend color.
            SetColors();
        }

        public override void Draw(Canvas canvas)
        {
            base.Draw(canvas);
            // Skips when no chart exists or guide lines were already added. The second check stops
            // the InvalidatePlot below from adding them again on the redraw it triggers.
            if (_yAxis is null || _annotations is not null) return;
            // OxyPlot computes ActualMinorStep during rendering, which is why this runs after
            // base.Draw.
            var step = _yAxis.ActualMinorStep;
            Model.Annotations.AddRange(_annotations = GetHorizontalLineAnnotations(step));
            Model.InvalidatePlot(updateData: true);
        }

        private List<LineSeries> GetLineSeries()
        {
            // The zone count comes from the first item, so every item needs at least that many
            // indications.
            var count = ItemsSource.First().Indications.Count;

            var series = GetSeries(count);
            foreach (var consumption in ItemsSource)
            {
                for (var i = 0; i < count; i++)
                {
                    // X is the zero-based month (January 0, December 11), which matches the
                    // category index of the month labels.
                    series[i].Points.Add(new DataPoint(consumption.Indications[i].Period.Month - 1,
                        consumption.Indications[i].ConsumedValue));
                }
            }

            return series;
        }

        private List<LineSeries> GetSeries(int count)
        {
            var result = new List<LineSeries>();
            for (var i = 0; i < count; i++)
            {
                // The title is built from the zone number counted from 1; line, marker outline and
                // marker fill share one color.
                var series = new LineSeries
                {
                    Title = (i + 1).GetZoneName(count),
                    MarkerStroke = GetZoneColor(i),
                    Color = GetZoneColor(i),
                    MarkerFill = GetZoneColor(i),
                    MarkerType = MarkerType.Circle,
                    MarkerSize = 5
                };
                result.Add(series);
            }

            return result;
        }

        private OxyColor GetZoneColor(int zoneNumber)
        {
            // Zones 0 to 2 get blue, green and orange; zone 3 and above all share red.
            return zoneNumber switch
            {
                0 => OxyColors.Blue,
                1 => OxyColors.Green,
                2 => OxyColors.Orange,
                _ => OxyColors.Red
            };
        }

        private List<LineAnnotation> GetHorizontalLineAnnotations(double step)
        {
            var minValue = GetMinValue();
            var maxValue = GetMaxValue();
            // Uses the same bounds as the Y axis. Example: values from 20 to 120 give a gap of 10,
            // so lines run from 10 to 130. With a minor step of 5, that makes 25 lines.
            var gap = (maxValue - minValue) * 0.1;
            var start = minValue - gap;
            var end = maxValue + gap;
            var list = new List<double>();
            // Starting at the ceiling puts the first line on a whole number when the lower bound
            // is fractional; for example, 9.4 starts at 10.
            for (var yCoord = System.Math.Ceiling(start); yCoord <= end; yCoord += step)
            {
                list.Add(yCoord);
            }

            // Each line spans X from 0 to 11, the twelve month categories, and is drawn below the
            // axes.
            return list.Select(yCoord => new LineAnnotation
            {
                Type = LineAnnotationType.Horizontal,
                Color = OxyColors.LightGray,
                LineStyle = LineStyle.LongDash,
                Y = yCoord,
                MinimumX = 0,
                MaximumX = 11,
                Layer = AnnotationLayer.BelowAxes
            }).ToList();
        }

        private StemSeries GetStemSeries()
        {
            var series = new StemSeries
            {
                Color = OxyColor.FromUInt32(0x1F03CA7F),
                StrokeThickness = 10
            };
            // One stem per item, placed at the month of its first indication and as tall as its
            // largest zone value.
            for (var i = 0; i < ItemsSource.Count; i++)
            {
                series.Points.Add(new DataPoint(ItemsSource[i].Indications[0].Period.Month - 1,
                    ItemsSource[i].Indications.Max(x => x.ConsumedValue)));
            }

            return series;
        }

        private CategoryAxis GetXAxis()
        {
            // AbbreviatedMonthNames has 13 entries, the last empty for 12-month calendars, so
            // categories 0 to 11 read as the current culture's months.
            var monthLabels = DateTimeFormatInfo.CurrentInfo.AbbreviatedMonthNames
                .Select(x => x.CapitalizeFirstLetter());
            var axis = new CategoryAxis
            {
                Position = AxisPosition.Bottom,
                AbsoluteMaximum = 12
            };
            axis.Labels.AddRange(monthLabels);

            return axis;
        }

        private LinearAxis GetYAxis()
        {
            // The first item's unit becomes the axis title.
            var unit = ItemsSource.FirstOrDefault()?.Unit;
            var minValue = GetMinValue();
            var maxValue = GetMaxValue();
            // Ten percent of the data range is added above and below, so points and markers do not
            // sit on the plot edge.
            var gap = (maxValue - minValue) * 0.1;
            return new LinearAxis
            {
                Title = unit,
                AxisTitleDistance = 10,
                TitleFontWeight = 700,
                TitleFontSize = 14,
                Position = AxisPosition.Left,
                Minimum = minValue - gap,
                Maximum = maxValue + gap
            };
        }

        private double GetMinValue()
        {
            // Smallest value over all zones of all items. An item with no indications makes the
            // inner Min throw InvalidOperationException.
            return ItemsSource
                .Min(x => x.Indications.Min(y => y.ConsumedValue));
        }

        private double GetMaxValue()
        {
            var value = ItemsSource
                .Max(x => x.Indications.Max(y => y.ConsumedValue));
            // A maximum of exactly 0 becomes 10, so all-zero data still gets a range: min 0 and
            // max 10 give a gap of 1, so the axis runs from -1 to 11.
            return value == 0 ? 10 : value;
        }

        private void SetColors()
        {
            var colorFromResources = Resource.Color.text_main_color.GetColorFromResources();
            // Only the RGB channels of the resource color are used; alpha is dropped.
            var mainColor = OxyColor.FromRgb(colorFromResources.R, colorFromResources.G, colorFromResources.B);

            if (_yAxis is not null)
            {
                _yAxis.TitleColor = mainColor;
                _yAxis.AxislineColor = mainColor;
                _yAxis.TextColor = mainColor;
                _yAxis.MajorGridlineColor = mainColor;
                _yAxis.MinorGridlineColor = mainColor;
                _yAxis.TicklineColor = mainColor;
            }

            if (_xAxis is not null)
            {
                _xAxis.TextColor = mainColor;
                _xAxis.TitleColor = mainColor;
                _xAxis.AxislineColor = mainColor;
                _xAxis.MajorGridlineColor = mainColor;
                _xAxis.MinorGridlineColor = mainColor;
                _xAxis.TicklineColor = mainColor;
            }

            if (Model is not null)
                Model.LegendTextColor = mainColor;

            // Recolors only the guide lines that exist when this runs.
            if (_annotations is not null)
            {
                var colorViewOrange = Resource.Color.orange_color.GetColorFromResources();
                var oxyColorViewOrange = OxyColor.FromRgb(colorViewOrange.R, colorViewOrange.G, colorViewOrange.B);
                foreach (var annotation in _annotations)
                {
                    annotation.Color = oxyColorViewOrange;
                }
            }
        }
    }
}
