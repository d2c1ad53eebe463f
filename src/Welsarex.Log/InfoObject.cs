/*
 * Holds one log entry for display: its sender, direction and severity, a formatted timestamp and
 * sortable ticks, a single-line label and a message body. Both constructors pass their arguments
 * to InitializeObject, and the first one supplies DateTime.Now. When the message is flagged as
 * XML, formatXml indents it. If it is not XML, the part from its first brace is indented as JSON
 * instead. Any extra data is then appended after a blank line.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using System;
using System.IO;
using System.Text;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;

namespace Welsarex.Log
{
    using Interfaces;

    /// <summary>
    /// InfoObject
    /// </summary>
    public class InfoObject
    {
        #region Friends
        /// <summary>
        /// Internal marks entries not tied to traffic, such as connection-state changes.
        /// </summary>
        public enum Direction
        {
            Internal,
            Incomming,
            Outgoing
        }

        public enum MessageType
        {
            Info,
            Error
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="infoType"></param>
        /// <param name="direction"></param>
        /// <param name="message"></param>
        /// <param name="xmlData"></param>
        /// <param name="isXml"></param>
        public InfoObject(ISatelite sender, MessageType infoType, Direction direction, string message, string xmlData, bool isXml)
        {
            InitializeObject(sender, DateTime.Now, infoType, direction, message, xmlData, isXml);
        }

        public InfoObject(ISatelite sender, DateTime now, MessageType infoType, Direction direction, string message, string xmlData, bool isXml)
        {
            InitializeObject(sender, now, infoType, direction, message, xmlData, isXml);
        }

        /// <summary>
        /// Label is the message with every CR and LF removed so it fits on one line; it stays null
        /// when message is null.
        /// </summary>
        private void InitializeObject(ISatelite sender, DateTime now, MessageType infoType, Direction direction, string message, string xmlData, bool isXml)
        {
            Sender = sender;
            InfoType = infoType;
            InfoDirection = direction;
            // Ticks is display text (the short date in the current culture plus the time to the
            // millisecond), while SortTime keeps the raw tick count for ordering entries.
            Ticks = now.ToShortDateString() + " " + now.ToString("HH:mm:ss.fff");
            SortTime = now.Ticks;
            if (message != null)
                Label = message.Replace("\n", "").Replace("\r", "");
            // Falls back to General when there is no sender or its Name is null.
            Name = (Sender?.Name ?? "General");
            IsXml = isXml;
            if (isXml)
            {
                bool isActuallyXml;
                Message = formatXml(message, out isActuallyXml);
                if (!isActuallyXml)
                {
                    // Example: 'Reply: {"a":1}' becomes 'Reply: ' followed by a blank line and the
                    // indented object. With no brace, idx is -1, Substring throws, and the catch
                    // keeps the raw message; invalid JSON is handled the same way.
                    int idx = message.IndexOf("{");
                    try
                    {
                        string jsonPart = message.Substring(idx);
                        string nonJsonPart = message.Substring(0, idx);
                        Message = nonJsonPart + "\n\n" + JToken.Parse(jsonPart).ToString(Newtonsoft.Json.Formatting.Indented);
                    }
                    catch
                    {
                        Message = message;
                    }
                }
            }
            else
                Message = message;

            // The extra data goes after a blank line, indented when it parses as XML and otherwise
            // unchanged.
            if (string.IsNullOrEmpty(xmlData) == false)
            {
                bool isActuallyXml;
                Message += ("\n\n" + formatXml(xmlData, out isActuallyXml));
            }

            // Picture and Satelite are not set here; only the icon URI is copied.
            PictureUri = sender?.IconUri;
        }
        #endregion
        #region Properties

        public ISatelite Sender { get; set; }
        public Direction InfoDirection { get; set; }
        public MessageType InfoType { get; set; }
        public string Message { get; set; }
        public string Name { get; set; }
        public string Label { get; set; }
        public string Ticks { get; set; }
        public long SortTime { get; set; }
        public string PictureUri { get; set; }
        public ImageSource Picture { get; set; }
        public BitmapImage Satelite { get; set; }
        public bool IsXml { get; set; }
        #endregion
        #region Methods

        /// <summary>
        /// Returns the input untouched, with isActuallyXml false, unless the input starts with
        /// '&lt;' and parses as a document; even leading whitespace skips parsing. Any exception,
        /// including one from a null input, lands in the catch.
        /// </summary>
        static private string formatXml(string sUnformattedXml, out bool isActuallyXml)
        {
            isActuallyXml = false;

            try
            {
                if (sUnformattedXml.StartsWith("<") == false)
                    return sUnformattedXml;

                XmlDocument doc = new XmlDocument();
                // With no resolver, external DTDs or entities referenced by the text are not
                // fetched while loading.
                doc.XmlResolver = null;
                doc.LoadXml(sUnformattedXml);

                StringBuilder sb = new StringBuilder();
                using (StringWriter sw = new StringWriter(sb))
                {
                    XmlTextWriter tx = null;

                    try
                    {
                        tx = new XmlTextWriter(sw);
                        tx.Formatting = System.Xml.Formatting.Indented;
                        doc.WriteTo(tx);
                    }
                    finally
                    {
                        // Closing the writer flushes the indented output into sb before sb is
                        // read.
                        if (tx != null)
                            tx.Close();
                    }
                }

                // Set only after writing succeeds, so the flag means the returned text is
                // re-indented XML.
                isActuallyXml = true;

                return sb.ToString();
            }
            catch
            {
                return sUnformattedXml;
            }
        }

        #endregion
    }
}
