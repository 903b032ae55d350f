/*
 * Text-input outcome holding an Ok flag and the entered text.
 */
namespace VALBETRA.Core.Common.Models.UserInteraction
{
    public class InputResponse
    {
        public bool Ok { get; set; }
        public string Text { get; set; }
    }
}
