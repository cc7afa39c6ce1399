using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Xunit;

// The canvas, the active Rhino document and the display log are process-wide, as in Rhino: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// xunit builds this framework before it reads any test, so references to the plug-in resolve from the first on.
[assembly: TestFramework("CORE.Toolbox.Grasshopper.Tests.HostedTestFramework", "CORE.Toolbox.Grasshopper.Tests")]

namespace CORE.Toolbox.Grasshopper.Tests
{
    /// <summary>
    /// Shared by the tests: canvases played through the example's Host, which loads the plug-in (.gha) once per run
    /// as Grasshopper does. References to the plug-in's types resolve to that loaded .gha.
    /// </summary>
    public class HostedTestFramework : Xunit.Sdk.XunitTestFramework
    {
        /// <summary>
        /// The base constructor runs before Register, which loads the plug-in.
        /// </summary>
        public HostedTestFramework(Xunit.Abstractions.IMessageSink messageSink) : base(messageSink) => Host.Register();
    }

    public static class TestHost
    {
        /// <summary>A new canvas (with a new active Rhino document) with the lines played and solved.</summary>
        public static Host Canvas(params string[] lines)
        {
            // Each canvas writes to its own StringWriter, so Printed shows only what this canvas
            // printed.
            var host = new Host(new StringWriter());
            host.Play(lines);
            return host;
        }

        /// <summary>Every item of an output, "id.Output" (name or nickname), in branch order.</summary>
        public static List<IGH_Goo> Items(this Host host, string output)
        {
            var dot = output.IndexOf('.');
            // Splits at the first dot, so "a.Sum.Total" reads id "a" and output "Sum.Total"; with
            // no dot, IndexOf gives -1 and Substring throws. AllData(false) keeps null items, so
            // the count matches the tree.
            return host.Output(output.Substring(0, dot), output.Substring(dot + 1)).VolatileData.AllData(false).ToList();
        }

        /// <summary>The items as the example prints them.</summary>
        public static List<string> Texts(this Host host, string output) => host.Items(output).Select(Host.Show).ToList();

        public static IList<string> Messages(this Host host, string id, GH_RuntimeMessageLevel level) => host.Get(id).RuntimeMessages(level);

        /// <summary>What the canvas printed (outputs, messages, draw calls, verbs).</summary>
        public static string Printed(this Host host) => host.Out.ToString();
    }
}
