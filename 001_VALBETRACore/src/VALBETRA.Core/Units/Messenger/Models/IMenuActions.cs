/*
 * Gives read-only access to the list of ActionTypeEnum values an implementer offers for a comment.
 */
using VALBETRA.Core.Units.Messenger.Enums;
using System.Collections.Generic;

namespace VALBETRA.Core.Units.Messenger.Models
{
    public interface IMenuActions
    {
        List<ActionTypeEnum> ActionsForComment { get; }
    }
}
