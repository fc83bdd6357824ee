using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LANNOLOR.SetupEditorEx.Gui.Tests
{
    /// <summary>Test helpers: shown forms, pumped messages and closed modal dialogs.</summary>
    internal static class UI
    {
        /// <summary>Shows a form holding the control, lets it lay out, and returns the form.</summary>
        public static Form Show(Control control, int width = 600, int height = 400)
        {
            var form = new Form { Width = width, Height = height, ShowInTaskbar = false };
            control.Dock = DockStyle.Fill;
            form.Controls.Add(control);
            form.Show();
            Pump();
            return form;
        }

        public static void Pump()
        {
            for (int i = 0; i < 5; i++)
                Application.DoEvents();
        }

        /// <summary>Pumps messages until the condition holds or the time runs out.</summary>
        public static bool WaitFor(Func<bool> condition, int milliseconds = 15000)
        {
            var until = DateTime.Now.AddMilliseconds(milliseconds);
            while (!condition())
            {
                if (DateTime.Now > until)
                    return false;
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            return true;
        }

        /// <summary>
        /// Runs the action while a timer answers every modal form that opens (a message box or a
        /// dialog): answer gets the form and closes it. Returns the texts of the forms answered.
        /// </summary>
        public static List<string> AnswerDialogs(Action action, Action<Form> answer = null)
        {
            var seen = new List<string>();
            var before = Application.OpenForms.Cast<Form>().ToList();
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Except(before).Where(f => f.Modal).ToList())
                    {
                        // Mono's message box draws its text itself: read it from the form.
                        var text = form.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                        seen.Add(form.Text + "|" + (text == null ? "" : text.GetValue(form) + "|") + string.Join("|", AllControls(form).Select(c => c.Text)));
                        if (answer != null)
                            answer(form);
                        else
                            form.Close();
                    }
                };
                timer.Start();
                action();
            }
            return seen;
        }

        /// <summary>Runs the action with the user units (LANNOLOR_EUM_USER_UNITS) set, then restores them.</summary>
        public static void WithUserUnits(string units, Action action)
        {
            string saved = Environment.GetEnvironmentVariable("LANNOLOR_EUM_USER_UNITS");
            Environment.SetEnvironmentVariable("LANNOLOR_EUM_USER_UNITS", units);
            try { action(); }
            finally { Environment.SetEnvironmentVariable("LANNOLOR_EUM_USER_UNITS", saved); }
        }

        public static IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control child in AllControls(c))
                    yield return child;
            }
        }
    }
}
