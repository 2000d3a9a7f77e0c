/*
 * A temporary folder for one test, with the current user's desktop, ApplicationData,
 * LocalApplicationData and the sc.exe stand-in's services pointed into it, and the registry keys
 * that the uninstaller reads removed again when the test ends. Tests run one at a time, since they
 * share those keys and variables.
 */
using System;
using System.IO;
using System.Text;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BCTMUninstaller.Tests
{
    sealed class Sandbox : IDisposable
    {
        public const string ProdId = "{BC-TEST-PRODUCT}", ProdCode = "BCTESTPRODUCTCODE";
        public const string Uninstall = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\";
        public const string Products = @"Software\Microsoft\Installer\Products\";

        public readonly string Root = Path.Combine(Path.GetTempPath(), "bctm-" + Guid.NewGuid().ToString("N"));

        public Sandbox()
        {
            Directory.CreateDirectory(Root);
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", Path.Combine(Root, "Desktop"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Root, "config"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Root, "data"));
            Environment.SetEnvironmentVariable("SC_SERVICES_DIR", Directory.CreateDirectory(Path.Combine(Root, "services")).FullName);
        }

        public string PathOf(string relative)
        {
            return Path.Combine(Root, relative);
        }

        /// <summary>Writes a file under Root, making its folders, and returns its full path.</summary>
        public string Write(string relative, string content = "")
        {
            string path = PathOf(relative);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, content);
            return path;
        }

        /// <summary>Writes a Shell Link file whose LinkInfo holds target as its local base path.</summary>
        public string Shortcut(string relative, string target)
        {
            string path = Write(relative);
            byte[] local = Encoding.UTF8.GetBytes(target + "\0");
            using(BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                w.Write(0x4C);
                w.Write(new Guid("00021401-0000-0000-C000-000000000046").ToByteArray());
                w.Write(0x02); // HasLinkInfo
                w.Write(new byte[0x4C - 24]);
                // LinkInfo: size, header size, VolumeIDAndLocalBasePath, VolumeID, base path, network, suffix
                int[] linkInfo = { 0x1C + local.Length + 1, 0x1C, 1, 0, 0x1C, 0, 0x1C + local.Length };
                foreach(int field in linkInfo)
                    w.Write(field);
                w.Write(local);
                w.Write((byte)0);
            }
            return path;
        }

        public string Pin(string place, string program)
        {
            return Write(@"config/Microsoft/Internet Explorer/Quick Launch/User Pinned/" + place + "/" + program + ".lnk");
        }

        public static void SetValue(RegistryKey root, string key, string name, string value)
        {
            using(RegistryKey k = root.CreateSubKey(key))
                k.SetValue(name, value);
        }

        public static bool KeyExists(RegistryKey root, string key)
        {
            using(RegistryKey k = root.OpenSubKey(key))
                return k != null;
        }

        public void Dispose()
        {
            foreach(string key in new[] { "BeyondCharts", "GPS", Products + ProdCode })
                Registry.CurrentUser.DeleteSubKeyTree(key, false);
            foreach(string key in new[] { Uninstall + ProdId, Uninstall.Replace(@"SOFTWARE\", @"SOFTWARE\Wow6432Node\") + ProdId })
                Registry.LocalMachine.DeleteSubKeyTree(key, false);
            Directory.Delete(Root, true);
        }
    }
}
