using System.Reflection;
using Microsoft.Win32;
using Xunit;

// The programs share the registry key, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace tests
{
    // The registry key through which the calling program drives des.exe and GetToken.exe.
    static class Obterel
    {
        const string KeyPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Obterel";

        public static void Set(params string[] namesAndValues)
        {
            using (var key = Registry.LocalMachine.CreateSubKey(KeyPath))
            {
                for (int i = 0; i < namesAndValues.Length; i += 2)
                    key.SetValue(namesAndValues[i], namesAndValues[i + 1]);
            }
        }

        public static string Get(string name)
        {
            using (var key = Registry.LocalMachine.OpenSubKey(KeyPath))
                return key.GetValue(name, "").ToString();
        }

        public static void RunMain(Assembly program, string typeName)
        {
            program.GetType(typeName).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic)
                .Invoke(null, new object[] { new string[0] });
        }
    }
}
