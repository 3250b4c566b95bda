using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace SharedDatabase.Tests
{
    /// <summary>
    /// Drives real forms under Xvfb: finds controls by name and answers the next modal window
    /// (a message box or a dialog) that opens while the UI thread waits in it.
    /// </summary>
    static class Ui
    {
        static readonly List<Timer> answering = new List<Timer>();

        public static T Get<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Calls answer on the next form that opens (it should close it); the returned list gets
        /// that form's caption. Without an answer the form is closed.
        /// </summary>
        public static List<string> OnNextModal(Action<Form> answer = null)
        {
            var open = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            var captions = new List<string>();
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form modal = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !open.Contains(f) && f.Visible);
                if (modal == null) return;
                timer.Stop();
                timer.Dispose();
                captions.Add(modal.Text);
                if (answer != null) answer(modal); else modal.Close();
            };
            answering.Add(timer);
            timer.Start();
            return captions;
        }

        /// <summary>
        /// Stops waiting for the modal windows that have not opened.
        /// </summary>
        public static void StopAnswering()
        {
            answering.ForEach(timer => timer.Dispose());
            answering.Clear();
        }

        /// <summary>
        /// Lets the message loop run until the condition holds or the time is up.
        /// </summary>
        public static bool WaitFor(Func<bool> condition, int milliseconds = 5000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!condition() && DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            return condition();
        }
    }
}
