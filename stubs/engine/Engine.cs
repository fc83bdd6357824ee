// Stand-in for the simulation engine that LannolorEngineSimpleLauncher starts, written from the
// launcher and the run log view. Arguments: any extra arguments, then the setup file name (the
// working folder is the setup file's folder). The setup file may hold lines "Steps = n" (default 10),
// "StepMilliseconds = n" (default 250) and "Signal = name". Each step appends a line to <setup>.log
// and STATUS (simulated time), COMSPD (simulated seconds per real second), PROGRE (0-1000) and
// MESSAG lines to <setup>._spi_, flushed at once and shared for reading. The run stops early when
// <setup>._kill_ appears; after a full run the named signal, if any, is written as a SIGNAL line.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;

namespace LANNOLOR.EngineStub
{
    internal static class Engine
    {
        private const int StepSimulatedSeconds = 600;

        private static int Main(string[] args)
        {
            if (args.Length == 0 || !File.Exists(args[args.Length - 1]))
            {
                Console.Error.WriteLine("Setup file missing");
                return 2;
            }

            string setup = Path.GetFullPath(args[args.Length - 1]);
            Dictionary<string, string> settings = ReadSettings(setup);
            int steps = GetInt(settings, "Steps", 10);
            int stepMilliseconds = GetInt(settings, "StepMilliseconds", 250);
            string signal;
            settings.TryGetValue("Signal", out signal);

            string killFile = Path.ChangeExtension(setup, "._kill_");
            DateTime simStart = new DateTime(2000, 1, 1);
            Stopwatch watch = Stopwatch.StartNew();

            using (StreamWriter log = OpenShared(Path.ChangeExtension(setup, ".log")))
            using (StreamWriter spi = OpenShared(Path.ChangeExtension(setup, "._spi_")))
            {
                log.WriteLine("Simulation of " + Path.GetFileName(setup) + " started with " + steps + " time steps");
                log.Flush();

                for (int step = 1; step <= steps; step++)
                {
                    Thread.Sleep(stepMilliseconds);
                    if (File.Exists(killFile))
                    {
                        log.WriteLine("Simulation stopped by user at time step " + (step - 1));
                        log.Flush();
                        return 1;
                    }

                    double simSeconds = (double)step * StepSimulatedSeconds;
                    log.WriteLine("Time step " + step + " of " + steps + " done");
                    spi.WriteLine("STATUS " + simStart.AddSeconds(simSeconds).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
                    spi.WriteLine("COMSPD " + (simSeconds / Math.Max(watch.Elapsed.TotalSeconds, 0.001)).ToString("F1", CultureInfo.InvariantCulture));
                    spi.WriteLine("PROGRE " + (step * 1000 / steps));
                    spi.WriteLine("MESSAG Time step " + step + " of " + steps);
                    log.Flush();
                    spi.Flush();
                }

                log.WriteLine("Simulation completed");
                log.Flush();
                if (!string.IsNullOrEmpty(signal))
                {
                    spi.WriteLine("SIGNAL " + signal);
                    spi.Flush();
                }
            }
            return 0;
        }

        private static StreamWriter OpenShared(string path)
        {
            return new StreamWriter(new FileStream(path, FileMode.Append, FileAccess.Write, FileShare.ReadWrite | FileShare.Delete));
        }

        private static Dictionary<string, string> ReadSettings(string setup)
        {
            var settings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string line in File.ReadAllLines(setup))
            {
                int eq = line.IndexOf('=');
                if (eq > 0)
                    settings[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
            }
            return settings;
        }

        private static int GetInt(Dictionary<string, string> settings, string key, int fallback)
        {
            string text;
            int value;
            return settings.TryGetValue(key, out text) && int.TryParse(text, out value) ? value : fallback;
        }
    }
}
