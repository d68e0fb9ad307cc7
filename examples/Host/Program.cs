using System;
using System.IO;
using Lanvitro.Presentation;

namespace Host
{
    /// <summary>
    /// Does what the desktop host does: points the plug-in at its settings file, then opens the
    /// dashboard. Usage: Host.exe path/to/Lanvitro.ini
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            IniFileMethods.INIFile = Path.GetFullPath(args.Length > 0 ? args[0] : "Lanvitro.ini");
            new BrowserLoader().LoadBrowser(string.Empty);
        }
    }
}
