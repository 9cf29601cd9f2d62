// Stand-in for the Windows Script Host COM library (IWshRuntimeLibrary), which Mono does not have.
// Written from WinLockLess's callers (exinit, comprobarshortcut); on Windows the real COM reference
// is used instead. A "shortcut" here is a plain text file: the target on its first line,
// then the description and the icon location.
namespace IWshRuntimeLibrary
{
    using System.IO;

    public interface IWshShortcut
    {
        string TargetPath { get; set; }

        string Description { get; set; }

        string IconLocation { get; set; }

        void Save();
    }

    public class WshShell
    {
        public object CreateShortcut(string PathLink)
        {
            return new WshShortcut(PathLink);
        }
    }

    internal class WshShortcut : IWshShortcut
    {
        private readonly string fullName;

        public WshShortcut(string fullName)
        {
            this.fullName = fullName;
            this.TargetPath = "";
            if (File.Exists(fullName))
            {
                this.TargetPath = File.ReadAllText(fullName).Split('\n')[0].TrimEnd('\r');
            }
        }

        public string TargetPath { get; set; }

        public string Description { get; set; }

        public string IconLocation { get; set; }

        public void Save()
        {
            File.WriteAllLines(this.fullName, new string[] { this.TargetPath, this.Description, this.IconLocation });
        }
    }
}
