// Stand-in of OxyPlot.Xamarin.Android, written for this project: the plot view holds its model (OxyPlot.Core's
// PlotModel) and its controller; there is no canvas here, so nothing is drawn.
using System;
using global::Android.Content;
using global::Android.Runtime;
using global::Android.Util;
using global::Android.Views;

namespace OxyPlot.Xamarin.Android
{
    public partial class PlotView : View
    {
        public PlotView(Context context) : base(context)
        {
        }

        public PlotView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public PlotView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        protected PlotView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public PlotModel Model { get; set; }

        public IPlotController ActualController { get; } = new PlotController();
    }
}
