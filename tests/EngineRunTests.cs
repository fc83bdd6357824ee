/*
 * Integration tests that run the engine executable through LannolorEngineSimpleLauncher and check
 * what reaches its callbacks, what its process state becomes and which files it leaves behind.
 * They then drive FileMonitor and LannolorSeRunLogView in the same way. Each test writes a small
 * setup file into its own temporary folder with Setup and creates launchers through Launcher, so
 * Dispose can stop every one of them. A Recorder collects the callback output under a lock. Tests
 * wait with UI.WaitFor polling, and use fixed sleeps only to show that nothing more arrives.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Status = LANNOLOR.SetupEditorEx.Gui.LannolorEngineSimpleLauncher.EngineStatusType;

namespace LANNOLOR.SetupEditorEx.Gui.Tests
{
    public class EngineRunTests : IDisposable
    {
        // The engine stand-in's exe is copied beside the tests; an absolute Engine path stays
        // absolute through the launcher's Path.Combine with the installation's bin folder.
        private static readonly string EngineExe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LannolorEngineStub.exe");

        /// <summary>
        /// A fresh folder for each test instance. xUnit creates one instance per test, so tests
        /// never share setup, log or marker files.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "engine-run-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Every launcher a test creates is kept here, so Dispose can shut each one down even when
        /// an assertion fails partway through.
        /// </summary>
        private readonly List<LannolorEngineSimpleLauncher> launchers = new List<LannolorEngineSimpleLauncher>();

        public EngineRunTests()
        {
            Directory.CreateDirectory(dir);
        }

        /// <summary>
        /// StopMonitor comes first so no callback reaches a finished test, and End(false) then ends
        /// any engine still running. The short pause gives ended processes a moment before the
        /// folder is deleted, and a delete that still fails with IOException is ignored.
        /// </summary>
        public void Dispose()
        {
            foreach (var launcher in launchers)
            {
                launcher.StopMonitor();
                launcher.End(false);
            }
            Thread.Sleep(100);
            try { Directory.Delete(dir, true); } catch (IOException) { }
        }

        /// <summary>
        /// Writes key = value lines that the engine reads. Steps times StepMilliseconds sets the
        /// run length, so 8 steps of 250 ms run for about 2 s. Signal is written only when given.
        /// The returned path's base name also names the .log, ._kill_ and ._spi_ files that appear
        /// beside it.
        /// </summary>
        private string Setup(string name, int steps, int stepMilliseconds, string signal = null)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllText(path, "Steps = " + steps + "\nStepMilliseconds = " + stepMilliseconds + "\n" + (signal == null ? "" : "Signal = " + signal + "\n"));
            return path;
        }

        private LannolorEngineSimpleLauncher Launcher(string setup, string engine = null)
        {
            // Polling every 50 ms lets even a 2-second run reach the callbacks in several separate
            // reads.
            var launcher = new LannolorEngineSimpleLauncher(setup, engine ?? EngineExe) { UpdateFrequencyMilliSeconds = 50 };
            launchers.Add(launcher);
            return launcher;
        }

        /// <summary>Records what a launcher passes on its monitor thread (empty strings dropped).</summary>
        private sealed class Recorder
        {
            public readonly List<string> Log = new List<string>(), Progress = new List<string>();
            public readonly List<Status> Status = new List<Status>();
            /// <summary>
            /// Counts only the LogUpdate callbacks that carried at least one non-empty line, which
            /// shows the log arrived in pieces rather than all at once.
            /// </summary>
            public int LogReads;

            public Recorder(LannolorEngineSimpleLauncher launcher)
            {
                // LogUpdate lines go to Log, and lines of every other info type go to Progress.
                launcher.EngineRTInfoCB = (type, lines) =>
                {
                    // The launcher calls back on its monitor thread while the test thread reads
                    // these lists, so every access locks the same recorder object.
                    lock (this)
                    {
                        var to = type == LannolorEngineSimpleLauncher.EngineRTInfoType.LogUpdate ? Log : Progress;
                        to.AddRange(lines.Where(l => l.Length > 0));
                        if (to == Log && lines.Any(l => l.Length > 0))
                            LogReads++;
                    }
                };
                launcher.EngineStatusCB = s => { lock (this) Status.Add(s); };
            }

            /// <summary>
            /// Count and Has read under the same lock, so WaitFor predicates polled from the test
            /// thread see consistent lists.
            /// </summary>
            public int Count(List<string> lines) { lock (this) return lines.Count; }
            public bool Has(Status s) { lock (this) return Status.Contains(s); }
        }

        /// <summary>
        /// With 8 steps the progress stream gives four lines per step, 32 in all. The PROGRE values
        /// are i × 125 (125, 250 … 1000), and index 28 = 7 × 4 is the first line of the eighth
        /// step's group.
        /// </summary>
        [Fact]
        public void LauncherRunsEngineAndPassesOnlyNewLines()
        {
            string setup = Setup("m.setup", 8, 250);
            var launcher = Launcher(setup);
            launcher.ExtraArguments.Add("-quiet");
            var run = new Recorder(launcher);

            launcher.Start();

            // SimEnd alone is not enough; the test also waits until the launcher reports no
            // process, shown as -1.
            Assert.True(UI.WaitFor(() => run.Has(Status.SimEnd) && launcher.ProcessID == -1));
            Assert.Equal(new[] { Status.SimStart, Status.SimEnd }, run.Status.ToArray());
            // Equality with the whole log file proves that each line was passed on exactly once,
            // which means only newly appended text reaches the callback.
            Assert.Equal(File.ReadAllLines(Path.Combine(dir, "m.log")), run.Log);
            Assert.Equal("Simulation completed", run.Log.Last());
            Assert.True(run.LogReads > 2, "log passed on in several reads");
            Assert.Equal(32, run.Progress.Count);
            Assert.Equal(Enumerable.Range(1, 8).Select(i => "PROGRE " + i * 125), run.Progress.Where(l => l.StartsWith("PROGRE")));
            Assert.Equal("STATUS 2000-01-01 01:20:00", run.Progress[28]);
            // The ._spi_ file beside the setup must be gone once the run has ended.
            Assert.False(File.Exists(Path.ChangeExtension(setup, "._spi_")));
            Assert.True(launcher.IsEngineExit);
        }

        [Fact]
        public void SoftEndStopsEngineHardEndKillsItAndPriorityActsOnTheLiveProcess()
        {
            string setup = Setup("m.setup", 100, 100);
            string kill = Path.ChangeExtension(setup, "._kill_");
            var launcher = Launcher(setup);
            launcher.PrcPriority = 5;                       // no process yet: ignored
            // Without a live process, reading PrcPriority gives 3.
            Assert.Equal(3, launcher.PrcPriority);
            var run = new Recorder(launcher);
            launcher.Start();
            Assert.True(UI.WaitFor(() => run.Count(run.Progress) >= 4));

            // End(true) is the soft end. It writes the ._kill_ file beside the setup, the engine
            // stops early with a "Simulation stopped by user" line, and the file is removed
            // afterwards.
            launcher.End(true);
            Assert.True(File.Exists(kill));
            Assert.True(UI.WaitFor(() => launcher.ProcessID == -1));
            Assert.Equal(Status.SimEnd, run.Status.Last());
            Assert.StartsWith("Simulation stopped by user", run.Log.Last());
            // 100 steps of 100 ms cannot reach PROGRE 1000 before the soft end arrives.
            Assert.DoesNotContain("PROGRE 1000", run.Progress);
            Assert.False(File.Exists(kill));

            // a second start on the same launcher runs on fresh files; a hard end kills the engine
            run = new Recorder(launcher);
            launcher.Start();
            Assert.True(UI.WaitFor(() => run.Count(run.Log) >= 2));
            Assert.True(launcher.IsEngineRunning);
            // Each priority from 1 to 6 is applied to the live process and read back. The value 3
            // is restored before the hard end.
            for (int priority = 1; priority <= 6; priority++)
            {
                launcher.PrcPriority = priority;
                Assert.Equal(priority, launcher.PrcPriority);
            }
            launcher.PrcPriority = 3;

            // End(false) kills the process, so its log ends with neither the stopped line nor the
            // completed line.
            launcher.End(false);
            Assert.True(UI.WaitFor(() => launcher.ProcessID == -1));
            Assert.True(launcher.IsEngineExit);
            Assert.Equal(new[] { Status.SimStart, Status.SimEnd }, run.Status.ToArray());
            string[] log = File.ReadAllLines(Path.ChangeExtension(setup, ".log"));
            Assert.Equal(run.Log, log);
            Assert.DoesNotContain(log, l => l.StartsWith("Simulation stopped") || l == "Simulation completed");

            // a start during a live run kills the old engine and runs a new one to its end
            File.WriteAllText(setup, "Steps = 200\nStepMilliseconds = 100\n");
            run = new Recorder(launcher);
            launcher.Start();
            Assert.True(UI.WaitFor(() => run.Count(run.Log) >= 2));
            // The setup is rewritten before the second Start so the replacement run is short. The
            // first log line then shows 3 steps, and the recorder sees one SimStart for each
            // Start.
            File.WriteAllText(setup, "Steps = 3\nStepMilliseconds = 50\n");
            launcher.Start();
            Assert.True(UI.WaitFor(() => run.Has(Status.SimEnd) && launcher.ProcessID == -1 && run.Log.Last() == "Simulation completed"));
            Assert.Equal(2, run.Status.Count(s => s == Status.SimStart));
            Assert.Equal("Simulation of m.setup started with 3 time steps", File.ReadLines(Path.ChangeExtension(setup, ".log")).First());
        }

        [Fact]
        public void MissingSetupStartsNothingAttachFollowsAProcessAndStopMonitorLeavesItRunning()
        {
            // A setup path that does not exist: Start raises no status and the folder stays empty.
            var missing = Launcher(Path.Combine(dir, "none.setup"));
            var nothing = new Recorder(missing);
            missing.Start();
            Thread.Sleep(300);
            Assert.Empty(nothing.Status);
            Assert.True(missing.IsEngineExit);
            Assert.Empty(Directory.GetFiles(dir));

            string setup = Setup("m.setup", 100, 100);
            // The engine is started by hand in the test folder so that the launcher can attach to
            // it.
            var engine = Process.Start(new ProcessStartInfo(EngineExe, "\"m.setup\"") { UseShellExecute = false, WorkingDirectory = dir });
            try
            {
                // A nonexistent engine path shows that the launcher follows the process given by
                // ProcessID instead of starting its own executable.
                var launcher = Launcher(setup, "no-such-engine.exe");
                launcher.ProcessID = engine.Id;
                var run = new Recorder(launcher);
                launcher.Start();
                Assert.True(UI.WaitFor(() => run.Count(run.Log) >= 3));
                Assert.Equal(new[] { Status.SimStart }, run.Status.ToArray());
                Assert.Equal(engine.Id, launcher.ProcessID);
                Assert.Equal("Simulation of m.setup started with 100 time steps", run.Log[0]);

                // StopMonitor detaches from the process. ProcessID resets to -1 and no more log
                // lines arrive, yet the engine keeps running.
                launcher.StopMonitor();
                Assert.Equal(-1, launcher.ProcessID);
                int seen = run.Count(run.Log);
                Thread.Sleep(400);
                Assert.Equal(seen, run.Count(run.Log));
                Assert.False(engine.HasExited);
                Assert.True(launcher.IsEngineRunning);

                // End(false) still reaches the engine after StopMonitor. No SimEnd status is
                // raised because the monitor is stopped.
                launcher.End(false);
                Assert.True(engine.WaitForExit(5000));
                Assert.Equal(new[] { Status.SimStart }, run.Status.ToArray());
            }
            finally
            {
                // Kills the hand-started engine if an assertion left it running.
                if (!engine.HasExited)
                    engine.Kill();
            }
        }

        [Fact]
        public void FileMonitorReturnsOnlyAppendedTextOfAFileThatAppearsLater()
        {
            string path = Path.Combine(dir, "m.log");
            var monitor = new FileMonitor(path);
            // Before the file exists, ReadFile returns nothing.
            Assert.Empty(monitor.ReadFile());
            // FileShare.ReadWrite lets the monitor read the file while this writer holds it open.
            using (var writer = new FileStream(path, FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
            {
                Action<string> write = text => { byte[] b = Encoding.ASCII.GetBytes(text); writer.Write(b, 0, b.Length); writer.Flush(); };
                write("a\nb\n");
                // The trailing newline yields a final empty string. The next read is empty because
                // nothing new was appended.
                Assert.Equal(new[] { "a", "b", "" }, monitor.ReadFile());
                Assert.Empty(monitor.ReadFile());
                // Text without a closing newline is still returned as a line.
                write("c");
                Assert.Equal(new[] { "c" }, monitor.ReadFile());
                // A 2500-character line must come back whole within a single read.
                string longLine = new string('x', 2500);
                write("d\n" + longLine + "\n");
                Assert.Equal(new[] { "d", longLine, "" }, monitor.ReadFile());
            }
            monitor.CloseFile();
        }

        /// <summary>
        /// Searches the view's whole control tree by Name. First throws if no control has that
        /// name.
        /// </summary>
        private static T Find<T>(Control view, string name) where T : Control
        {
            return (T)UI.AllControls(view).First(c => c.Name == name);
        }

        private static string[] Listed(Control view)
        {
            // Drops empty items, as Recorder does, so the list can be compared with the log file's
            // lines.
            return Find<ListBox>(view, "listBoxLog").Items.Cast<string>().Where(l => l.Length > 0).ToArray();
        }

        [Fact]
        public void RunLogViewShowsTheRunAndTheAutoCalibrationSignal()
        {
            // The Signal line makes the engine report the end of auto-calibration, and the view
            // answers it with a single message box.
            string setup = Setup("m.setup", 8, 250, "AutoCalibrationEnd");
            var launcher = Launcher(setup);
            var view = new LannolorSeRunLogView();
            int finished = 0;
            view.RunEngineFinished += (s, e) => finished++;
            using (var form = UI.Show(view, 800, 250))
            {
                var halt = Find<Button>(view, "buttonHalt");
                var time = Find<TextBox>(view, "textBoxTime");
                var progress = Find<ProgressBar>(view, "progressBarLog");
                // AnswerDialogs runs the block, answers every dialog it raises and returns their
                // texts.
                var dialogs = UI.AnswerDialogs(() =>
                {
                    view.AttachEngineRun(launcher);
                    Assert.True(UI.WaitFor(() => time.Text.Length > 0));
                    Assert.True(halt.Enabled);
                    Assert.Equal(3, Find<TrackBar>(view, "TrackBarCPUPriority").Value);
                    // In mid-run the bar lies between the first step's 125 and the full 1000.
                    Assert.InRange(progress.Value, 125, 1000);
                    Assert.True(double.Parse(Find<TextBox>(view, "textBoxSpeed").Text, CultureInfo.InvariantCulture) > 0);
                    Assert.StartsWith("Time step ", Find<TextBox>(view, "textBoxMessage").Text);
                    Assert.True(UI.WaitFor(() => finished == 1));
                });

                Assert.Equal("Autocalibration complete|The autocalibration has ended.|OK", Assert.Single(dialogs));
                Assert.Equal(File.ReadAllLines(Path.ChangeExtension(setup, ".log")), Listed(view));
                // After the run, the view keeps the last step's time, message and a full bar, and
                // Halt is disabled.
                Assert.Equal("2000-01-01 01:20:00", time.Text);
                Assert.Equal("Time step 8 of 8", Find<TextBox>(view, "textBoxMessage").Text);
                Assert.Equal(1000, progress.Value);
                Assert.False(halt.Enabled);
                Assert.True(UI.WaitFor(() => launcher.ProcessID == -1));
            }
        }

        [Fact]
        public void RunLogViewHaltEndsTheRunAndDetachStopsTheMonitor()
        {
            var view = new LannolorSeRunLogView();
            int finished = 0;
            view.RunEngineFinished += (s, e) => finished++;
            using (var form = UI.Show(view, 800, 250))
            {
                var halt = Find<Button>(view, "buttonHalt");
                var first = Launcher(Setup("a.setup", 100, 100));
                view.AttachEngineRun(first);
                Assert.True(UI.WaitFor(() => halt.Enabled && Listed(view).Length >= 2));

                // Halt ends the run softly, so the last listed line is the stopped message and
                // RunEngineFinished fires once.
                halt.PerformClick();
                Assert.True(UI.WaitFor(() => finished == 1));
                Assert.True(first.IsEngineExit);
                Assert.StartsWith("Simulation stopped by user", Listed(view).Last());
                Assert.False(halt.Enabled);

                // a second run in the same view starts on a clean list; detaching stops following it
                var second = Launcher(Setup("b.setup", 100, 100));
                view.AttachEngineRun(second);
                Assert.True(UI.WaitFor(() => Listed(view).Length >= 2));
                Assert.Equal("Simulation of b.setup started with 100 time steps", Listed(view)[0]);

                // DetachEngineRun clears the callback and stops the monitor. The engine keeps
                // running and RunEngineFinished is not raised again.
                view.DetachEngineRun();
                Assert.Null(second.EngineRTInfoCB);
                Assert.Equal(-1, second.ProcessID);
                // Pump processes pending UI messages, so lines already queued are listed before
                // the count is taken.
                UI.Pump();
                int listed = Listed(view).Length;
                Thread.Sleep(400);
                UI.Pump();
                Assert.Equal(listed, Listed(view).Length);
                Assert.True(second.IsEngineRunning);
                Assert.Equal(1, finished);
            }
        }
    }
}
