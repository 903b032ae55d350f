/*
 * Holds the views of one poll option row, so code can reach the option's container, name and
 * percentage labels, check mark and vote-count views together, along with the option's position.
 * It has no behavior of its own, and both constructors only store the references they are given.
 */
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;

namespace VALBETRA.Droid.CustomControls
{
    public class PollView
    {
        public PollView(ConstraintLayout item, TextView name, TextView percent, ImageView checkImage, View votedCountView, TextView votedCountText, int position)
        {
            Item = item;
            Name = name;
            Percent = percent;
            CheckImage = checkImage;
            VotedCountView = votedCountView;
            VotedCountText = votedCountText;
            Position = position;
        }
        /// <summary>
        /// Leaves Position at the int default of 0 unless it is set later through the property.
        /// </summary>
        public PollView(ConstraintLayout item, TextView name, TextView percent, ImageView checkImage, View votedCountView, TextView votedCountText)
        {
            Item = item;
            Name = name;
            Percent = percent;
            CheckImage = checkImage;
            VotedCountView = votedCountView;
            VotedCountText = votedCountText;
        }

        public ConstraintLayout Item { get; set; }
        public TextView Name { get; set; }
        public TextView Percent { get; set; }
        public View VotedCountView { get; set; }
        public TextView VotedCountText { get; set; }
        public ImageView CheckImage { get; set; }
        public int Position { get; set; }

    }
}
