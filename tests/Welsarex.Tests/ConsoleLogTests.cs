/*
 * Checks that Log.WriteLine prints a message at level 4999 and drops one at 5000, by sending
 * Console.Out to a string writer.
 */
using System;
using System.IO;
using Xunit;

namespace Welsarex.Tests
{
    public class ConsoleLogTests
    {
        [Fact]
        public void WriteLine_prints_below_level_5000_only()
        {
            TextWriter console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                Welsarex.ConsoleLog.Log.WriteLine("shown", 4999);
                Welsarex.ConsoleLog.Log.WriteLine("dropped", 5000);
            }
            finally
            {
                // Restored in finally, so a failing call cannot leave later tests writing into
                // this string writer.
                Console.SetOut(console);
            }

            Assert.Equal("shown" + Environment.NewLine, output.ToString());
        }
    }
}
