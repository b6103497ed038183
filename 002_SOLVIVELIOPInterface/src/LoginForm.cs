/*
 * Takes a login name and password, passes them with the stored machine ID to
 * IOPConnection.Login_Client, and on success copies the entered values and the returned company
 * into IOPConnection's shared LocalState before closing as OK. A failed login shows the result
 * through ShowLastError. Create account opens the account form with this form as owner, and Cancel
 * closes through its DialogResult.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using IOPUtils;

namespace SOLVIVEL.IOPInterface
{
/// <summary>
/// Asks for the QUALAVIO account's login name and password. A successful login stores them and
/// the company in the local state and closes the form with DialogResult.OK.
/// </summary>
public class LoginForm : Form
{
    private System.ComponentModel.IContainer components = null;
    private Label labelHeadline;
    private Label labelLoginName;
    private TextBox textBoxLoginName;
    private Label labelPassword;
    private TextBox textBoxPassword;
    private Label labelNoAccount;
    private Button buttonCreateAccount;
    private Button buttonLogin;
    private Button buttonCancel;

    public LoginForm()
    {
        InitializeComponent();
    }

    private void LoginForm_Load(object sender, EventArgs e)
    {
        if (Owner == null)
        {
            CenterToScreen(); // no parent to centre on
        }
    }

    private void buttonLogin_Click(object sender, EventArgs e)
    {
        // This starts as null and is filled through the ref argument. If it is still null after a
        // successful call, GetValueOrDefault below stores 0 as the company.
        int? companyID = null;
        IOPResult result;
        Cursor.Current = Cursors.WaitCursor;
        // The finally block restores the normal cursor even when Login_Client throws. The
        // exception then leaves this handler, and LocalState is not touched.
        try
        {
            result = IOPConnection.Instance.Login_Client(this, textBoxLoginName.Text, textBoxPassword.Text,
                IOPConnection.Instance.LocalState.MachineID, ref companyID, true);
        }
        finally
        {
            Cursor.Current = Cursors.Default;
        }

        if (result.Status == IOPStatus.StatusOk)
        {
            // LocalState is written only after an OK status, so a failed attempt never overwrites
            // the stored credentials.
            IOPConnection.Instance.LocalState.LoginName = textBoxLoginName.Text;
            IOPConnection.Instance.LocalState.LoginPassword = textBoxPassword.Text;
            IOPConnection.Instance.LocalState.CompanyID = companyID.GetValueOrDefault();
            // Setting DialogResult closes a form shown with ShowDialog and returns OK to its
            // caller.
            DialogResult = DialogResult.OK;
        }
        else
        {
            // The form stays open, so the user can correct the input or cancel.
            IOPConnection.Instance.ShowLastError(result, this);
        }
    }

    private void buttonCreateAccount_Click(object sender, EventArgs e)
    {
        IOPConnection.Instance.CreateAccountForm(this);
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
        labelLoginName = new Label();
        textBoxLoginName = new TextBox();
        labelPassword = new Label();
        textBoxPassword = new TextBox();
        labelNoAccount = new Label();
        buttonCreateAccount = new Button();
        buttonLogin = new Button();
        buttonCancel = new Button();
        SuspendLayout();

        labelHeadline.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold);
        labelHeadline.Location = new Point(12, 12);
        labelHeadline.Name = "labelHeadline";
        labelHeadline.Size = new Size(416, 20);
        labelHeadline.TabIndex = 0;
        labelHeadline.Text = "Log in with your QUALAVIO account";

        labelLoginName.Location = new Point(12, 47);
        labelLoginName.Name = "labelLoginName";
        labelLoginName.Size = new Size(110, 20);
        labelLoginName.TabIndex = 1;
        labelLoginName.Text = "Login name";

        textBoxLoginName.Location = new Point(128, 44);
        textBoxLoginName.Name = "textBoxLoginName";
        textBoxLoginName.Size = new Size(300, 20);
        textBoxLoginName.TabIndex = 2;

        labelPassword.Location = new Point(12, 75);
        labelPassword.Name = "labelPassword";
        labelPassword.Size = new Size(110, 20);
        labelPassword.TabIndex = 3;
        labelPassword.Text = "Password";

        textBoxPassword.Location = new Point(128, 72);
        textBoxPassword.Name = "textBoxPassword";
        textBoxPassword.Size = new Size(300, 20);
        textBoxPassword.TabIndex = 4;
        textBoxPassword.UseSystemPasswordChar = true;

        labelNoAccount.Location = new Point(12, 108);
        labelNoAccount.Name = "labelNoAccount";
        labelNoAccount.Size = new Size(416, 20);
        labelNoAccount.TabIndex = 5;
        labelNoAccount.Text = "No account yet? Click \"Create account\" to create one.";

        buttonCreateAccount.Location = new Point(12, 140);
        buttonCreateAccount.Name = "buttonCreateAccount";
        buttonCreateAccount.Size = new Size(120, 23);
        buttonCreateAccount.TabIndex = 8;
        buttonCreateAccount.Text = "Create account";
        buttonCreateAccount.Click += new EventHandler(buttonCreateAccount_Click);

        buttonLogin.Location = new Point(210, 140);
        buttonLogin.Name = "buttonLogin";
        buttonLogin.Size = new Size(106, 23);
        buttonLogin.TabIndex = 6;
        buttonLogin.Text = "Log in";
        buttonLogin.Click += new EventHandler(buttonLogin_Click);

        buttonCancel.DialogResult = DialogResult.Cancel;
        buttonCancel.Location = new Point(322, 140);
        buttonCancel.Name = "buttonCancel";
        buttonCancel.Size = new Size(106, 23);
        buttonCancel.TabIndex = 7;
        buttonCancel.Text = "Cancel";

        AcceptButton = buttonLogin;
        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = SystemColors.Window;
        CancelButton = buttonCancel;
        ClientSize = new Size(440, 175);
        Controls.Add(labelHeadline);
        Controls.Add(labelLoginName);
        Controls.Add(textBoxLoginName);
        Controls.Add(labelPassword);
        Controls.Add(textBoxPassword);
        Controls.Add(labelNoAccount);
        Controls.Add(buttonCreateAccount);
        Controls.Add(buttonLogin);
        Controls.Add(buttonCancel);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "LoginForm";
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = "QUALAVIO Online Licence";
        Load += new EventHandler(LoginForm_Load);

        ResumeLayout(false);
        PerformLayout();
    }
    #endregion
}
}
