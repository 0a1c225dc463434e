using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace Prisavex.Ralnevio.Tests
{
    /// <summary>
    /// Answers the modal dialogs a view opens, in order, as a user would: each answer gets the
    /// dialog (a message box or a form) and closes it. The texts of the message boxes are kept.
    /// </summary>
    public class Dialogs : IDisposable
    {
        private readonly Queue<Action<Form>> answers = new Queue<Action<Form>>();
        private readonly List<Form> seen = new List<Form>();
        private readonly Timer timer = new Timer();
        public readonly List<string> Texts = new List<string>();

        public Dialogs(params Action<Form>[] answers)
        {
            foreach (Action<Form> answer in answers)
                this.answers.Enqueue(answer);
            timer.Interval = 50;
            timer.Tick += delegate
            {
                foreach (Form form in new List<Form>(OpenForms()))
                    if (form.Modal && form.Visible && !seen.Contains(form))
                    {
                        seen.Add(form);
                        FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        Texts.Add(text != null ? (string)text.GetValue(form) : form.Text);
                        Action<Form> answer = this.answers.Count > 0 ? this.answers.Dequeue() : Answer(DialogResult.Cancel);
                        // After the tick returns, so that a dialog the answer opens is answered too.
                        form.BeginInvoke(answer, form);
                    }
            };
            timer.Start();
        }

        private static IEnumerable<Form> OpenForms()
        {
            foreach (Form form in Application.OpenForms)
                yield return form;
        }

        /// <summary>
        /// Closes the dialog with result (a message box's button).
        /// </summary>
        public static Action<Form> Answer(DialogResult result)
        {
            return delegate(Form form) { form.DialogResult = result; };
        }

        public void Dispose()
        {
            timer.Stop();
            timer.Dispose();
        }

        /// <summary>
        /// The control of type T inside root.
        /// </summary>
        public static T Find<T>(Control root) where T : Control
        {
            foreach (Control control in root.Controls)
            {
                if (control is T)
                    return (T)control;
                T inner = Find<T>(control);
                if (inner != null)
                    return inner;
            }
            return null;
        }

        /// <summary>
        /// The control named name inside root.
        /// </summary>
        public static Control Named(Control root, string name)
        {
            return root.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// A shown form hosting control, for the views that need a window.
        /// </summary>
        public static Form Host(Control control)
        {
            Form form = new Form();
            form.Size = new System.Drawing.Size(1000, 600);
            control.Dock = DockStyle.Fill;
            form.Controls.Add(control);
            form.Show();
            Application.DoEvents();
            return form;
        }
    }
}
