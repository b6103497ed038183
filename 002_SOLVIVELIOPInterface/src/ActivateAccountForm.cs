/*
 * Fixed-size notice that an account was created and a confirmation mail was sent to the address
 * the caller puts into labelEMail. Its only button is both the accept and the cancel button, so
 * Enter, Escape and OK all close it with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SOLVIVEL.IOPInterface
{
/// <summary>
/// Shown after an account was created. The caller puts the account's e-mail address into
/// labelEMail before showing it.
/// </summary>
public class ActivateAccountForm : Form
{
    private System.ComponentModel.IContainer components = null;
    private Label labelHeadline;
    private Label labelText;
    public Label labelEMail;
    private Label labelConfirm;
    private Button buttonOK;

    public ActivateAccountForm()
    {
        InitializeComponent();
    }

    private void ActivateAccountForm_Load(object sender, EventArgs e)
    {
        // StartPosition is CenterParent, which only places the form relative to an owner, so a
        // form shown without one centres itself here.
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
        labelEMail = new Label();
        labelConfirm = new Label();
        buttonOK = new Button();
        SuspendLayout();

        labelHeadline.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold);
        labelHeadline.Location = new Point(12, 12);
        labelHeadline.Name = "labelHeadline";
        labelHeadline.Size = new Size(416, 20);
        labelHeadline.TabIndex = 0;
        labelHeadline.Text = "Your account was created";

        labelText.Location = new Point(12, 40);
        labelText.Name = "labelText";
        labelText.Size = new Size(416, 18);
        labelText.TabIndex = 1;
        labelText.Text = "A mail was sent to this address:";

        labelEMail.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold);
        labelEMail.Location = new Point(24, 60);
        labelEMail.Name = "labelEMail";
        labelEMail.Size = new Size(404, 18);
        labelEMail.TabIndex = 2;

        labelConfirm.Location = new Point(12, 86);
        labelConfirm.Name = "labelConfirm";
        labelConfirm.Size = new Size(416, 32);
        labelConfirm.TabIndex = 3;
        labelConfirm.Text = "Please confirm your account through the link in that mail. Then log in with your login name and password.";

        buttonOK.DialogResult = DialogResult.OK;
        buttonOK.Location = new Point(322, 128);
        buttonOK.Name = "buttonOK";
        buttonOK.Size = new Size(106, 23);
        buttonOK.TabIndex = 4;
        buttonOK.Text = "OK";

        AcceptButton = buttonOK;
        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = SystemColors.Window;
        CancelButton = buttonOK;
        ClientSize = new Size(440, 163);
        Controls.Add(labelHeadline);
        Controls.Add(labelText);
        Controls.Add(labelEMail);
        Controls.Add(labelConfirm);
        Controls.Add(buttonOK);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "ActivateAccountForm";
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = "QUALAVIO Online Licence";
        Load += new EventHandler(ActivateAccountForm_Load);

        ResumeLayout(false);
    }
    #endregion
}
}
