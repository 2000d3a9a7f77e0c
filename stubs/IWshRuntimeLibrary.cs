/*
 * Stand-in for Windows Script Host's shortcut objects (the IWshRuntimeLibrary interop assembly),
 * which only Windows has. It holds just what the uninstaller calls: CreateShortcut on an existing
 * .lnk file, and the shortcut's TargetPath, read from the file in the Shell Link binary format (the
 * LinkInfo's local base path joined with its common path suffix). A link that holds no LinkInfo
 * with a local path gives an empty TargetPath. Nothing is ever written.
 */
using System;
using System.IO;
using System.Text;

namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string TargetPath { get; }
    }

    public class WshShell
    {
        public object CreateShortcut(string PathLink)
        {
            return new WshShortcut(File.ReadAllBytes(PathLink));
        }
    }

    class WshShortcut : IWshShortcut
    {
        const uint HasLinkTargetIDList = 0x01, HasLinkInfo = 0x02, VolumeIDAndLocalBasePath = 0x01;

        public string TargetPath { get; private set; }

        public WshShortcut(byte[] link)
        {
            TargetPath = string.Empty;
            uint linkFlags = BitConverter.ToUInt32(link, 0x14);
            int offset = 0x4C;
            if((linkFlags & HasLinkTargetIDList) != 0)
                offset += 2 + BitConverter.ToUInt16(link, offset);
            if((linkFlags & HasLinkInfo) == 0)
                return;

            // LinkInfo: size, header size, flags, then the offsets of its parts from its own start.
            uint linkInfoFlags = BitConverter.ToUInt32(link, offset + 8);
            if((linkInfoFlags & VolumeIDAndLocalBasePath) == 0)
                return;
            int localBasePath = offset + BitConverter.ToInt32(link, offset + 16);
            int commonPathSuffix = offset + BitConverter.ToInt32(link, offset + 24);
            TargetPath = ReadString(link, localBasePath) + ReadString(link, commonPathSuffix);
        }

        // A NUL-terminated string in the system code page.
        static string ReadString(byte[] link, int start)
        {
            int end = Array.IndexOf(link, (byte)0, start);
            return Encoding.Default.GetString(link, start, end - start);
        }
    }
}
