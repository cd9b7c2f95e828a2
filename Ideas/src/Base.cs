/*
 * Static helpers for checking and converting loosely typed values such as request parameters,
 * session items and database fields, plus byte-length truncation, HTML tag stripping and an
 * appSettings lookup. isNull is the common gate: each to* converter returns the caller's default
 * both when isNull holds and when parsing throws, so callers get a value instead of an exception.
 * The constants are site-relative paths of control, template and include files.
 */
using System;

namespace Ideas
{
    public class Base
    {
        public const string _CONTROL_GUIDE                 = "/Controls/UIGuide.ascx";
        public const string _CONTROL_GUIDE_MODEL           = "/template/controls/uiguide_model.tml";
        public const string _CONTROL_SUMMARY_USER_NEWS     = "/includes/controls/uisummary_user_news.inc";
        public const string _CONTROL_SUMMARY_USER_MODEL    = "/template/controls/uisummary_user_model.tml";
        public const string _DEFAULT_FOCUS                 = "/includes/default_focus.inc";

        public static bool isNull(object Value)
        {
            // Null, DBNull and text that is empty after trimming all count as null. For example, "
            // " is null but "0" is not.
            if (Value == null || Value == DBNull.Value || Value.ToString().Trim() == "")
            {
                return true;
            }
            else
                return false;
        }
        public static bool isNumber(object Value)
        {
            if(isNull(Value))
                return false;
            else
            {
                // Only digits and dots are accepted, with no sign and no limit on dots, so "1.2.3"
                // passes and "-1" fails.
                string Value_str = Convert.ToString(Value).Trim();
                string Letter    = "0123456789.";
                for (int i = 0; i < Value_str.Length; i++)
                    if (Letter.IndexOf(Value_str[i]) < 0)
                        return false;
                return true;
            }
        }
        public static bool isEnglish(object Value)
        {
            if (isNull(Value))
                return false;
            else
            {
                string Value_str = Value.ToString();
                // Only lowercase letters, digits, '-', '_', '<' and '>' are allowed, and the value
                // is not trimmed. "abc-1" passes, while "Abc" or "a b" fails.
                string Letter = "0123456789-_abcdefghijklmnopqrstuvwxyz<>";
                for (int i = 0; i < Value_str.Length; i++)
                    if (Letter.IndexOf(Value_str[i]) < 0)
                        return false;
                return true;
            }
        }
        public static bool toBool(object Value, bool Default)
        {
            if (isNull(Value))
                return Default;
            else
            {
                try
                {
                    // Boolean.Parse takes only true or false in any letter case. Values such as
                    // "1" or "yes" fall back to Default.
                    return Boolean.Parse(Value.ToString());
                }
                catch
                {
                    return Default;
                }
            }
        }
        public static int toInt(object Value, int Default)
        {
            if (isNull(Value))
                return Default;
            else
            {
                try
                {
                    // Text like "12.5", or a number outside the int range, throws here and yields
                    // Default.
                    return Int32.Parse(Value.ToString());
                }
                catch
                {
                    return Default;
                }
            }
        }
        public static long toLong(object Value, long Default)
        {
            if (isNull(Value))
                return Default;
            else
            {
                try
                {
                    return Int64.Parse(Value.ToString());
                }
                catch
                {
                    return Default;
                }
            }
        }
        public static double toDouble(object Value, double Default)
        {
            if (isNull(Value))
                return Default;
            else
            {
                try
                {
                    return Double.Parse(Value.ToString());
                }
                catch
                {
                    return Default;
                }
            }
        }
        public static string toString(object Value, string Default)
        {
            if (isNull(Value))
                return Default;
            else
                return Value.ToString();
        }
        public static DateTime toDateTime(object Value, DateTime Default)
        {
            if (isNull(Value))
                return Default;
            else
            {
                try
                {
                    return DateTime.Parse(Value.ToString());
                }
                catch
                {
                    return Default;
                }
            }
        }
        public static string toSize(object Length)
        {
            long Size = Base.toLong(Length, 0);

            // Thresholds are multiples of 1000 while divisors are 1024, so 1000 bytes shows as
            // 0.98 KB. The MB-to-GB switch sits at 1000×1024×1024 bytes.
            if (Size < 1000)
                return Size + " B";
            else if (Size < 1024000)
                return Math.Round((Convert.ToDouble(Size) / 1024.0), 2) + " KB";
            else if (Size < 1048576000)
                return Math.Round((Convert.ToDouble(Size) / 1024.0 / 1024.0), 2) + " MB";
            else
                return Math.Round((Convert.ToDouble(Size) / 1024.0 / 1024.0 / 1024.0), 2) + " GB";
        }
        public static int GetLength(string Value)
        {
            if (isNull(Value))
                return 0;
            else
                return System.Text.Encoding.Default.GetBytes(Value).Length;
        }
        public static string GetSubString(string Value, int Length)
        {
            if (Base.GetLength(Value) > Length)
            {
                byte[] Bytes = System.Text.Encoding.Default.GetBytes(Value);
                // Keeps Length - 2 bytes to leave room for the ".." suffix. A character split by
                // the cut decodes as '?', so a trailing '?' is removed. For example, Length 10
                // keeps 8 bytes plus "..".
                string Items_str = System.Text.Encoding.Default.GetString(Bytes, 0, Length - 2);
                if (Items_str.Substring(Items_str.Length - 1, 1) == "?")
                    Items_str = Items_str.Substring(0, Items_str.Length - 1);
                return Items_str + "..";
            }
            else
                return Value;
        }
        public static string FilterHtml(string Html)
        {
            string Result = Html;
            // Single quotes become double quotes before any pattern runs, so the later patterns
            // see one quote style.
            Result = Result.Replace("'", "\"");
            // Paired blocks are removed whole, up to the first matching closing tag because the
            // match is lazy, ignoring letter case.
            Result = System.Text.RegularExpressions.Regex.Replace(Result, @"<script[\s\S]+?</script *>", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline);
            Result = System.Text.RegularExpressions.Regex.Replace(Result, @"<iframe[\s\S]+?</iframe *>", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline);
            Result = System.Text.RegularExpressions.Regex.Replace(Result, @"<frameset[\s\S]+?</frameset *>", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline);
            Result = System.Text.RegularExpressions.Regex.Replace(Result, @"<object[\s\S]+?</object *>", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline);
            // For form controls only the opening tag is removed; any text and closing tags after
            // it stay.
            Result = System.Text.RegularExpressions.Regex.Replace(Result, @"<input.[^<>]*>", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline);
            Result = System.Text.RegularExpressions.Regex.Replace(Result, @"<select.[^<>]*>", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline);
            Result = System.Text.RegularExpressions.Regex.Replace(Result, @"<textarea.[^<>]*>", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline);
            Result = System.Text.RegularExpressions.Regex.Replace(Result, @"<button.[^<>]*>", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline);
            // This match is greedy, so everything from the first <% to the last %> is removed.
            Result = System.Text.RegularExpressions.Regex.Replace(Result, @"<%[\s\S]+% *>", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline);
            Result = System.Text.RegularExpressions.Regex.Replace(Result, @"<!.[^<>]*>", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline);
            // The tail of a tag from an href containing script:, and from any on...= attribute, is
            // cut back to a bare >. These two patterns run without the IgnoreCase option.
            Result = System.Text.RegularExpressions.Regex.Replace(Result, @" href *= *[^<>]*script *:.[^<>]*>", ">");
            Result = System.Text.RegularExpressions.Regex.Replace(Result, @" on\w+ *= *.[^<>]*>", ">");
            return Result;
        }
        /// <summary>
        /// A missing key returns null, which the to* helpers turn into the caller's default, as
        /// Invite_Exists does with onlyInvite.
        /// </summary>
        public static string GetConfig(string Name) => System.Configuration.ConfigurationSettings.AppSettings[Name];
    }
}
