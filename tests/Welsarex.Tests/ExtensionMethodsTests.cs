/*
 * Checks four extension methods. Log writes an exception and its inner exception to Trace. Child
 * finds an element regardless of name case. PrettyXml indents XML. OffsetOf searches a byte array
 * for a sequence.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Xml.Linq;
using Interfaces;
using Xunit;

namespace Welsarex.Tests
{
    public class ExtensionMethodsTests
    {
        [Fact]
        public void Log_traces_the_exception_and_its_inner_one()
        {
            var output = new StringWriter();
            var listener = new TextWriterTraceListener(output);
            // A listener is added to the global Trace.Listeners collection so that Log's output
            // lands in the string writer.
            Trace.Listeners.Add(listener);
            try
            {
                new InvalidOperationException("outer failure", new IOException("inner failure")).Log("Dial");
                // Flushed so that all the listener wrote is in the string writer before it is
                // read.
                listener.Flush();
            }
            finally
            {
                // Removed in finally so the shared listener collection does not keep writing here
                // during other tests.
                Trace.Listeners.Remove(listener);
            }

            string text = output.ToString();
            Assert.Contains("Dial", text);
            Assert.Contains("outer failure", text);
            Assert.Contains("inner failure", text);
        }

        [Fact]
        public void Child_finds_an_element_whatever_the_case_of_its_name()
        {
            XDocument doc = XDocument.Parse("<Settings><SIP><UserName>bob</UserName></SIP></Settings>");

            // Child works on the document as well as on elements, and matches settings, sip and
            // USERNAME against differently cased names.
            Assert.Equal("bob", doc.Child("settings").Child("sip").Child("USERNAME").Value);
            Assert.Null(doc.Root.Child("cti"));
        }

        [Fact]
        public void PrettyXml_indents_xml_and_returns_other_text_unchanged()
        {
            // Indentation is two spaces and lines end with Environment.NewLine, with no XML
            // declaration added.
            Assert.Equal("<a>" + Environment.NewLine + "  <b>1</b>" + Environment.NewLine + "</a>", "<a><b>1</b></a>".PrettyXml());
            // Text that does not parse as XML comes back unchanged instead of raising an error.
            Assert.Equal("not <xml", "not <xml".PrettyXml());
        }

        [Fact]
        public void OffsetOf_finds_a_sequence_from_an_offset_or_gives_minus_one()
        {
            byte[] data = { 1, 2, 3, 1, 2, 3 };
            byte[] sequence = { 2, 3 };

            // In 1,2,3,1,2,3 the pair 2,3 first starts at 1; a search from offset 2 skips that and
            // finds it at 4.
            Assert.Equal(1, data.OffsetOf(0, sequence));
            Assert.Equal(4, data.OffsetOf(2, sequence));
            // With a third argument of 2 the result is -1, although the sequence starts at 1.
            Assert.Equal(-1, data.OffsetOf(0, sequence, 2));
            Assert.Equal(-1, data.OffsetOf(0, new byte[] { 3, 2 }));
        }
    }
}
