// Replacement of MvvmCross, written for this project: one binding as a layout's local:MvxBind text or
// a fluent binding set describes it. The text form is "Target Path", "Target Path, Converter=Name,
// ConverterParameter=Value, Mode=TwoWay, CommandParameter=Value" or the Tibet form "Target Name(Path, 'value')"
// (or "Target Name(Path, ParameterPath)"), several separated by ';'.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using MvvmCross.Converters;

namespace MvvmCross.Binding
{
    internal sealed class MvxBindingDescription
    {
        private static readonly Regex Tibet = new Regex(@"^([A-Za-z_][A-Za-z0-9_]*)\s*\((.*)\)$", RegexOptions.Singleline);

        public string TargetName { get; set; }

        public string SourcePath { get; set; }

        public string ConverterName { get; set; }

        public IMvxValueConverter Converter { get; set; }

        public object ConverterParameter { get; set; }

        public string ConverterParameterPath { get; set; }

        public bool HasCommandParameter { get; set; }

        public object CommandParameter { get; set; }

        public MvxBindingMode Mode { get; set; }

        public static List<MvxBindingDescription> Parse(string text)
        {
            var descriptions = new List<MvxBindingDescription>();
            foreach (var part in SplitTopLevel(text ?? string.Empty, ';'))
            {
                var binding = part.Trim();
                if (binding.Length == 0) continue;
                var space = binding.IndexOfAny(new[] { ' ', '\t', '\r', '\n' });
                var description = new MvxBindingDescription { TargetName = space < 0 ? binding : binding.Substring(0, space) };
                var pieces = SplitTopLevel(space < 0 ? string.Empty : binding.Substring(space + 1), ',');
                for (var i = 0; i < pieces.Count; i++)
                {
                    var piece = pieces[i].Trim();
                    var equals = piece.IndexOf('=');
                    if (i == 0 && (equals < 0 || piece.IndexOf('(') is var open && open >= 0 && open < equals))
                    {
                        description.SetSource(piece);
                    }
                    else if (equals > 0)
                    {
                        description.SetOption(piece.Substring(0, equals).Trim(), piece.Substring(equals + 1).Trim());
                    }
                }
                descriptions.Add(description);
            }
            return descriptions;
        }

        private void SetSource(string source)
        {
            // Only one converter call is understood. For Visibility(Not(Flag)) the converter is
            // Visibility and the source path stays the text Not(Flag), whereas MvvmCross's Tibet
            // parser resolves the nested call as a second converter.
            var tibet = Tibet.Match(source);
            if (!tibet.Success)
            {
                SourcePath = source;
                return;
            }
            ConverterName = tibet.Groups[1].Value;
            var arguments = SplitTopLevel(tibet.Groups[2].Value, ',');
            SourcePath = arguments.Count > 0 ? arguments[0].Trim() : string.Empty;
            if (arguments.Count < 2) return;
            var parameter = arguments[1].Trim();
            ConverterParameter = Literal(parameter);
            // an unquoted name is a path of the data context, whose value is the parameter
            if (ConverterParameter is string && parameter.Length > 0 && (char.IsLetter(parameter[0]) || parameter[0] == '_')) ConverterParameterPath = parameter;
        }

        private void SetOption(string key, string value)
        {
            // Keys other than these five, MvvmCross's FallbackValue among them, are dropped
            // without a warning.
            switch (key)
            {
                case "Path":
                    SourcePath = value;
                    break;
                case "Converter":
                    ConverterName = value;
                    break;
                case "ConverterParameter":
                    ConverterParameter = Literal(value);
                    break;
                case "CommandParameter":
                    HasCommandParameter = true;
                    CommandParameter = Literal(value);
                    break;
                case "Mode":
                    // MvvmCross also has a OneWayToSource mode. That name is not in this enum, so
                    // here it gives Default, as any unknown name does.
                    Mode = Enum.TryParse<MvxBindingMode>(value, true, out var mode) ? mode : MvxBindingMode.Default;
                    break;
            }
        }

        /// <summary>'text' or "text" is that text; true, false and null are themselves; a whole number is a long and a decimal a double; anything else is the text as written.</summary>
        private static object Literal(string value)
        {
            value = value.Trim();
            if (value.Length >= 2 && (value[0] == '\'' || value[0] == '"') && value[^1] == value[0]) return value.Substring(1, value.Length - 2);
            return value switch
            {
                "true" => true,
                "false" => false,
                "null" => null,
                _ when long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var whole) => whole,
                _ when double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var number) => number,
                _ => value
            };
        }

        /// <summary>Splits at the separator where it stands outside quotes, parentheses and brackets.</summary>
        private static List<string> SplitTopLevel(string text, char separator)
        {
            var parts = new List<string>();
            var current = new StringBuilder();
            var depth = 0;
            char quote = '\0';
            foreach (var c in text)
            {
                if (quote != '\0')
                {
                    if (c == quote) quote = '\0';
                }
                else if (c == '\'' || c == '"') quote = c;
                else if (c == '(' || c == '[') depth++;
                else if (c == ')' || c == ']') depth--;
                else if (c == separator && depth == 0)
                {
                    parts.Add(current.ToString());
                    current.Clear();
                    continue;
                }
                current.Append(c);
            }
            parts.Add(current.ToString());
            return parts;
        }
    }
}
