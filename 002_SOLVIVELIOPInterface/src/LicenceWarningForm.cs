using System;
using System.Drawing;
using System.Windows.Forms;

namespace SOLVIVEL.IOPInterface
{
/// <summary>
/// Warns that there is a problem with the licence. OK continues, Cancel stops.
/// </summary>
public class LicenceWarningForm : Form
{
    private System.ComponentModel.IContainer components = null;
    private Label labelHeadline;
    private Label labelText;
    private Button buttonOK;
    private Button buttonCancel;

    public LicenceWarningForm()
    {
        InitializeComponent();
    }

    private void LicenceWarningForm_Load(object sender, EventArgs e)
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
        buttonCancel = new Button();
        SuspendLayout();

        labelHeadline.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold);
        labelHeadline.Location = new Point(12, 12);
        labelHeadline.Name = "labelHeadline";
        labelHeadline.Size = new Size(416, 20);
        labelHeadline.TabIndex = 0;
        labelHeadline.Text = "There is a problem with your licence";

        labelText.Location = new Point(12, 40);
        labelText.Name = "labelText";
        labelText.Size = new Size(416, 44);
        labelText.TabIndex = 1;
        labelText.Text = "The licence of this application has a problem. Please check your licence with QUALAVIO. Click OK to continue.";

        buttonOK.DialogResult = DialogResult.OK;
        buttonOK.Location = new Point(210, 96);
        buttonOK.Name = "buttonOK";
        buttonOK.Size = new Size(106, 23);
        buttonOK.TabIndex = 2;
        buttonOK.Text = "OK";

        buttonCancel.DialogResult = DialogResult.Cancel;
        buttonCancel.Location = new Point(322, 96);
        buttonCancel.Name = "buttonCancel";
        buttonCancel.Size = new Size(106, 23);
        buttonCancel.TabIndex = 3;
        buttonCancel.Text = "Cancel";

        AcceptButton = buttonOK;
        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = SystemColors.Window;
        CancelButton = buttonCancel;
        ClientSize = new Size(440, 131);
        Controls.Add(labelHeadline);
        Controls.Add(labelText);
        Controls.Add(buttonOK);
        Controls.Add(buttonCancel);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "LicenceWarningForm";
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = "QUALAVIO Online Licence";
        Load += new EventHandler(LicenceWarningForm_Load);

        ResumeLayout(false);
    }
    #endregion
}
}
