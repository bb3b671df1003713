/*
 * Runs the scheme installer three times: without install keys it writes nothing, with them it
 * writes the outlook class, and a third run reports the class already present.
 */
using Microsoft.Win32;
using Xunit;

public class Outlook2007SchemeTests
{
    [Fact]
    public void AddsTheSchemeOnceOutlook2007IsFound()
    {
        try
        {
            Assert.Contains("Fant ikke Outlook 2007 installert.", Run.Mono("Outlook2007Scheme.exe"));
            Assert.Null(Registry.ClassesRoot.OpenSubKey("outlook"));

            // Before the second run, the per-user 12.0 key and the machine InstallRoot Path both
            // exist.
            Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Office\12.0\Outlook").Close();
            using (var root = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Office\12.0\Outlook\InstallRoot"))
                root.SetValue("Path", @"C:\Office12\");

            Assert.Contains("Outlook 2007 scheme er nå lagt til", Run.Mono("Outlook2007Scheme.exe"));
            Assert.Equal("", Registry.ClassesRoot.OpenSubKey("outlook").GetValue("URL Protocol"));
            // The command is the Path followed by Outlook.exe in quotes, then /select and a quoted
            // %1.
            Assert.Equal("\"C:\\Office12\\Outlook.exe\" /select \"%1\"",
                Registry.ClassesRoot.OpenSubKey(@"outlook\shell\open\command").GetValue(null));

            Assert.Contains("Outlook scheme allerede installert..", Run.Mono("Outlook2007Scheme.exe"));
        }
        finally
        {
            // These deletions run even after a failed assertion, so later runs start without these
            // keys.
            Registry.ClassesRoot.DeleteSubKeyTree("outlook", false);
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\Microsoft\Office\12.0", false);
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Microsoft\Office\12.0", false);
        }
    }
}
