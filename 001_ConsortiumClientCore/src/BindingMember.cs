/*
 * Holds one binding's description and turns binding text into target, source, converter, parameter
 * and two-way settings using Sprache grammars. Parse fills only the name, parameter and flag
 * properties. Callers assign the reflection members, converter and container afterwards.
 * GetSoucePropertyType then reads them to report the type a source value will have once converted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Consortium.Client.Core.Extensions;
using Consortium.Client.Core.Utility;
using Sprache;

namespace Consortium.Client.Core
{
    public class BindingMember
    {
        public object Target { get; private set; }
        public Type SourceType { get; private set; }
        public IBindTarget BindTarget { get; private set; }

        public string TargetName { get; set; }
        public string SourceName { get; set; }
        public string ConverterName { get; set; }
        public object ConverterParameter { get; set; }
        public bool TwoWay { get; set; }

        public MemberInfo TargetMember { get; set; }
        public PropertyInfo SourceRoot { get; set; }
        public MemberInfo SourceMember { get; set;}

        public IBindingValueConverter Converter { get; set; }
        public IBindingValueContainer Container { get; set; }

        public BindingMember(object target, IBindTarget bindTarget, Type sourceType)
        {
            Target = target;
            BindTarget = bindTarget;
            SourceType = sourceType;
        }

        /// <summary>
        /// Text is a run of identifiers, each optionally followed by bracketed arguments. A single
        /// identifier is the source and keeps the existing TargetName; with two or more, the first
        /// is the target and the second the source. For example "Text Format(Name, 'x') TwoWay"
        /// gives TargetName Text, ConverterName Format, SourceName Name, ConverterParameter x and
        /// TwoWay true.
        /// </summary>
        public void Parse(string text)
        {
            var idents = ParseBinding.Parse(text);
            var all = idents.ToArray();
            var source = (all.Length >= 2) ? all[1] : all[0];

            TargetName = (all.Length >= 2) ? all[0].Item1 : TargetName;
            SourceName = source.Item1;
            ConverterName = null;
            ConverterParameter = null;
            TwoWay = false;

            // Only identifiers after the second count as flags, and only the exact word TwoWay is
            // recognised; others are ignored.
            for (var i = 2; i < all.Length; ++i)
            {
                TwoWay |= all[i].Item1 == "TwoWay";
            }

            // Brackets turn the source identifier into the converter name, and the real source
            // name becomes the first argument. Empty brackets such as Conv() leave no entries
            // after splitting and throw, as do three or more comma-separated arguments.
            if (source.Item2 != null)
            {
                var parameters = source.Item2.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                ConverterName = source.Item1;

                switch (parameters.Length)
                {
                    case 1:
                        SourceName = parameters[0].Trim();
                        break;

                    case 2:
                        SourceName = parameters[0].Trim();
                        // The parameter is stored as a string; the typed converter base changes it
                        // to its parameter type at conversion time.
                        ConverterParameter = ParseParam.Parse(parameters[1]);
                        break;

                    default:
                        throw new NotSupportedException("Invalid number of parameters");
                }
            }
        }

        /// <summary>
        /// A converter's output type takes precedence over the member's property type; the result
        /// is null when there is no converter and the source member is not a property.
        /// </summary>
        public Type GetSoucePropertyType()
        {
            if(Converter != null)
            {
                return Converter.TargetType;
            }

            PropertyInfo propertyInfo = SourceMember as PropertyInfo;
            if(propertyInfo != null)
            {
                return propertyInfo.PropertyType;
            }
            return null;
        }

        /// <summary>
        /// Dots are allowed, so a path like Item.Name is one identifier; surrounding whitespace is
        /// skipped.
        /// </summary>
        private static readonly Parser<string> Identifier =
            Sprache.Parse.Token(
                Sprache.Parse.Text(
                    Sprache.Parse.AtLeastOnce(Sprache.Parse.LetterOrDigit.Or(Sprache.Parse.Char('.')).Or(Sprache.Parse.Char('$')).Or(Sprache.Parse.Char('_')))));

        /// <summary>
        /// Captures everything up to the first closing bracket and consumes it, so an argument
        /// cannot itself contain ')'.
        /// </summary>
        private static readonly Parser<string> Brackets =
            from lparen in Sprache.Parse.Char('(')
            from param in Sprache.Parse.Token(Sprache.Parse.Text(Sprache.Parse.Until<char, char>(Sprache.Parse.AnyChar, Sprache.Parse.Char(')'))))
            select param;

        private static readonly Parser<Tuple<string, string>> Function =
            from name in Identifier
            from param in Brackets.Optional()
            select new Tuple<string, string>(name, param.GetOrDefault());

        private static readonly Parser<IEnumerable<Tuple<string, string>>> ParseBinding = 
            from functions in Function.AtLeastOnce()
            select functions;

        /// <summary>
        /// The opening and closing quote may be either kind, and the text between them cannot
        /// contain any quote character.
        /// </summary>
        public static Parser<string> QuotedString =
            from leading in Sprache.Parse.WhiteSpace.Many().Optional()
            from open in Sprache.Parse.Char('"').Or(Sprache.Parse.Char('\''))
            from text in Sprache.Parse.Text(Sprache.Parse.Many(Sprache.Parse.CharExcept(new[] { '"', '\'' })))
            from close in Sprache.Parse.Char('"').Or(Sprache.Parse.Char('\''))
            select text;

        /// <summary>
        /// An unquoted parameter falls back to all remaining text, trimmed by Token.
        /// </summary>
        public static Parser<string> ParseParam =
            QuotedString.Or(Sprache.Parse.Token(Sprache.Parse.Text(Sprache.Parse.Many(Sprache.Parse.AnyChar))));
    }
}
