/*
 * Small extension helpers for URL encoding, exception logging, bringing a window forward,
 * case-insensitive XML child lookup, XML pretty-printing and byte-sequence search.
 */
using Welsarex.Settings;
using IsPhone;
using System;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Xml.Linq;

namespace Interfaces
{
    public static class ExtensionMethods
    {
        public static String UrlEncode(this String str)
        {
            return WebUtility.UrlEncode(str); 
        }

        /// <summary>
        /// Logs the exception, then recurses into its InnerException with the same caller name, so
        /// a chain of three nested exceptions gives three log lines. Any failure while logging is
        /// swallowed.
        /// </summary>
        public static void Log(this Exception ex, [CallerMemberName] string methodName = "")
        {
            try
            {
                TraceLog.WriteLine(LogMessageType.Error, methodName, ex.StackTrace, ex);
                if (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    ex.Log(methodName);
                }
            }
            catch{} // just in case the trace log isn't initialized yet
        }

        public static void BringToFront(this Window window)
        { 
            try
            {
                if (window.WindowState == WindowState.Minimized)
                    window.WindowState = WindowState.Normal;
                window.Activate();
                if (!window.Topmost)
                {
                    // Switching Topmost on and straight back off lifts the window above the others
                    // without leaving it pinned. A window that is already topmost is left as it
                    // is.
                    window.Topmost = true;
                    window.Topmost = false;
                }
                window.Show();
                window.Focus();
            }
            catch (Exception ex)
            {
                ex.Log();
            }
        }

        public static XElement Child(this XElement xel, string localName)
        {
            // Both sides are lower-cased and only the local name is compared, so "Foo" matches
            // <foo> in any namespace. The first match wins, and null means there is no match.
            localName = localName.ToLower();
            return xel.Elements().FirstOrDefault(el => el.Name.LocalName.ToLower() == localName);
        }

        public static XElement Child(this XDocument xel, string localName)
        {
            localName = localName.ToLower();
            return xel.Elements().FirstOrDefault(el => el.Name.LocalName.ToLower() == localName);
        }

        public static String PrettyXml(this string xml)
        {
            try
            {         
                return XDocument.Parse(xml).ToString();
            }
            catch (System.Exception)
            {
                // Input that cannot be parsed as XML is returned unchanged instead of throwing.
                return xml;
            }         
        }       

        public static Int32 OffsetOf(this byte[] array, Int32 offset, byte[] sequence, Int32 arrayLength = -1)
        {
            // This is one past the last start index at which the sequence still fits. With 10
            // bytes and a 3-byte sequence it is 8, so i runs to 7 and i+j reaches at most 9. An
            // arrayLength of -1 means the whole array; -1 is returned when nothing matches.
            int upperbound = (arrayLength == -1 ? array.Length : arrayLength) - sequence.Length + 1;
            for (int i = offset; i < upperbound; i++)
            {
                bool match = true;
                for (int j = 0; j < sequence.Length; j++)
                {
                    if (array[i + j] != sequence[j])
                    {
                        match = false;
                        break;
                    }
                }

                if (match)
                    return i;
            }

            return -1;
        }
    }
}
