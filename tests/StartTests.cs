using System.Diagnostics;
using Xunit;

namespace GalriRex.Tests
{
    public class StartTests
    {
        // The licence file's name and hash are hidden in the code, so the start ends in AX1's
        // licence check, by itself and before the main form is made.
        [Fact]
        public void The_program_ends_at_the_licence_check_before_any_window()
        {
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + typeof(AX1).Assembly.Location + "\"");
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            start.RedirectStandardError = true;

            using (Process program = Process.Start(start))
            {
                bool ended = program.WaitForExit(60000);
                if (!ended)
                    program.Kill();
                Assert.True(ended);
                string output = program.StandardError.ReadToEnd() + program.StandardOutput.ReadToEnd();
                Assert.NotEqual(0, program.ExitCode);
                Assert.Contains("GalriRex.AX1", output);
                Assert.DoesNotContain("MainForm", output);
            }
        }
    }
}
