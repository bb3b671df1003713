/*
 * Exposes typed settings, each of which reads or writes one named value under a per-program key in
 * the current user's hive. Every access opens the key afresh and closes it again. Reads fall back
 * to the property's default when the key or the value is missing, and writes create the key first.
 */
using System;
using Microsoft.Win32;

namespace SDDLib
{
    /// <summary>
    /// A program's settings under HKCU\Software\melnefen\&lt;name&gt;, each kept as a value of its own
    /// name; a value not stored yet reads as its default.
    /// </summary>
    public class RegistryWrapper
    {
        private string keyName;

        public RegistryWrapper(string name)
        {
            keyName = @"Software\melnefen\" + name;
        }

        public int XPos
        {
            // Convert.ToInt32 accepts the stored DWORD or a numeric string; a non-numeric string
            // throws FormatException.
            get { return Convert.ToInt32(Get("XPos", 200)); }
            set { Set("XPos", value); }
        }

        public int YPos
        {
            get { return Convert.ToInt32(Get("YPos", 200)); }
            set { Set("YPos", value); }
        }

        public bool ShowWidget
        {
            // SetValue stores a bool as the string True or False, which Convert.ToBoolean parses
            // back.
            get { return Convert.ToBoolean(Get("ShowWidget", true)); }
            set { Set("ShowWidget", value); }
        }

        public bool IsLocked
        {
            get { return Convert.ToBoolean(Get("IsLocked", false)); }
            set { Set("IsLocked", value); }
        }

        public bool AutoComplete
        {
            get { return Convert.ToBoolean(Get("AutoComplete", true)); }
            set { Set("AutoComplete", value); }
        }

        // http://example.com is what the widget treats as not configured.
        public string URL
        {
            get { return (string)Get("URL", "http://example.com"); }
            set { Set("URL", value); }
        }

        public string User
        {
            // The cast throws if the value was stored with a non-string registry type.
            get { return (string)Get("User", ""); }
            set { Set("User", value); }
        }

        public string Pass
        {
            get { return (string)Get("Pass", ""); }
            set { Set("Pass", value); }
        }

        public int RemotePort
        {
            get { return Convert.ToInt32(Get("RemotePort", 80)); }
            set { Set("RemotePort", value); }
        }

        private object Get(string name, object defaultValue)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(keyName))
            {
                // GetValue's default covers a missing value, and the null check covers a missing
                // key.
                return key == null ? defaultValue : key.GetValue(name, defaultValue);
            }
        }

        private void Set(string name, object value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(keyName))
            {
                key.SetValue(name, value);
            }
        }
    }
}
