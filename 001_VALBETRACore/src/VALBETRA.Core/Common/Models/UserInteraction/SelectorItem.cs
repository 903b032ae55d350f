/*
 * One selectable entry made of an id, display text, and an ICommand with its parameter.
 */
using System.Windows.Input;

namespace VALBETRA.Core.Common.Models.UserInteraction
{
    public class SelectorItem
    {
        public int Id { get; set; }
        public string Text { get; set; }
        public ICommand Command { get; set; }
        public object Parameter { get; set; }
    }
}
