/*
 * Builds a short Windows version name from Environment.OSVersion and, on request, a fuller label
 * that adds the service pack and bit width.
 */
using System;

namespace BCTMUninstaller.Helpers
{
    public class OperatingSystemInfo
    {
        /// <summary>
        /// With DisplayFullInfo false, returns only the short name such as "XP" or "7". With true
        /// and a recognized version, it returns a label such as "Windows 7 Service Pack 1 64-bit".
        /// An unrecognized version yields an empty string in both cases.
        /// </summary>
        public static String getOSInfo(bool DisplayFullInfo)
        {
            //Get Operating system information.
            OperatingSystem os = Environment.OSVersion;
            //Get version information about the os.
            Version vs = os.Version;

            //Variable to hold our return value
            String operatingSystem = "";

            // Pre-NT platforms are told apart by minor version: 0, 10 and 90 map to 95, 98 and Me.
            // 98 Second Edition is build 2222, held in the build number's low word on these platforms.
            if(os.Platform == PlatformID.Win32Windows)
            {
                //This is a pre-NT version of Windows
                switch(vs.Minor)
                {
                    case 0:
                    operatingSystem = "95";
                    break;
                    case 10:
                    if((vs.Build & 0xFFFF) == 2222)
                        operatingSystem = "98SE";
                    else
                        operatingSystem = "98";
                    break;
                    case 90:
                    operatingSystem = "Me";
                    break;
                    default:
                    break;
                }
            }
            else if(os.Platform == PlatformID.Win32NT)
            {
                // NT platforms map by major version. Major 5 is 2000 for minor 0 and XP otherwise,
                // major 6 is Vista for minor 0 and 7 for any other minor, and any major not listed
                // leaves the name empty.
                switch(vs.Major)
                {
                    case 3:
                    operatingSystem = "NT 3.51";
                    break;
                    case 4:
                    operatingSystem = "NT 4.0";
                    break;
                    case 5:
                    if(vs.Minor == 0)
                        operatingSystem = "2000";
                    else
                        operatingSystem = "XP";
                    break;
                    case 6:
                    if(vs.Minor == 0)
                        operatingSystem = "Vista";
                    else
                        operatingSystem = "7";
                    break;
                    default:

                    break;
                }
            }
            if(DisplayFullInfo)
            {
                //Make sure we actually got something in our OS check
                //We don't want to just return " Service Pack 2" or " 32-bit"
                //That information is useless without the OS version.
                if(operatingSystem != "")
                {
                    //Got something.  Let's prepend "Windows" and get more info.
                    operatingSystem = "Windows " + operatingSystem;
                    //See if there's a service pack installed.
                    if(os.ServicePack != "")
                    {
                        //Append it to the OS name.  i.e. "Windows XP Service Pack 3"
                        operatingSystem += " " + os.ServicePack;
                    }
                    //Append the OS architecture.  i.e. "Windows XP Service Pack 3 32-bit"
                    operatingSystem += " " + getOSArchitecture().ToString() + "-bit";
                }
            }
            //Return the information we've gathered.
            return operatingSystem;
        }

        /// <summary>
        /// Returns 32 when PROCESSOR_ARCHITECTURE is missing, empty, or starts with x86 in any
        /// letter case, and 64 for anything else, such as AMD64. A 32-bit process on 64-bit
        /// Windows sees x86 there, so PROCESSOR_ARCHITEW6432, which only such a process has, is
        /// read first.
        /// </summary>
        private static int getOSArchitecture()
        {
            string pa = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432") ?? Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE");
            return ((String.IsNullOrEmpty(pa) || String.Compare(pa, 0, "x86", 0, 3, true) == 0)) ? 32 : 64;
        }
    }
}
