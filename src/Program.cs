/*
 * Launches the bundled windowless Python on the qrt_downloader module, passing the caller's
 * arguments through re-quoted; it returns without waiting unless --quit is given.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Linq;
using System.Text.RegularExpressions;

internal static class Program {
    [STAThread]
    private static int Main(string[] args) {
        string baseDir = AppDomain.CurrentDomain.BaseDirectory;
        string python = Path.Combine(baseDir, "runtime", "python", "pythonw.exe");
        string app = Path.Combine(baseDir, "app");
        // Exits with code 1 after an error box if either the interpreter or the package folder is
        // missing.
        if (!File.Exists(python) || !Directory.Exists(Path.Combine(app, "qrt_downloader"))) {
            MessageBox.Show("A instalação do QRT Downloader está incompleta. Instale de novo.", "QRT Downloader", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return 1;
        }
        string arguments = string.Join(" ", args.Select(Quote));
        // -B stops Python writing bytecode files; -m runs the package as a module.
        var psi = new ProcessStartInfo(python, "-B -m qrt_downloader " + arguments) {
            WorkingDirectory = app,
            UseShellExecute = false,
            CreateNoWindow = true
        };
        // Puts the child Python into UTF-8 mode.
        psi.EnvironmentVariables["PYTHONUTF8"] = "1";
        using (var process = Process.Start(psi)) {
            if (args.Contains("--quit")) {
                // Waits at most 15 seconds, then returns 0 whether or not the child has exited.
                process.WaitForExit(15000);
            }
        }
        return 0;
    }

    private static string Quote(string arg) {
        // An empty argument is quoted too, or it would vanish from the command line.
        if (arg.Length > 0 && arg.IndexOfAny(new[] {' ', '\t', '"'}) < 0) {
            return arg;
        }
        // Backslashes before a quote are doubled before quotes are escaped, so x\"y becomes
        // "x\\\"y" and stays one literal argument.
        // So are backslashes at the end: a b\ becomes "a b\\".
        return "\"" + Regex.Replace(arg, @"(\\*)(""|\z)", "$1$1$2").Replace("\"", "\\\"") + "\"";
    }
}
