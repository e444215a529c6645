using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace TimeTable.Tests
{
    /// <summary>
    /// Answers the modal dialogs that a call opens, from a timer on the test's own thread: each
    /// message box's text is recorded and the box closed with MessageResult; any other dialog is
    /// handed to OnDialog, which fills it and sets its DialogResult.
    /// </summary>
    sealed class DialogAnswers : IDisposable
    {
        public readonly List<string> Messages = new List<string>();
        public DialogResult MessageResult = DialogResult.OK;
        public Action<Form> OnDialog;
        readonly Timer timer = new Timer { Interval = 50 };

        public DialogAnswers(Action<Form> onDialog = null)
        {
            OnDialog = onDialog;
            timer.Tick += Tick;
            timer.Start();
        }

        void Tick(object sender, EventArgs e)
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToArray())
            {
                FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                if (text != null)
                {
                    Messages.Add((string)text.GetValue(f));
                    f.DialogResult = MessageResult;
                }
                else if (OnDialog != null)
                    OnDialog(f);
            }
        }

        public void Dispose()
        {
            timer.Stop();
            timer.Dispose();
        }
    }
}
