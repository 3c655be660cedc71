/*
 * Entry point: runs the CommUI form's message loop on an STA thread.
 */
using System;
using System.Windows.Forms;

namespace PMU_Comm_UI_cs
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new CommUI());
        }
    }
}
