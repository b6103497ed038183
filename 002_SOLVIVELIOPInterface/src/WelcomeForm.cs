using System;
using System.Drawing;
using System.Windows.Forms;

namespace SOLVIVEL.IOPInterface
{
/// <summary>
/// Shown on the first start, before the account and this machine are registered.
/// </summary>
public class WelcomeForm : Form
{
    private System.ComponentModel.IContainer components = null;
    private Label labelHeadline;
    private Label labelText;
    private Button buttonOK;

    public WelcomeForm()
    {
        InitializeComponent();
    }

    private void WelcomeForm_Load(object sender, EventArgs e)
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
        labelHeadline = new Label();
        labelText = new Label();
        buttonOK = new Button();
        SuspendLayout();

        labelHeadline.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold);
        labelHeadline.Location = new Point(12, 12);
        labelHeadline.Name = "labelHeadline";
        labelHeadline.Size = new Size(416, 20);
        labelHeadline.TabIndex = 0;
        labelHeadline.Text = "Welcome to the QUALAVIO Online Licence";

        labelText.Location = new Point(12, 40);
        labelText.Name = "labelText";
        labelText.Size = new Size(416, 56);
        labelText.TabIndex = 1;
        labelText.Text = "This is the first start of the application on this machine. Next you log in with your QUALAVIO account, or create one, and this machine is registered with the QUALAVIO online licence.";

        buttonOK.DialogResult = DialogResult.OK;
        buttonOK.Location = new Point(322, 108);
        buttonOK.Name = "buttonOK";
        buttonOK.Size = new Size(106, 23);
        buttonOK.TabIndex = 2;
        buttonOK.Text = "OK";

        AcceptButton = buttonOK;
        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = SystemColors.Window;
        CancelButton = buttonOK;
        ClientSize = new Size(440, 143);
        Controls.Add(labelHeadline);
        Controls.Add(labelText);
        Controls.Add(buttonOK);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "WelcomeForm";
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = "QUALAVIO Online Licence";
        Load += new EventHandler(WelcomeForm_Load);

        ResumeLayout(false);
    }
    #endregion
}
}
