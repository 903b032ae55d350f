using Android.Text;
using Java.Lang;

namespace VALBETRA.Droid.InputFilters
{
    /// <summary>
    /// Keeps a text from starting with white space: what is typed at its start loses its leading white space.
    /// </summary>
    public class TrimWhiteSpacesInputFilter : Object, IInputFilter
    {
        public ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
        {
            if (dstart != 0)
                return null;

            var typed = source.ToString().Substring(start, end - start);
            var trimmed = typed.TrimStart();
            return trimmed.Length == typed.Length ? null : new String(trimmed);
        }
    }
}
