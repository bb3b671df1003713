/*
 * Runs the registration helper on the test assembly and on a strong-named library, then checks the
 * COM registry keys, the GAC listing and the usage messages.
 */
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Xunit;

/// <summary>
/// The fixed Guid gives a known CLSID, which registration is expected to write in braces and upper
/// case.
/// </summary>
[ComVisible(true), Guid("5D1A3C2E-7B4F-4E2A-9C1D-3F6B8A0E2D71")]
public class ComSample
{
}

public class RegisterhelperTests
{
    /// <summary>
    /// Substring(6) removes the CLSID\ prefix and leaves the braced id that the ProgId's CLSID key
    /// must hold.
    /// </summary>
    const string Clsid = @"CLSID\{5D1A3C2E-7B4F-4E2A-9C1D-3F6B8A0E2D71}";

    [Fact]
    public void RegistersAndUnregistersTheComClasses()
    {
        try
        {
            Assert.Equal("", Run.Mono("Registerhelper.exe", "-i", "tests.exe"));
            // The ProgId is the full type name, which is just ComSample because the class has no
            // namespace.
            Assert.Equal(Clsid.Substring(6), Registry.ClassesRoot.OpenSubKey(@"ComSample\CLSID").GetValue(null));
            Assert.Equal("ComSample", Registry.ClassesRoot.OpenSubKey(Clsid + @"\ProgId").GetValue(null));
            RegistryKey server = Registry.ClassesRoot.OpenSubKey(Clsid + @"\InprocServer32");
            Assert.Equal("mscoree.dll", server.GetValue(null));
            Assert.Equal("ComSample", server.GetValue("Class"));
            Assert.Equal(typeof(ComSample).Assembly.FullName, server.GetValue("Assembly"));
            Assert.EndsWith("/tests.exe", (string)server.GetValue("CodeBase"));
            // A public class without a Guid must not be registered.
            Assert.Null(Registry.ClassesRoot.OpenSubKey("RegisterhelperTests"));

            Assert.Equal("", Run.Mono("Registerhelper.exe", "-u", "tests.exe"));
            Assert.Null(Registry.ClassesRoot.OpenSubKey("ComSample"));
            Assert.Null(Registry.ClassesRoot.OpenSubKey(Clsid));
        }
        finally
        {
            Registry.ClassesRoot.DeleteSubKeyTree("ComSample", false);
            Registry.ClassesRoot.DeleteSubKeyTree(Clsid, false);
        }
    }

    [Fact]
    public void InstallsAndRemovesAStrongNamedAssemblyInTheGac()
    {
        try
        {
            // -gi and -gu print nothing on success; gacutil -l then shows whether the assembly is
            // listed.
            Assert.Equal("", Run.Mono("Registerhelper.exe", "-gi", "xunit.abstractions.dll"));
            Assert.Contains("xunit.abstractions, Version=", Run.Program("gacutil", "-l xunit.abstractions"));

            Assert.Equal("", Run.Mono("Registerhelper.exe", "-gu", "xunit.abstractions.dll"));
            Assert.DoesNotContain("xunit.abstractions, Version=", Run.Program("gacutil", "-l xunit.abstractions"));
        }
        finally
        {
            Run.Program("gacutil", "-u xunit.abstractions");
        }
    }

    [Fact]
    public void WrongUsePrintsWhatIsWrong()
    {
        // tests.exe has no strong name, so the GAC install must be refused with this message.
        Assert.Contains("without a strong name", Run.Mono("Registerhelper.exe", "-gi", "tests.exe"));
        Assert.Equal("Bruk: -flags <path>\n", Run.Mono("Registerhelper.exe", "-i"));
        Assert.Contains("Gyldige flagg er: -i, -u, -gi og -gu", Run.Mono("Registerhelper.exe", "-x", "tests.exe"));
        Assert.Contains("Gyldige flagg er: -i, -u, -gi og -gu", Run.Mono("Registerhelper.exe", "-gx", "tests.exe"));
    }
}
