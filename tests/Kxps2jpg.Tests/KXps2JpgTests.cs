/*
 * Tests KXps2Jpg in two ways. One theory checks that Main, given a command line it refuses, writes
 * "Error: " plus the reason to standard output and leaves the process exit code at 1. The other
 * theories call the private static path splitters through reflection and check which part keeps
 * the separator or the dot.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;
using kxpstojpg;

namespace kxpstojpg.Tests
{
    public class KXps2JpgTests
    {
        /// <summary>
        /// Reflection copies out-parameter results back into the argument array, so a[1] and a[2]
        /// hold the two parts after Invoke.
        /// </summary>
        private static String[] Split(String method, String path)
        {
            Object[] a = { path, null, null };
            typeof(KXps2Jpg).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, a);
            return new String[] { (String)a[1], (String)a[2] };
        }

        [Theory]
        [InlineData(new String[0], "Index was outside the bounds of the array.")]
        [InlineData(new[] { "doc.xps", "out", "one" }, "Input string was not in a correct format.")]
        public void MainPrintsTheErrorOfARefusedCommandLineAndExitsWithOne(String[] args, String reason)
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            Int32 exitCode;
            try
            {
                KXps2Jpg.Main(args);
            }
            finally
            {
                // Restoring the console and resetting ExitCode to 0 keeps later tests in the same
                // process from seeing redirected output or a stale exit code of 1.
                Console.SetOut(console);
                exitCode = Environment.ExitCode;
                Environment.ExitCode = 0;
            }
            Assert.Equal("Error: " + reason + Environment.NewLine, output.ToString());
            Assert.Equal(1, exitCode);
        }

        [Theory]
        [InlineData(@"C:\a\b.xps", @"C:\a\", "b.xps")]
        [InlineData("a/b.xps", "a/", "b.xps")]
        [InlineData("C:b.xps", "C:", "b.xps")]
        public void SplitPathKeepsTheSeparatorWithTheFolder(String path, String dir, String name)
        {
            Assert.Equal(new[] { dir, name }, Split("SplitPath", path));
        }

        [Theory]
        [InlineData("b.xps", "b.", "xps")]
        [InlineData("b", "", "b")]
        public void SplitPathFnameKeepsTheDotWithTheName(String path, String fname, String ext)
        {
            Assert.Equal(new[] { fname, ext }, Split("SplitPathFname", path));
        }
    }
}
