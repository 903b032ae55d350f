/*
 * Splits a task's timeline into two row kinds. Items with IsComment set use the comment layout and
 * all other items use the history layout; the returned view type doubles as the layout id.
 */
using VALBETRA.Core.Units.Associations.Models.POCO;
using MvvmCross.DroidX.RecyclerView.ItemTemplates;

namespace VALBETRA.Droid.TemplateSelectors
{
    public class TaskCommentsTemplateSelector : MvxTemplateSelector<TaskCommentPOCO>
    {
        public override int GetItemLayoutId(int fromViewType) => fromViewType;
        protected override int SelectItemViewType(TaskCommentPOCO comment)
        {
            if (comment.IsComment)
            {
                return Resource.Layout.task_comment_item;
            }
            else
            {
                return Resource.Layout.task_history_item;
            }
        }
    }
}
