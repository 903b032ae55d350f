namespace VALBETRA.Core.Units.Messenger.Models
{
    /// <summary>
    /// The page request that a server page answers.
    /// </summary>
    public class Pageable
    {
    }
}
