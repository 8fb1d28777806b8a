/*
 * A small JSON reader and writer. Deserialize parses text with the recursive Parser into
 * dictionaries, lists, strings, bools, longs, doubles and nulls. DictionaryToObject maps that tree
 * onto a typed object by reflection over its public fields. Serialize walks an object's public
 * fields the other way. The parser expects well-formed text: it does not verify the characters it
 * steps over, such as ':' and closing brackets, and reading past the end of the text throws
 * IndexOutOfRangeException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

//Lee y escribe el JSON de la info (Resources/Data) y de los archivos del usuario
namespace Services
{
    public static class Json
    {
        // Objects come back as Dictionary<string, object>, arrays as List<object>,
        // whole numbers as long, other numbers as double.
        public static object Deserialize(TextReader reader)
        {
            // The whole reader is consumed, but only the first value is parsed; any text after it
            // is ignored.
            return new Parser(reader.ReadToEnd()).Value();
        }

        // Fills the public fields of a new T from the dictionary.
        public static T DictionaryToObject<T>(Dictionary<string, object> dict)
        {
            // Keys with no matching public field are skipped. Fields with no key keep the values
            // their initializers gave them.
            return (T)ToType(dict, typeof(T));
        }

        public static string Serialize(object value)
        {
            var sb = new StringBuilder();
            Write(sb, value);
            return sb.ToString();
        }

        static object ToType(object value, Type type)
        {
            // A JSON null becomes the default of a value type (0, false, Vector3.zero) or null for
            // a reference type.
            if (value == null)
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            // Any value is turned into its text here; a long 5 becomes "5".
            if (type == typeof(string))
                return value.ToString();
            // Numbers are converted with the invariant culture, for example a double 1.5 into a
            // float or a long 3 into an int. A value too large for the target throws
            // OverflowException.
            if (type.IsPrimitive)
                return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            // Only List<T> is handled as a collection. Each element is converted to T, so [1, 2]
            // becomes a List<int> holding 1 and 2.
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (List<object>)value)
                    list.Add(ToType(item, type.GetGenericArguments()[0]));
                return list;
            }

            // Classes and structs (Vector2/3, Color, Keyframe...): field by field.
            object obj = Activator.CreateInstance(type);
            // The value must be a Dictionary<string, object> here. For a struct, obj is a boxed
            // copy, so SetValue changes the box that is returned. For example, {"x":1,"y":2,"z":0}
            // fills a Vector3 field by field.
            foreach (var pair in (Dictionary<string, object>)value)
            {
                // Keys must match a public instance field exactly, including case; properties are
                // never set.
                FieldInfo field = type.GetField(pair.Key, BindingFlags.Public | BindingFlags.Instance);
                if (field != null)
                    field.SetValue(obj, ToType(pair.Value, field.FieldType));
            }
            return obj;
        }

        // The user files hold objects of flags (Data/User).
        static void Write(StringBuilder sb, object value)
        {
            // Bools are written as literals. Any other value is written as an object of its public
            // instance fields, which suits the flag classes of the user files.
            if (value is bool flag)
            {
                sb.Append(flag ? "true" : "false");
                return;
            }
            sb.Append('{');
            // The separator is empty before the first field and a comma afterwards, giving
            // {"a":true,"b":false}.
            string next = "";
            foreach (FieldInfo field in value.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                sb.Append(next).Append('"').Append(field.Name).Append("\":");
                Write(sb, field.GetValue(value));
                next = ",";
            }
            sb.Append('}');
        }

        /// <summary>
        /// A recursive-descent reader. The cursor at is shared by all its methods, and each method
        /// leaves it just past what it read.
        /// </summary>
        class Parser
        {
            readonly string text;
            int at;

            public Parser(string text)
            {
                this.text = text;
            }

            public object Value()
            {
                SkipSpace();
                // Empty or all-whitespace text has no character to read here, so this throws
                // IndexOutOfRangeException.
                char c = text[at];
                if (c == '{')
                {
                    var dict = new Dictionary<string, object>();
                    at++;
                    SkipSpace();
                    if (text[at] == '}')
                    {
                        at++;
                        return dict;
                    }
                    do
                    {
                        SkipSpace();
                        string key = String();
                        SkipSpace();
                        // Steps over one character, assumed to be the colon, without checking it.
                        at++; // ':'
                        dict[key] = Value();
                        SkipSpace();
                    } while (text[at++] == ',');
                    return dict;
                }
                if (c == '[')
                {
                    var list = new List<object>();
                    at++;
                    SkipSpace();
                    if (text[at] == ']')
                    {
                        at++;
                        return list;
                    }
                    do
                    {
                        list.Add(Value());
                        SkipSpace();
                    } while (text[at++] == ',');
                    return list;
                }
                if (c == '"')
                    return String();
                // Word leaves the cursor unchanged when the literal does not match, so the next
                // test starts from the same place.
                if (Word("true"))
                    return true;
                if (Word("false"))
                    return false;
                if (Word("null"))
                    return null;

                // Takes the longest run of number characters. "12" and "-7" become longs, while
                // "1.5" and "2e3" become doubles. An unexpected character leaves an empty run, and
                // long.Parse then throws FormatException.
                int start = at;
                while (at < text.Length && "+-.0123456789eE".IndexOf(text[at]) >= 0)
                    at++;
                string number = text.Substring(start, at - start);
                if (number.IndexOfAny(new[] { '.', 'e', 'E' }) < 0)
                    return long.Parse(number, CultureInfo.InvariantCulture);
                return double.Parse(number, CultureInfo.InvariantCulture);
            }

            bool Word(string word)
            {
                if (string.CompareOrdinal(text, at, word, 0, word.Length) != 0)
                    return false;
                at += word.Length;
                return true;
            }

            void SkipSpace()
            {
                while (at < text.Length && char.IsWhiteSpace(text[at]))
                    at++;
            }

            /// <summary>
            /// Expects the cursor on the opening quote and returns with it just past the closing
            /// one.
            /// </summary>
            string String()
            {
                var sb = new StringBuilder();
                at++; // opening quote
                while (text[at] != '"')
                {
                    char c = text[at++];
                    if (c != '\\')
                    {
                        sb.Append(c);
                        continue;
                    }
                    c = text[at++];
                    switch (c)
                    {
                        case 'n': sb.Append('\n'); break;
                        case 'r': sb.Append('\r'); break;
                        case 't': sb.Append('\t'); break;
                        case 'b': sb.Append('\b'); break;
                        case 'f': sb.Append('\f'); break;
                        case 'u':
                            sb.Append((char)int.Parse(text.Substring(at, 4), NumberStyles.HexNumber));
                            at += 4;
                            break;
                        // Any other escaped character is kept as itself, so \" \\ \/ give the
                        // quote, backslash and slash.
                        default: sb.Append(c); break; // \" \\ \/
                    }
                }
                at++; // closing quote
                return sb.ToString();
            }
        }
    }
}
