/*
 * Builds a query address from the port, the escaped user name and password, and a q parameter. It
 * then reads the http open command from the registry, puts the address into it, splits off the
 * program path and starts that program directly, without the shell.
 */
using System;
using System.Diagnostics;
using Microsoft.Win32;

namespace SDDLib
{
    /// <summary>
    /// Opens addresses with the browser that the registry records as the handler of http.
    /// </summary>
    public class Defaultbrowser
    {
        public void OpenQueryUrl(string user, string pass, string url, int remotePort, string query)
        {
            UriBuilder address = new UriBuilder(url);
            address.Port = remotePort;
            address.UserName = Uri.EscapeDataString(user);
            address.Password = Uri.EscapeDataString(pass);
            address.Query = "q=" + Uri.EscapeDataString(query);

            string command = null;
            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(@"http\shell\open\command"))
            {
                if (key != null)
                {
                    command = (string)key.GetValue(null);
                }
            }
            if (string.IsNullOrEmpty(command))
            {
                throw new InvalidOperationException("Ingen standard nettleser er registrert.");
            }
            // Every %1 is replaced by the address; without one the address is appended in quotes,
            // so a bare browser.exe becomes browser.exe "address".
            command = command.Contains("%1") ? command.Replace("%1", address.Uri.AbsoluteUri) : command + " \"" + address.Uri.AbsoluteUri + "\"";

            // The program is the first word, or the first quoted part, of the command.
            int end = command.StartsWith("\"") ? command.IndexOf('"', 1) + 1 : command.IndexOf(' ');
            // end is 0 when a leading quote has no closing quote, or -1 when there is no space;
            // either way the whole command is the program.
            if (end <= 0)
            {
                end = command.Length;
            }
            ProcessStartInfo start = new ProcessStartInfo(command.Substring(0, end).Trim('"'), command.Substring(end).Trim());
            start.UseShellExecute = false;
            Process.Start(start);
        }
    }
}
