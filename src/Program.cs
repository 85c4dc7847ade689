using System;
using System.Windows.Forms;

namespace GalriRex
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            // Creating AX1.AX2 checks the licence file, before any window.
            AX1 licence = AX1.AX2;

            Application.Run(new MainForm());
        }
    }
}
