/*
 * Builds a counter's display name: a translated counter label, then " №" and the number if there
 * is one, then the comment in parentheses if there is one. For number "7" and no comment the
 * result is the label followed by " №7".
 */
using System.Linq;
using System.Text;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Units.Associations.Models.Counters;
using VALBETRA.Core.Resources;

namespace VALBETRA.Core.Units.Associations.Extensions
{
    public static class CounterName
    {
        public static string GetCounterFullName(this Counter counter)
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.Append(Translator.GetText("Counter.CounterString"));
            if (!string.IsNullOrEmpty(counter.Number))
            {
                stringBuilder.Append(" ");
                stringBuilder.Append("№");
                stringBuilder.Append(counter.Number);
            }
            // This uses IsNullOrEmpty, not IsNullOrWhiteSpace as GetCounterNumberWithComment does,
            // so a whitespace-only comment is still wrapped in parentheses here.
            if (!string.IsNullOrEmpty(counter.Comment))
            {
                stringBuilder.Append(" ");
                stringBuilder.Append("(");
                stringBuilder.Append(counter.Comment);
                stringBuilder.Append(")");
            }
            return stringBuilder.ToString();
        }
    }
}
