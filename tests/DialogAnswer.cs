using System;
using System.Windows.Forms;

namespace Prisavex.Ralnevio.Tests
{
    /// <summary>
    /// Answers the next modal dialog the program opens, as a user would: types into its text box
    /// and clicks the button with the given text.
    /// </summary>
    public class DialogAnswer : IDisposable
    {
        private readonly Timer timer = new Timer();

        public DialogAnswer(string buttonText, string typed)
        {
            timer.Interval = 100;
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms)
                {
                    if (!form.Modal)
                        continue;
                    Button button = null;
                    foreach (Control control in form.Controls)
                    {
                        if (control is TextBox && typed != null)
                            control.Text = typed;
                        if (control is Button && control.Text.Contains(buttonText))
                            button = (Button)control;
                    }
                    if (button != null)
                    {
                        timer.Stop();
                        button.PerformClick();
                        return;
                    }
                }
            };
            timer.Start();
        }

        public void Dispose()
        {
            timer.Stop();
            timer.Dispose();
        }
    }
}
