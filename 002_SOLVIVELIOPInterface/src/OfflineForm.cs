using System;
using System.Drawing;
using System.Windows.Forms;

namespace SOLVIVEL.IOPInterface
{
/// <summary>
/// The licence service can't be reached. OK ("Try again") asks the caller to try again now; Cancel gives up.
/// </summary>
public class OfflineForm : Form
{
    private System.ComponentModel.IContainer components = null;
    private Label labelHeadline;
    private Label labelText;
    private Button buttonOK;
    private Button buttonCancel;

    public OfflineForm()
    {
        InitializeComponent();
    }

    private void OfflineForm_Load(object sender, EventArgs e)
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
        labelHeadline.Text = "The licence service can't be reached";

        labelText.Location = new Point(12, 40);
        labelText.Name = "labelText";
        labelText.Size = new Size(416, 44);
        labelText.TabIndex = 1;
        labelText.Text = "The QUALAVIO online licence service can't be reached. Please check the Internet connection of this computer, then click \"Try again\".";

        buttonOK.DialogResult = DialogResult.OK;
        buttonOK.Location = new Point(210, 96);
        buttonOK.Name = "buttonOK";
        buttonOK.Size = new Size(106, 23);
        buttonOK.TabIndex = 2;
        buttonOK.Text = "Try again";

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
        Name = "OfflineForm";
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = "QUALAVIO Online Licence";
        Load += new EventHandler(OfflineForm_Load);

        ResumeLayout(false);
    }
    #endregion
}
}
