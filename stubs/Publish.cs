// Stand-in for the .NET Framework's System.EnterpriseServices.Internal.Publish, whose Mono version
// throws NotImplementedException even in its constructor. It holds only the members Registerhelper
// calls: the GAC work is done by Mono's gacutil, and the COM registration is written to Mono's
// registry as regasm /codebase writes it.
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace System.EnterpriseServices.Internal
{
    public class Publish
    {
        public void GacInstall(string AssemblyPath)
        {
            Gacutil("-i \"" + AssemblyPath + "\"");
        }

        public void GacRemove(string AssemblyPath)
        {
            Gacutil("-u \"" + AssemblyName.GetAssemblyName(AssemblyPath).FullName + "\"");
        }

        public void RegisterAssembly(string AssemblyPath)
        {
            Assembly assembly = Assembly.LoadFrom(AssemblyPath);
            foreach (Type type in ComClasses(assembly))
            {
                string clsid = Clsid(type);
                string progId = Marshal.GenerateProgIdForType(type);
                using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(progId + @"\CLSID"))
                {
                    key.SetValue(null, clsid);
                }
                using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(@"CLSID\" + clsid + @"\ProgId"))
                {
                    key.SetValue(null, progId);
                }
                using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(@"CLSID\" + clsid + @"\InprocServer32"))
                {
                    key.SetValue(null, "mscoree.dll");
                    key.SetValue("Class", type.FullName);
                    key.SetValue("Assembly", assembly.FullName);
                    key.SetValue("CodeBase", assembly.CodeBase);
                }
            }
        }

        public void UnRegisterAssembly(string AssemblyPath)
        {
            foreach (Type type in ComClasses(Assembly.LoadFrom(AssemblyPath)))
            {
                Registry.ClassesRoot.DeleteSubKeyTree(Marshal.GenerateProgIdForType(type), false);
                Registry.ClassesRoot.DeleteSubKeyTree(@"CLSID\" + Clsid(type), false);
            }
        }

        // Public classes with a [Guid] that are visible to COM: ComVisible on the class, else on
        // the assembly, else visible. Mono lacks Marshal.IsTypeVisibleFromCom.
        private static IEnumerable<Type> ComClasses(Assembly assembly)
        {
            ComVisibleAttribute assemblyVisible = assembly.GetCustomAttribute<ComVisibleAttribute>();
            foreach (Type type in assembly.GetExportedTypes())
            {
                ComVisibleAttribute visible = type.GetCustomAttribute<ComVisibleAttribute>(false) ?? assemblyVisible;
                if (type.IsClass && type.IsDefined(typeof(GuidAttribute), false) && (visible == null || visible.Value))
                {
                    yield return type;
                }
            }
        }

        // The class id as regasm writes it: {GUID} in upper case.
        private static string Clsid(Type type)
        {
            return type.GUID.ToString("B").ToUpper();
        }

        private static void Gacutil(string arguments)
        {
            ProcessStartInfo start = new ProcessStartInfo("gacutil", arguments);
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            using (Process gacutil = Process.Start(start))
            {
                string output = gacutil.StandardOutput.ReadToEnd();
                gacutil.WaitForExit();
                if (gacutil.ExitCode != 0)
                {
                    throw new InvalidOperationException(output.Trim());
                }
            }
        }
    }
}
