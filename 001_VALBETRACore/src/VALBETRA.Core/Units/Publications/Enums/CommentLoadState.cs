/*
 * States of comment list loading, covering paging, empty, error and initial states.
 */
namespace VALBETRA.Core.Units.Publications.Enums
{
    public enum CommentLoadState
    {
        Loading,
        CanLoadMore,
        Loaded,
        ErrorLoading,
        EmptyList,
        AllCommentsLoaded,
        Initialization
    }
}
