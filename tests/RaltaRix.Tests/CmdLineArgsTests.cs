/*
 * Runs the built example as a child process under a chosen LC_ALL locale and checks the switches
 * it prints. The last of a repeated switch wins, one or two dashes both work, and a bare switch
 * counts as present. Under de_DE the parsed 2.5 prints as 2,5.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace RaltaRix.Tests {
    public class CmdLineArgsTests {
        private static string RunExample(string switches, string culture = "C.UTF-8") {
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "RaltaRix.Example.dll") + " " + switches) {RedirectStandardOutput = true};
            start.Environment["LC_ALL"] = culture;
            using (var process = Process.Start(start)) {
                // Reading to the end before WaitForExit keeps a full output pipe from stalling the
                // child.
                var output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
                return output;
            }
        }

        [Fact]
        public void ExampleReadsItsSwitches() {
            var output = RunExample("-lives=3 -lives=7 --speed=2.5 -name=Bo -god -x 1 -y 1");
            Assert.Contains("lives: 7\n", output);
            Assert.Contains("speed: 2.5\n", output);
            Assert.Contains("name: Bo\n", output);
            Assert.Contains("god: True\n", output);
            Assert.Contains("speed: 2,5\n", RunExample("-speed=2.5", "de_DE.UTF-8"));
        }
    }
}
