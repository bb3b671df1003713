/*
 * Detects Outlook 2007 through the registry and, if found, registers an "outlook" URL protocol
 * under HKEY_CLASSES_ROOT that opens links in Outlook.exe. Detection needs both the per-user
 * Office 12.0 Outlook key and the machine-wide InstallRoot key, whose Path builds the launch
 * command. An existing "outlook" key is never changed.
 */
using System;
using Microsoft.Win32;

namespace Outlook2007Scheme
{
    class Program
    {
        static void Main(string[] args)
        {
            string version = string.Empty;
            string outlookPath = @"";

            Console.WriteLine("------------------------------------");
            Console.WriteLine("|    Outlook 2007 scheme fixer     |");
            Console.WriteLine("------------------------------------");
            Console.WriteLine("");

            Console.Write("Leter etter Outlook 2007 ");
            // Check to see if Outlook 2007 is installed
            const string officeKey = @"Software\Microsoft\Office";

            RegistryKey outlook2007 = Registry.CurrentUser.OpenSubKey(officeKey + @"\12.0\Outlook", true);
            if (outlook2007 != null)
            {
                version = "2007";
                outlook2007 = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Office\12.0\Outlook\InstallRoot");
                if (outlook2007 != null)
                {
                    // Path is joined to "Outlook.exe" with no separator, so it must end in a
                    // backslash; a missing value yields just "Outlook.exe".
                    outlookPath = outlook2007.GetValue("Path") + "Outlook.exe";
                }
                else
                {
                    // Without InstallRoot there is no executable path, so the user key alone does
                    // not count as installed.
                    version = string.Empty;
                }
            }
            
            if (!version.Equals(string.Empty))
            {
                Console.Write("--> Fant Outlook 2007\n\n");

                RegistryKey outlookLink = Registry.ClassesRoot.OpenSubKey("outlook");
                // Only the key's presence is checked, so an existing but incomplete registration
                // stays as it is.
                if (outlookLink == null)
                {
                    outlookLink = Registry.ClassesRoot.CreateSubKey("outlook");
                    outlookLink.SetValue("URL Protocol", "");
                    outlookLink = outlookLink.CreateSubKey("DefaultIcon");
                    // The variable now points at DefaultIcon, so the protocol root is reopened
                    // writable to put shell\open\command under it.
                    outlookLink = Registry.ClassesRoot.OpenSubKey("outlook", true);
                    outlookLink = outlookLink.CreateSubKey("shell");
                    outlookLink = outlookLink.CreateSubKey("open");
                    outlookLink = outlookLink.CreateSubKey("command");
                    // A null name sets the key's default value: for path C:\X\Outlook.exe the
                    // command becomes "C:\X\Outlook.exe" /select "%1", with %1 replaced by the
                    // clicked link.
                    outlookLink.SetValue(null, "\"" + outlookPath + @""" /select ""%1""");
                    Console.WriteLine("Outlook 2007 scheme er nå lagt til");
                }
                else
                {
                    Console.WriteLine("Outlook scheme allerede installert..");
                }
            }
            else
            {
                Console.Write("--> Fant ikke Outlook 2007 installert.\n\n");
            }

            Console.WriteLine("");
            Console.WriteLine("");
        }
    }
}
