using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

// The forms share one X display and the tests share the reader stand-ins: one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Drives the program's forms as a user would: the form's own controls and handlers, with the
    /// window's messages pumped while the form works.
    /// </summary>
    static class Ui
    {
        const BindingFlags Own = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

        /// <summary>A control or component of the form, by its field name in the designer code.</summary>
        public static T Get<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, Own).GetValue(form);
        }

        /// <summary>The text of the form's status strip label (tssl_Stat).</summary>
        public static string Status(Form form)
        {
            return Get<ToolStripStatusLabel>(form, "tssl_Stat").Text;
        }

        /// <summary>Calls one of the form's own methods, e.g. a handler the designer wired to an event.</summary>
        public static void Call(object form, string method, params object[] args)
        {
            form.GetType().GetMethod(method, Own).Invoke(form, args);
        }

        /// <summary>Pumps the window's messages until the condition holds; false on timeout.</summary>
        public static bool Until(Func<bool> done, int ms = 10000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (!done())
            {
                if (DateTime.Now > end) return false;
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Application.DoEvents();
            return true;
        }

        /// <summary>
        /// Answers the next file dialog the way a user does: the file name stands in the dialog and
        /// its Save/Open button is pressed, so the dialog hands the file on as ShowDialog returns.
        /// </summary>
        public static void AnswerFileDialog(FileDialog dialog, string file)
        {
            dialog.FileName = file;
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += delegate
            {
                Form open = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                Button ok = open == null ? null : All(open).OfType<Button>()
                    .FirstOrDefault(b => b.Text.Replace("&", "") == "Save" || b.Text.Replace("&", "") == "Open");
                if (ok == null) return;
                timer.Stop();
                ok.PerformClick();
            };
            timer.Start();
        }

        static IEnumerable<Control> All(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control g in All(c)) yield return g;
            }
        }
    }
}
