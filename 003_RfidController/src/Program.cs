/*
 * Opens one RfidController window, chosen by the class name in the first argument, or
 * FrmRfidSearch when no argument is given.
 */
using System;
using System.Windows.Forms;

namespace RfidController
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点：参数为要打开的窗体类名，无参数时打开 FrmRfidSearch
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            string name = args.Length > 0 ? args[0] : "FrmRfidSearch";
            // Passing true makes an unknown name throw here, and the type needs a parameterless
            // constructor and must be a Form.
            Type type = typeof(Program).Assembly.GetType("RfidController." + name, true);
            Application.Run((Form)Activator.CreateInstance(type));
        }
    }
}
