/*
 * Reads an input string, a mode and a key from registry values, turns escape tokens back into
 * characters, then encrypts or decrypts the input and writes the result, prefixed with "cardNo":,
 * into the value des2.
 */
using System;
using Microsoft.Win32;

namespace des
{
    class Program
    {
        static void Main(string[] args)
        {
            RegistryKey software = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Obterel", true);
            string wdes1 = software.GetValue("des1").ToString();
            string type = software.GetValue("sType").ToString();
            string key = software.GetValue("sKey").ToString();
            // Each token is replaced by one character, for example %2A becomes {.
            wdes1 = wdes1.Replace("%2B", "+");
            wdes1 = wdes1.Replace("%2A", "{");
            wdes1 = wdes1.Replace("%2C","}");
            wdes1 = wdes1.Replace("%2D", "\"");
            // Any sType other than "En" takes the decrypt branch.
            if (type=="En")
            {
            software.SetValue("des2", ("\"cardNo\":" + dessrvitem.Encode(wdes1, key)));
            }
            else
            {
                software.SetValue("des2", ("\"cardNo\":" + dessrvitem.Decode(wdes1, key)));
            }
            software.Close();
        }
    }
}
