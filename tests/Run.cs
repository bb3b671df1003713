using System.Diagnostics;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Run
{
    // Starts a built program under Mono, as its users do, and returns what it printed.
    public static string Mono(string exe, params string[] args)
    {
        return Program("mono", "\"" + exe + "\" " + string.Join(" ", args));
    }

    public static string Program(string file, string arguments)
    {
        var start = new ProcessStartInfo(file, arguments) { UseShellExecute = false, RedirectStandardOutput = true };
        using (var p = Process.Start(start))
        {
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return output;
        }
    }
}
