/*
 * Builds the shared dialog from constructor arguments instead of a fixed designer layout.
 * Subclasses pass the headline, the text, the text label height and the OK caption, and choose
 * whether Cancel exists.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SOLVIVEL.IOPInterface
{
/// <summary>
/// The layout the plain licence messages share: a headline, a text, OK and, where the caller may
/// give up, Cancel.
/// </summary>
public abstract class MessageForm : Form
{
    private System.ComponentModel.IContainer components = null;
    private Label labelHeadline;
    private Label labelText;
    private Button buttonOK;
    private Button buttonCancel;

    protected MessageForm(string headline, string text, int textHeight, string okText, bool withCancel)
    {
        InitializeComponent(headline, text, textHeight, okText, withCancel);
    }

    private void MessageForm_Load(object sender, EventArgs e)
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

    /// <summary>
    /// The buttons sit 12 pixels below the text label, which starts at 40, so a textHeight of 44
    /// puts them at 96 and makes the client area 131 high. Without Cancel, OK takes Cancel's place
    /// at 322 and also becomes CancelButton, so Escape returns OK.
    /// </summary>
    private void InitializeComponent(string headline, string text, int textHeight, string okText, bool withCancel)
    {
        int buttonTop = 40 + textHeight + 12;
        labelHeadline = new Label();
        labelText = new Label();
        buttonOK = new Button();
        SuspendLayout();

        labelHeadline.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold);
        labelHeadline.Location = new Point(12, 12);
        labelHeadline.Name = "labelHeadline";
        labelHeadline.Size = new Size(416, 20);
        labelHeadline.TabIndex = 0;
        labelHeadline.Text = headline;

        labelText.Location = new Point(12, 40);
        labelText.Name = "labelText";
        labelText.Size = new Size(416, textHeight);
        labelText.TabIndex = 1;
        labelText.Text = text;

        buttonOK.DialogResult = DialogResult.OK;
        buttonOK.Location = new Point(withCancel ? 210 : 322, buttonTop);
        buttonOK.Name = "buttonOK";
        buttonOK.Size = new Size(106, 23);
        buttonOK.TabIndex = 2;
        buttonOK.Text = okText;

        AcceptButton = buttonOK;
        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = SystemColors.Window;
        CancelButton = buttonOK;
        ClientSize = new Size(440, buttonTop + 35);
        Controls.Add(labelHeadline);
        Controls.Add(labelText);
        Controls.Add(buttonOK);
        if (withCancel)
        {
            buttonCancel = new Button();
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new Point(322, buttonTop);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(106, 23);
            buttonCancel.TabIndex = 3;
            buttonCancel.Text = "Cancel";
            CancelButton = buttonCancel;
            Controls.Add(buttonCancel);
        }
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = GetType().Name;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = "QUALAVIO Online Licence";
        Load += new EventHandler(MessageForm_Load);

        ResumeLayout(false);
    }
}
}
