using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;

namespace tests
{
    // Acts for the user on the forms that a job opens: a timer closes each message box, keeping
    // its text, and hands each other form, once, to the step written for its type.
    sealed class User : IDisposable
    {
        public readonly List<string> Messages = new List<string>();
        readonly Dictionary<string, Action<Form>> steps;
        readonly HashSet<Form> seen = new HashSet<Form>();
        readonly Timer timer = new Timer { Interval = 100 };
        ExceptionDispatchInfo failure;

        public User(Dictionary<string, Action<Form>> steps)
        {
            this.steps = steps;
            timer.Tick += Tick;
            timer.Start();
        }

        void Tick(object sender, EventArgs e)
        {
            Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
            if (top == null)
                return;
            if (top.GetType().Name == "MessageBoxForm")
            {
                Messages.Add(Field<string>(top, "msgbox_text"));
                top.Close();
                return;
            }
            if (failure != null)
            {
                top.Close();
                return;
            }
            Action<Form> step;
            if (seen.Add(top) && steps.TryGetValue(top.GetType().Name, out step))
                top.BeginInvoke((Action)(() => Act(step, top)));
        }

        // Runs outside the tick, so that the timer goes on in the step's message boxes; after a
        // failure the job's forms are closed, and Dispose throws it into the test.
        void Act(Action<Form> step, Form form)
        {
            try
            {
                step(form);
            }
            catch (Exception ex)
            {
                failure = ExceptionDispatchInfo.Capture(ex);
            }
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        public static void Type(Form form, string textBox, string text)
        {
            Field<TextBox>(form, textBox).Text = text;
        }

        public static void Click(Form form, string button)
        {
            Field<Button>(form, button).PerformClick();
        }

        public void Dispose()
        {
            timer.Dispose();
            foreach (Form left in Application.OpenForms.Cast<Form>().ToArray())
                left.Dispose();
            if (failure != null)
                failure.Throw();
        }
    }
}
