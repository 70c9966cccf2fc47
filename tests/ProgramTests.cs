/*
 * Runs the built program as a child process against a temporary folder of pin files, feeds it
 * lines on standard input and checks its output, exit code and written pin files.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace AlriNex.Tests
{
    public class ProgramTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own temporary board.
        /// </summary>
        private readonly string board = Directory.CreateTempSubdirectory().FullName;

        public ProgramTests()
        {
            // Pins 5 and 6 start as empty files; pin 7 has none, so the board lacks it.
            File.WriteAllText(board + "/5", "");
            File.WriteAllText(board + "/6", "");
        }

        // Runs the built program as a caller does, on the board with pins 5 and 6 (or on none),
        // with the lines as its whole input.
        private (string Output, int ExitCode) Run(bool withBoard, params string[] lines)
        {
            var start = new ProcessStartInfo("dotnet", AppContext.BaseDirectory + "AlriNex.dll")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            // Without a board the variable names no existing folder, so the stub provider offers
            // no controller.
            start.Environment["UP_GPIO_DIR"] = withBoard ? board : null;
            using var process = Process.Start(start);
            if (lines.Length > 0) process.StandardInput.Write(string.Join("\n", lines) + "\n");
            process.StandardInput.Close();
            // Reading all output before waiting for exit keeps a full output pipe from stalling
            // the child.
            var output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return (output, process.ExitCode);
        }

        [Fact]
        public void Start_PrintsReady_OrOneErrorLineAndCode1WithoutABoard()
        {
            Assert.Equal(("READY\n", 0), Run(true));
            Assert.Equal(("ERROR: Could not locate the AlriNex.\n", 1), Run(false));
        }

        [Fact]
        public void SetPin_WritesItsFile_AndAPinTheBoardLacksAnswersHwError()
        {
            var (output, _) = Run(true, """{"id":"A1","pin":5,"mode":"HIGH"}""",
                """{"id":"b","pin":6,"mode":"low"}""", """{"id":"c","pin":7,"mode":"high"}""");
            // Only the start is compared, since the message text of HW_ERROR isn't fixed here; A1
            // coming back as a1 shows the lowercasing.
            Assert.StartsWith("""
                READY
                {"id":"a1","success":true,"error":null}
                {"id":"b","success":true,"error":null}
                {"id":"c","success":false,"error":{"code":"HW_ERROR","message":
                """, output);
            Assert.Equal("1", File.ReadAllText(board + "/5"));
            Assert.Equal("0", File.ReadAllText(board + "/6"));
        }

        [Fact]
        public void MalformedLines_AnswerAnErrorLine_AndABlankLineNone()
        {
            // The blank line before the closing quotes supplies only the final newline, so the
            // empty input line answers nothing.
            Assert.Equal(("""
                READY
                ERROR: Invalid JSON payload received.
                ERROR: Invalid JSON payload received.
                ERROR: Invalid mode 'up'. Use 'high' or 'low'.

                """, 0), Run(true, "not json", """{"pin":5,"mode":"high"}""",
                """{"id":"x","pin":5,"mode":"up"}""", ""));
        }

        [Fact]
        public void Exit_InAnyCasing_EndsWithCode0_AndNothingAfterIsRead()
        {
            Assert.Equal(("READY\n", 0), Run(true, "ExIt", """{"id":"a","pin":5,"mode":"high"}"""));
            Assert.Equal("", File.ReadAllText(board + "/5"));
        }
    }
}
