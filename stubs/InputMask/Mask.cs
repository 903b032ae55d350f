// Stand-in of RedMadRobot's input-mask-android (InputMask), written for this project: a mask such as
// "+380 [00] [000] [00] [00]" formats the text it is applied to. Inside square brackets 0 takes a digit, 9 an
// optional digit, A a letter, a an optional letter, _ a letter or digit, - an optional one, and … repeats the one
// before; characters in braces and outside brackets are written as they stand (a typed one that equals such a
// character is taken as it). Typed characters that a place does not take are dropped.
using System;
using System.Collections.Generic;
using System.Text;
using InputMask.Model;

namespace InputMask.Helper
{
    public partial class Mask
    {
        private readonly List<(char Kind, char Value)> _places = new List<(char, char)>();

        public Mask(string format)
        {
            if (format == null) throw new ArgumentNullException(nameof(format));
            var inBrackets = false;
            var inBraces = false;
            for (var i = 0; i < format.Length; i++)
            {
                var c = format[i];
                if (c == '\\' && i + 1 < format.Length) _places.Add(('F', format[++i]));
                else if (c == '[' && !inBrackets && !inBraces) inBrackets = true;
                else if (c == ']' && inBrackets) inBrackets = false;
                else if (c == '{' && !inBrackets && !inBraces) inBraces = true;
                else if (c == '}' && inBraces) inBraces = false;
                else if (inBrackets)
                {
                    if ("09Aa_-…".IndexOf(c) < 0) throw new FormatException("Mask: unknown place '" + c + "' in " + format);
                    if (c == '…' && _places.Count == 0) throw new FormatException("Mask: … without a place before it in " + format);
                    _places.Add(c == '…' ? ('…', _places[^1].Value) : ('V', c));
                }
                else _places.Add(('F', c));
            }
            if (inBrackets || inBraces) throw new FormatException("Mask: unclosed bracket in " + format);
        }

        /// <summary>Formats the text; with autocompletion, the fixed characters that follow the last typed one are written too.</summary>
        public Result Apply(CaretString text)
        {
            var input = text.String ?? string.Empty;
            var output = new StringBuilder();
            var next = 0;
            for (var p = 0; p < _places.Count; p++)
            {
                var (kind, value) = _places[p];
                if (kind == 'F')
                {
                    if (next < input.Length)
                    {
                        if (input[next] == value) next++;
                    }
                    else if (!text.Autocomplete) break;
                    output.Append(value);
                    continue;
                }
                var optional = value == '9' || value == 'a' || value == '-';
                while (next < input.Length && !Takes(value, input[next]) && !optional) next++;
                if (next >= input.Length) break;
                if (!Takes(value, input[next])) continue;
                output.Append(input[next++]);
                if (kind == '…') p--;
            }
            return new Result(new CaretString(output.ToString(), output.Length, text.Gravity));
        }

        private static bool Takes(char place, char c) => place switch
        {
            '0' or '9' => char.IsDigit(c),
            'A' or 'a' => char.IsLetter(c),
            _ => char.IsLetterOrDigit(c)
        };

        public partial class Result
        {
            public Result(CaretString formattedText)
            {
                FormattedText = formattedText;
            }

            public CaretString FormattedText { get; }
        }
    }
}

namespace InputMask.Model
{
    /// <summary>A text and the caret in it.</summary>
    public partial class CaretString
    {
        public CaretString(string @string, int caretPosition, CaretGravity caretGravity)
        {
            String = @string;
            CaretPosition = caretPosition;
            Gravity = caretGravity;
        }

        public string String { get; }

        public int CaretPosition { get; }

        internal CaretGravity Gravity { get; }

        internal bool Autocomplete => (Gravity as CaretGravity.FORWARD)?.Autocomplete ?? false;

        /// <summary>Which way the caret leans while the text is formatted.</summary>
        public abstract partial class CaretGravity
        {
            public sealed partial class FORWARD : CaretGravity
            {
                public FORWARD(bool autocomplete)
                {
                    Autocomplete = autocomplete;
                }

                public bool Autocomplete { get; }
            }
        }
    }
}
