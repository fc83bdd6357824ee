/*
 * Runs a simulation engine as a separate process, or attaches to a running one by process ID, and
 * follows it on a background thread. Start spawns that thread. The thread launches or attaches,
 * raises SimStart, and then, every UpdateFrequencyMilliSeconds until the process exits, reads new
 * text from the setup file's .log and ._spi_ siblings and passes it to EngineRTInfoCB; it ends by
 * raising SimEnd. On the caller's thread, End, Suspend, Resume and PrcPriority act on the same
 * _EngineProcess field that the worker assigns, so they do nothing until the worker has set it.
 * StopMonitor aborts the worker; its finally block closes the file readers and resets ProcessID.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

using LANNOLOR.DHIfl;

namespace LANNOLOR.SetupEditorEx.Gui
{
    public class LannolorEngineSimpleLauncher
    {
        /// <summary>
        /// Kind passed to EngineStatusCB: SimStart once a process has been launched or attached,
        /// SimEnd after it exits and its last log and progress text has been delivered.
        /// </summary>
        public enum EngineStatusType : int
        {
            SimStart = 0,
            SimEnd = 1
        }

        /// <summary>
        /// Kind passed to EngineRTInfoCB: LogUpdate carries lines newly read from the .log file,
        /// ProgreUpdate lines newly read from the ._spi_ file.
        /// </summary>
        public enum EngineRTInfoType : int
        {
            LogUpdate = 0,
            ProgreUpdate = 1
        }

        public delegate void EngineStatusCBDelegate(EngineStatusType type);

        /// <summary>
        /// The array holds only lines appended since the previous callback of the same type, and it
        /// may be empty; handlers run on the monitor thread, not the UI thread.
        /// </summary>
        public delegate void EngineRTInfoCBDelegate(EngineRTInfoType type, string[] sa);

        /// <summary>
        /// Win32 thread access-right bits for OpenThread; only SUSPEND_RESUME is requested here.
        /// </summary>
        [Flags]
        public enum ThreadAccess : int
        {
            TERMINATE = (0x0001),
            SUSPEND_RESUME = (0x0002),
            GET_CONTEXT = (0x0008),
            SET_CONTEXT = (0x0010),
            SET_INFORMATION = (0x0020),
            QUERY_INFORMATION = (0x0040),
            SET_THREAD_TOKEN = (0x0080),
            IMPERSONATE = (0x0100),
            DIRECT_IMPERSONATION = (0x0200)
        }

        [DllImport("kernel32.dll")]
        static extern IntPtr OpenThread(ThreadAccess dwDesiredAccess, bool bInheritHandle,
            uint dwThreadId);

        [DllImport("kernel32.dll")]
        static extern int SuspendThread(IntPtr hThread);

        [DllImport("kernel32.dll")]
        static extern int ResumeThread(IntPtr hThread);

        [DllImport("kernel32.dll")]
        static extern bool CloseHandle(IntPtr hObject);
        
        /// <summary>
        /// Written by the monitor thread and read by the public control methods on the caller's
        /// thread; null until a launch or attach has completed.
        /// </summary>
        private Process _EngineProcess;
        private Thread  _EngineControlthread;

        #region Properties

        public string SetupFilePath { get; set; }

        public string Engine { get; set; }

        /// <summary>
        /// -1 makes the monitor launch a new engine; any other value makes it attach to that
        /// existing process. The monitor stores the real ID once it has a process and puts -1 back
        /// when monitoring ends.
        /// </summary>
        public int ProcessID { get; set; }

        /// <summary>
        /// Poll interval of the monitor loop, which is also the longest delay before an exit is
        /// noticed.
        /// </summary>
        public int UpdateFrequencyMilliSeconds { get; set; }

        /// <summary>
        /// Maintained only by Suspend and Resume, so it does not reflect suspension done by any
        /// other means.
        /// </summary>
        public bool IsEngineSuspend { get; set; }

        /// <summary>
        /// Extra arguments to the engine
        /// </summary>
        public List<string> ExtraArguments { get; private set; }

        /// <summary>
        /// Maps 1 to 6 onto Idle, BelowNormal, Normal, AboveNormal, High and RealTime. Other
        /// values, and any set made before a process exists, are ignored; the getter reports 3
        /// (Normal) while there is no process.
        /// </summary>
        public int PrcPriority
        {
            set
            {
                if (_EngineProcess == null)
                    return;

                switch (value)
                {
                    case 1:
                        _EngineProcess.PriorityClass = ProcessPriorityClass.Idle;
                        break;

                    case 2:
                        _EngineProcess.PriorityClass = ProcessPriorityClass.BelowNormal;
                        break;

                    case 3:
                        _EngineProcess.PriorityClass = ProcessPriorityClass.Normal;
                        break;

                    case 4:           
                        _EngineProcess.PriorityClass = ProcessPriorityClass.AboveNormal;
                        break;

                    case 5:
                        _EngineProcess.PriorityClass = ProcessPriorityClass.High;
                        break;

                    case 6:
                        _EngineProcess.PriorityClass = ProcessPriorityClass.RealTime;
                        break;
                }

            }

            get
            {
                if (_EngineProcess == null)
                    return 3;

                int nPrcPriority = 1;

                ProcessPriorityClass pc = _EngineProcess.PriorityClass;

                switch (pc)
                {
                    case ProcessPriorityClass.Idle:
                        nPrcPriority = 1;
                        break;

                    case ProcessPriorityClass.BelowNormal:
                        nPrcPriority = 2;
                        break;

                    case ProcessPriorityClass.Normal:
                        nPrcPriority = 3;
                        break;

                    case ProcessPriorityClass.AboveNormal:
                        nPrcPriority = 4;
                        break;

                    case ProcessPriorityClass.High:
                        nPrcPriority = 5;
                        break;

                    case ProcessPriorityClass.RealTime:
                        nPrcPriority = 6;
                        break;
                }

                return nPrcPriority;

            }

        }

        /// <summary>
        /// True only for a live process that this class has not marked as suspended.
        /// </summary>
        public bool IsEngineRunning
        {
            get
            {
                if (_EngineProcess == null || _EngineProcess.HasExited)
                    return false;

                return !IsEngineSuspend;
            }
        }

        /// <summary>
        /// Also reports true before any process has been started or attached.
        /// </summary>
        public bool IsEngineExit
        {
            get
            {
                if (_EngineProcess == null)
                    return true;

                return _EngineProcess.HasExited;
            }
        }

        #endregion

        public EngineRTInfoCBDelegate EngineRTInfoCB;

        public EngineStatusCBDelegate EngineStatusCB;

        /// <summary>
        /// Only stores settings; nothing runs until Start. The defaults mean a new engine is
        /// launched (ProcessID -1) and polled every 300 ms.
        /// </summary>
        public LannolorEngineSimpleLauncher(string setupfile, string engine)
        {
            SetupFilePath = setupfile;
            Engine        = engine;
            ProcessID     = -1;
            UpdateFrequencyMilliSeconds = 300;

            _EngineProcess = null;
            _EngineControlthread = null;

            IsEngineSuspend = false;

            this.ExtraArguments = new List<string>();
        }

        /// <summary>
        /// Does nothing when the setup file is missing. A previous engine is killed, its monitor
        /// stopped (which resets ProcessID) and its Process object closed before a new monitor
        /// thread starts, and that thread then launches or attaches according to ProcessID.
        /// </summary>
        public void Start()
        {
            if (!File.Exists(SetupFilePath))
                return;

            if (_EngineProcess != null)
            {
                End(false);
                StopMonitor();
                _EngineProcess.Close();
            }

            _EngineControlthread = new Thread(new ThreadStart(EngineRunning));
            _EngineControlthread.Start();
        }

        /// <summary>
        /// Aborts the monitor thread and waits for it to finish; EngineRunning swallows the
        /// ThreadAbortException, and its finally block closes the readers. The engine process
        /// itself is left running.
        /// </summary>
        public void StopMonitor()
        {
            if (_EngineControlthread == null)
                return;

            if (_EngineControlthread.ThreadState != System.Threading.ThreadState.Stopped)
            {
                _EngineControlthread.Abort();//end
                _EngineControlthread.Join();
            }
        }

        /// <summary>
        /// A soft end only creates an empty ._kill_ file beside the setup file and does not touch
        /// the process; a hard end kills it. With no live process nothing happens.
        /// </summary>
        public void End(bool bSoftEnd)
        {
            if (_EngineProcess != null && !_EngineProcess.HasExited)
            {
                if (bSoftEnd)
                {
                    string engFileName = Path.ChangeExtension(SetupFilePath, "._kill_");
                    // FileMode.Create truncates any existing file, so repeated soft ends still
                    // leave one empty file.
                    FileStream fs = new FileStream(engFileName, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);

                    fs.Close();
                }
                else
                {
                    _EngineProcess.Kill();
                }
            }
        }
        
        /// <summary>
        /// Suspends every thread of the engine process through Win32 SuspendThread. If there is no
        /// live process, only the flag is cleared; if the flag is already set, nothing changes.
        /// No thread is touched in either case.
        /// </summary>
        public void Suspend()
        {
            if (_EngineProcess == null || _EngineProcess.HasExited)
                 IsEngineSuspend = false;
            else if (!IsEngineSuspend)
            {
                IsEngineSuspend = true;

                foreach (ProcessThread pt in _EngineProcess.Threads)
                {
                    // Threads that cannot be opened with suspend rights are skipped, and the flag
                    // is left as it is.
                    IntPtr pOpenThread = OpenThread(ThreadAccess.SUSPEND_RESUME, false, (uint)pt.Id);
                    if (pOpenThread != IntPtr.Zero)
                    {
                        if (SuspendThread(pOpenThread) < 0)
                            IsEngineSuspend = false;
                        CloseHandle(pOpenThread);
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing unless there is a live process that is marked suspended; in that case each
        /// of its threads is resumed.
        /// </summary>
        public void Resume()
        {
            if (_EngineProcess == null || _EngineProcess.HasExited || IsEngineRunning)
                return;
            else
            {
                IsEngineSuspend = false;

                foreach (ProcessThread pt in _EngineProcess.Threads)
                {
                    IntPtr pOpenThread = OpenThread(ThreadAccess.SUSPEND_RESUME, false, (uint)pt.Id);
                    if (pOpenThread != IntPtr.Zero)
                    {
                        // ResumeThread signals failure with -1, which sets the flag back to
                        // suspended.
                        if (ResumeThread(pOpenThread) < 0)
                            IsEngineSuspend = true;
                        CloseHandle(pOpenThread);
                    }
                }
            }
        }

        #region Private Methods

        // Real Time Status Monitor
        // read from 2 files: (1) RTInfo file name (2) log file name
        private void EngineRunning()
        {          
            // Cleared first so that the control methods treat the engine as absent until the new
            // process is known.
            _EngineProcess = null; 
            
            FileMonitor logMonitor = null;
            FileMonitor infoMonitor = null;

            try
            {
                string setupFile = SetupFilePath;

                // Process.GetProcessById throws when no process has the given ID, and that failure
                // lands in the catch below.
                if (ProcessID == -1) // launch engine
                {
                    //--------------------------------------------------------------
                    // Determine Engine path
                    //--------------------------------------------------------------
                    string engineFile = Engine;
                    string InstallationDir = LANNOLORConfigFiles.GetInstallationRoot();
                    string BinDir = Path.Combine(InstallationDir, "bin");
                    engineFile = Path.Combine(BinDir, engineFile); 
                    //--------------------------------------------------------------

                    // build extra arguments
                    string extraArgs = string.Empty;
                    // Each extra argument is followed by a space: with {"-a","-b"} and a setup
                    // file named m.setup, the arguments become -a -b  "m.setup" with two spaces
                    // before the name.
                    if (ExtraArguments.Count > 0)
                    {
                        foreach (string s in ExtraArguments)
                        {
                            extraArgs += s + " ";
                        }
                    }

                    // the engine command
                    ProcessStartInfo cmi = new ProcessStartInfo();
                    cmi.CreateNoWindow = true;
                    // UseShellExecute must be false for CreateNoWindow to take effect, so the
                    // engine starts without a console window.
                    cmi.UseShellExecute = false;
                    cmi.FileName  = engineFile;
                    // Only the file name is passed, because the working directory is set to the
                    // setup file's folder.
                    cmi.Arguments = extraArgs + " \"" + Path.GetFileName(setupFile) + "\"";
                    DirectoryInfo di = Directory.GetParent(setupFile);
                    cmi.WorkingDirectory = di.FullName;

                    // Files left by an earlier run are removed before launch so the readers start
                    // from fresh files; File.Delete does not throw when a file is missing.
                    File.Delete(Path.ChangeExtension(setupFile, ".log"));
                    File.Delete(Path.ChangeExtension(setupFile, "._spi_"));
                    File.Delete(Path.ChangeExtension(setupFile, "._kill_"));

                    _EngineProcess = Process.Start(cmi);
                }
                else
                {
                    _EngineProcess = Process.GetProcessById(ProcessID);
                }

                // Process.Start can return null, and in that case monitoring ends without raising
                // any event.
                if (_EngineProcess == null)
                    return;
                else
                    ProcessID = _EngineProcess.Id;

                if (this.EngineStatusCB != null)
                    this.EngineStatusCB(EngineStatusType.SimStart);

                //--------------------------------------------------------------

                string[] lines = new string[0];

                // The readers stay open for the whole run and keep their position, so each read
                // below returns only text appended since the last one.
                logMonitor = new FileMonitor(Path.ChangeExtension(setupFile, ".log"));
                infoMonitor = new FileMonitor(Path.ChangeExtension(setupFile, "._spi_"));

                // Each pass delivers both files and then waits up to UpdateFrequencyMilliSeconds;
                // WaitForExit returns true once the engine has exited, which ends the loop. The
                // callbacks fire even when nothing new was read.
                do
                {
                    lines = logMonitor.ReadFile();
                    if (this.EngineRTInfoCB != null)
                        this.EngineRTInfoCB(EngineRTInfoType.LogUpdate, lines);

                    lines = infoMonitor.ReadFile();
                    if (this.EngineRTInfoCB != null)
                        this.EngineRTInfoCB(EngineRTInfoType.ProgreUpdate, lines);
                }
                while (!_EngineProcess.WaitForExit(UpdateFrequencyMilliSeconds));

                // One more read after exit picks up whatever the engine wrote between the last
                // poll and its termination, before SimEnd is raised.
                lines = logMonitor.ReadFile();
                if (this.EngineRTInfoCB != null)
                    this.EngineRTInfoCB(EngineRTInfoType.LogUpdate, lines);

                lines = infoMonitor.ReadFile();
                if (this.EngineRTInfoCB != null)
                    this.EngineRTInfoCB(EngineRTInfoType.ProgreUpdate, lines);

                if (this.EngineStatusCB != null)
                    this.EngineStatusCB(EngineStatusType.SimEnd);

                File.Delete(Path.ChangeExtension(setupFile, "._kill_"));
            }
            catch (Exception x)
            {
                // The ThreadAbortException comes from StopMonitor and is expected; any other
                // failure is shown in a message box opened from this worker thread.
                if (! (x is System.Threading.ThreadAbortException) )
                    MessageBox.Show(x.Message);
            }
            finally
            {
                // ProcessID returns to -1 only when both readers were created, which happens only
                // after a process was obtained.
                if (logMonitor != null &&  infoMonitor != null)
                {
                    logMonitor.CloseFile();
                    infoMonitor.CloseFile();

                    ProcessID = -1;
                }              
            }

            // Guarded separately so that a failure to delete the progress file cannot raise an
            // error after monitoring has ended.
            try
            {
                string setupFile = SetupFilePath;
                File.Delete(Path.ChangeExtension(setupFile, "._spi_"));
            }
            catch { }
        }

        #endregion
    };
}
