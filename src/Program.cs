/*
 * Runs one WinLockLess form in a single-threaded apartment message loop until that loop ends.
 */
[assembly: System.Reflection.AssemblyVersion("1.0")]

namespace WindowsFormsApplication1
{
    using System;
    using System.Windows.Forms;

    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Application.Run(new WinLockLess());
        }
    }
}
