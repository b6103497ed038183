// Stands in for the user at the screen, so the examples and the tests run under Xvfb: it answers
// the modal dialogs of a run from answer lines, and prints what each dialog shows.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Examples
{
    /// <summary>
    /// An answer line is "FormClass: step; step; ...", a step being "name=text" (types the text
    /// into the control), "check name", "click name" or "close" (closes the dialog with Cancel).
    /// The answers for a dialog class are used in the order given, one each time a dialog of that
    /// class waits for input; a dialog with no answer left gets Enter (its AcceptButton, or OK).
    /// Create it on the thread that shows the dialogs: its timer ticks in their message loops.
    /// </summary>
    public sealed class DialogAnswerer : IDisposable
    {
        private readonly Dictionary<string, Queue<Action<Form>>> answers = new Dictionary<string, Queue<Action<Form>>>();
        private readonly Timer timer = new Timer { Interval = 150 };
        private readonly Action<string> print;
        private Form waiting;

        public DialogAnswerer(Action<string> print)
        {
            // Mono's WCF client hands a reply to the calling thread's synchronization context;
            // with WinForms' context on a thread that waits in a service call, the reply waits for
            // the call's timeout. Without a context it is handed on by the thread pool.
            WindowsFormsSynchronizationContext.AutoInstall = false;
            this.print = print;
            timer.Tick += delegate { AnswerWaitingDialog(); };
            timer.Start();
        }

        /// <summary>
        /// Each dialog answered, as "FormClass: the texts it showed".
        /// </summary>
        public List<string> Seen { get; } = new List<string>();

        public void Add(string answer)
        {
            string[] parts = answer.Split(new[] { ':' }, 2);
            string[] steps = parts[1].Split(';').Select(s => s.Trim()).Where(s => s.Length > 0).ToArray();
            Add(parts[0].Trim(), form => Array.ForEach(steps, step => Do(form, step)));
        }

        /// <summary>
        /// Adds an answer given as code, run with the dialog on its thread.
        /// </summary>
        public void Add(string formClass, Action<Form> answer)
        {
            if (!answers.ContainsKey(formClass))
            {
                answers[formClass] = new Queue<Action<Form>>();
            }
            answers[formClass].Enqueue(answer);
        }

        public void Dispose()
        {
            timer.Dispose();
        }

        /// <summary>
        /// Answers the topmost modal dialog once it has waited a whole tick. The answer runs
        /// through BeginInvoke, outside the tick, so the dialogs it opens get answered in turn.
        /// </summary>
        private void AnswerWaitingDialog()
        {
            Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal);
            if (top == null || top != waiting)
            {
                waiting = top;
                return;
            }
            waiting = null;

            string seen = top.GetType().Name + ": " + Describe(top);
            Seen.Add(seen);
            print("dialog " + seen);
            Queue<Action<Form>> queue;
            Action<Form> answer = answers.TryGetValue(top.GetType().Name, out queue) && queue.Count > 0 ? queue.Dequeue() : PressEnter;
            top.BeginInvoke(answer, top);
        }

        private static void PressEnter(Form form)
        {
            if (form.AcceptButton != null)
            {
                form.AcceptButton.PerformClick();
            }
            else
            {
                form.DialogResult = DialogResult.OK;
            }
        }

        private static void Do(Form form, string step)
        {
            int equals = step.IndexOf('=');
            if (step == "close")
            {
                form.DialogResult = DialogResult.Cancel;
            }
            else if (equals > 0)
            {
                Find(form, step.Substring(0, equals)).Text = step.Substring(equals + 1);
            }
            else if (step.StartsWith("check "))
            {
                ((CheckBox)Find(form, step.Substring(6))).CheckState = CheckState.Checked;
            }
            else if (step.StartsWith("click "))
            {
                ((Button)Find(form, step.Substring(6))).PerformClick();
            }
            else
            {
                throw new ArgumentException("Unknown answer step: " + step);
            }
        }

        private static Control Find(Form form, string name)
        {
            return form.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// The title, the non-empty texts of the dialog's labels and the errors its error
        /// providers flag; a message box draws its text itself, so Mono's field for it is read.
        /// </summary>
        private static string Describe(Form form)
        {
            List<string> texts = new List<string> { form.Text };
            FieldInfo messageText = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            if (messageText != null)
            {
                texts.Add((string)messageText.GetValue(form));
            }
            List<Control> controls = Controls(form).ToList();
            texts.AddRange(controls.OfType<Label>().Where(l => l.Visible).Select(l => l.Text));
            foreach (FieldInfo field in form.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance).Where(f => f.FieldType == typeof(ErrorProvider)))
            {
                ErrorProvider errors = (ErrorProvider)field.GetValue(form);
                texts.AddRange(controls.Where(c => errors.GetError(c) != "").Select(c => c.Name + ": " + errors.GetError(c)));
            }
            return string.Join(" | ", texts.Where(t => !string.IsNullOrEmpty(t)));
        }

        private static IEnumerable<Control> Controls(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                yield return control;
                foreach (Control child in Controls(control))
                {
                    yield return child;
                }
            }
        }
    }
}
