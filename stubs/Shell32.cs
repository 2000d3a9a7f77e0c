/*
 * Plain stand-in for the Windows shell's automation objects (the Shell32 interop assembly), which
 * only Windows has. It holds just what the uninstaller calls to unpin a program. Pins are kept as
 * Windows keeps them: a shortcut named after the program in
 * <ApplicationData>\Microsoft\Internet Explorer\Quick Launch\User Pinned\TaskBar (or \StartMenu).
 * An item lists an unpin verb for each place it is pinned, and DoIt deletes that pin.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Shell32
{
    public class Shell
    {
        // Null when the folder does not exist, as the shell answers.
        public Folder NameSpace(object vDir)
        {
            string path = vDir.ToString();
            return Directory.Exists(path) ? new Folder(path) : null;
        }
    }

    public class Folder
    {
        readonly string path;

        public Folder(string path)
        {
            this.path = path;
        }

        // Null when no such file is in the folder; the name may hold a sub-folder.
        public FolderItem ParseName(string bName)
        {
            string file = Path.Combine(path, bName);
            return File.Exists(file) ? new FolderItem(file) : null;
        }
    }

    public class FolderItem
    {
        readonly string name;

        public FolderItem(string file)
        {
            name = Path.GetFileNameWithoutExtension(file.Replace('\\', Path.DirectorySeparatorChar));
        }

        public FolderItemVerbs Verbs()
        {
            FolderItemVerbs verbs = new FolderItemVerbs();
            AddUnpin(verbs, "TaskBar", "Unpin from tas&kbar");
            AddUnpin(verbs, "StartMenu", "Unpin from Start Men&u");
            return verbs;
        }

        void AddUnpin(FolderItemVerbs verbs, string place, string verbName)
        {
            string pin = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                "Microsoft", "Internet Explorer", "Quick Launch", "User Pinned", place, name + ".lnk");
            if(File.Exists(pin))
                verbs.Add(new FolderItemVerb(verbName, pin));
        }
    }

    public class FolderItemVerbs : List<FolderItemVerb>
    {
    }

    public class FolderItemVerb
    {
        readonly string pin;

        public FolderItemVerb(string name, string pin)
        {
            Name = name;
            this.pin = pin;
        }

        public string Name { get; private set; }

        public void DoIt()
        {
            File.Delete(pin);
        }
    }
}
