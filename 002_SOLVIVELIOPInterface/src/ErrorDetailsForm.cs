/*
 * Topmost error dialog whose caller fills the public hint and stack-trace labels. The trace label
 * sizes itself to its text inside a fixed 536×220 scrolling panel, so long traces get scroll bars
 * instead of stretching the form. OK is both the accept and the cancel button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SOLVIVEL.IOPInterface
{
/// <summary>
/// Shows an error's hint and stack trace. The caller fills labelHint and labelStackTrace before
/// showing it; the stack trace label sizes itself to its text and scrolls inside panelStackTrace.
/// </summary>
public class ErrorDetailsForm : Form
{
    private System.ComponentModel.IContainer components = null;
    private Label labelHintCaption;
    public Label labelHint;
    private Label labelStackTraceCaption;
    private Panel panelStackTrace;
    /// <summary>
    /// The label is AutoSize, so it grows past the panel's bounds with the text, and the panel's
    /// AutoScroll then adds the scroll bars.
    /// </summary>
    public Label labelStackTrace;
    private Button buttonOK;

    public ErrorDetailsForm()
    {
        InitializeComponent();
    }

    private void ErrorDetailsForm_Load(object sender, EventArgs e)
    {
        if (Owner == null)
        {
            CenterToScreen(); // no parent to centre on
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    private void InitializeComponent()
    {
        labelHintCaption = new Label();
        labelHint = new Label();
        labelStackTraceCaption = new Label();
        panelStackTrace = new Panel();
        labelStackTrace = new Label();
        buttonOK = new Button();
        panelStackTrace.SuspendLayout();
        SuspendLayout();

        labelHintCaption.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold);
        labelHintCaption.Location = new Point(12, 12);
        labelHintCaption.Name = "labelHintCaption";
        labelHintCaption.Size = new Size(536, 16);
        labelHintCaption.TabIndex = 0;
        labelHintCaption.Text = "Hint";

        labelHint.Location = new Point(12, 30);
        labelHint.Name = "labelHint";
        labelHint.Size = new Size(536, 48);
        labelHint.TabIndex = 1;

        labelStackTraceCaption.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold);
        labelStackTraceCaption.Location = new Point(12, 84);
        labelStackTraceCaption.Name = "labelStackTraceCaption";
        labelStackTraceCaption.Size = new Size(536, 16);
        labelStackTraceCaption.TabIndex = 2;
        labelStackTraceCaption.Text = "Details";

        panelStackTrace.AutoScroll = true;
        panelStackTrace.BorderStyle = BorderStyle.FixedSingle;
        panelStackTrace.Controls.Add(labelStackTrace);
        panelStackTrace.Location = new Point(12, 102);
        panelStackTrace.Name = "panelStackTrace";
        panelStackTrace.Size = new Size(536, 220);
        panelStackTrace.TabIndex = 3;

        labelStackTrace.AutoSize = true;
        labelStackTrace.Location = new Point(3, 3);
        labelStackTrace.Name = "labelStackTrace";
        labelStackTrace.Size = new Size(0, 13);
        labelStackTrace.TabIndex = 0;

        buttonOK.DialogResult = DialogResult.OK;
        buttonOK.Location = new Point(442, 332);
        buttonOK.Name = "buttonOK";
        buttonOK.Size = new Size(106, 23);
        buttonOK.TabIndex = 4;
        buttonOK.Text = "OK";

        AcceptButton = buttonOK;
        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = SystemColors.Window;
        CancelButton = buttonOK;
        ClientSize = new Size(560, 367);
        Controls.Add(labelHintCaption);
        Controls.Add(labelHint);
        Controls.Add(labelStackTraceCaption);
        Controls.Add(panelStackTrace);
        Controls.Add(buttonOK);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "ErrorDetailsForm";
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = "QUALAVIO Online Licence";
        TopMost = true;
        Load += new EventHandler(ErrorDetailsForm_Load);

        panelStackTrace.ResumeLayout(false);
        panelStackTrace.PerformLayout();
        ResumeLayout(false);
    }
    #endregion
}
}
