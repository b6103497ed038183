/*
 * Runs the offline ticket exchange against IOPConnection's shared LocalState. On load it refreshes
 * the hardware snapshot and shows its fingerprint as a read-only request code. Apply passes the
 * typed code to ApplyOneTimeTicket. Both buttons close the form through their DialogResult, Yes
 * for Apply and No for Cancel, and Enter and Escape map to them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SOLVIVEL.IOPInterface
{
/// <summary>
/// Shown when the ticket has expired and no other way is left: shows this machine's fingerprint as
/// the request for QUALAVIO and takes the ticket code received back. Yes applies the code through
/// IOPLocalState.ApplyOneTimeTicket; the caller checks afterwards whether the ticket is valid.
/// </summary>
public class OneTimeTicketForm : Form
{
    private System.ComponentModel.IContainer components = null;
    private Label labelHeadline;
    private Label labelText;
    private Label labelRequest;
    private TextBox textBoxRequest;
    private Label labelTicketCode;
    private TextBox textBoxTicketCode;
    private Button buttonYes;
    private Button buttonNo;

    public OneTimeTicketForm()
    {
        InitializeComponent();
    }

    private void OneTimeTicketForm_Load(object sender, EventArgs e)
    {
        if (Owner == null)
        {
            CenterToScreen(); // no parent to centre on
        }
        // Keeps a fingerprint already stored in the state, so the code matches the state it is
        // applied to.
        IOPConnection.Instance.LocalState.HardwareSnapshot.CreateSnapshot(true);
        // This is read after CreateSnapshot, so the request shows the fingerprint the snapshot
        // holds at this point.
        textBoxRequest.Text = IOPConnection.Instance.LocalState.HardwareSnapshot.FingerPrint;
        // Focus starts in the ticket code box, since the request box is read-only.
        ActiveControl = textBoxTicketCode;
    }

    /// <summary>
    /// The form closes with DialogResult.Yes set on the button, whether the code was valid or not.
    /// </summary>
    private void buttonYes_Click(object sender, EventArgs e)
    {
        // The text is passed exactly as typed; nothing here trims it or checks for an empty code.
        IOPConnection.Instance.LocalState.ApplyOneTimeTicket(textBoxTicketCode.Text);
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
        labelRequest = new Label();
        textBoxRequest = new TextBox();
        labelTicketCode = new Label();
        textBoxTicketCode = new TextBox();
        buttonYes = new Button();
        buttonNo = new Button();
        SuspendLayout();

        labelHeadline.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold);
        labelHeadline.Location = new Point(12, 12);
        labelHeadline.Name = "labelHeadline";
        labelHeadline.Size = new Size(496, 20);
        labelHeadline.TabIndex = 0;
        labelHeadline.Text = "The licence ticket has expired";

        labelText.Location = new Point(12, 40);
        labelText.Name = "labelText";
        labelText.Size = new Size(496, 44);
        labelText.TabIndex = 1;
        labelText.Text = "Send the request code below to QUALAVIO. You will receive a ticket code for this machine: enter it below and click \"Apply\".";

        labelRequest.Location = new Point(12, 90);
        labelRequest.Name = "labelRequest";
        labelRequest.Size = new Size(496, 16);
        labelRequest.TabIndex = 2;
        labelRequest.Text = "Request code of this machine:";

        textBoxRequest.Font = new Font("Courier New", 9F);
        textBoxRequest.Location = new Point(12, 108);
        textBoxRequest.Name = "textBoxRequest";
        textBoxRequest.ReadOnly = true;
        textBoxRequest.Size = new Size(496, 21);
        textBoxRequest.TabIndex = 3;

        labelTicketCode.Location = new Point(12, 140);
        labelTicketCode.Name = "labelTicketCode";
        labelTicketCode.Size = new Size(496, 16);
        labelTicketCode.TabIndex = 4;
        labelTicketCode.Text = "Ticket code received from QUALAVIO:";

        textBoxTicketCode.Font = new Font("Courier New", 9F);
        textBoxTicketCode.Location = new Point(12, 158);
        textBoxTicketCode.Name = "textBoxTicketCode";
        textBoxTicketCode.Size = new Size(496, 21);
        textBoxTicketCode.TabIndex = 5;

        buttonYes.DialogResult = DialogResult.Yes;
        buttonYes.Location = new Point(290, 194);
        buttonYes.Name = "buttonYes";
        buttonYes.Size = new Size(106, 23);
        buttonYes.TabIndex = 6;
        buttonYes.Text = "Apply";
        buttonYes.Click += new EventHandler(buttonYes_Click);

        buttonNo.DialogResult = DialogResult.No;
        buttonNo.Location = new Point(402, 194);
        buttonNo.Name = "buttonNo";
        buttonNo.Size = new Size(106, 23);
        buttonNo.TabIndex = 7;
        buttonNo.Text = "Cancel";

        AcceptButton = buttonYes;
        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = SystemColors.Window;
        CancelButton = buttonNo;
        ClientSize = new Size(520, 229);
        Controls.Add(labelHeadline);
        Controls.Add(labelText);
        Controls.Add(labelRequest);
        Controls.Add(textBoxRequest);
        Controls.Add(labelTicketCode);
        Controls.Add(textBoxTicketCode);
        Controls.Add(buttonYes);
        Controls.Add(buttonNo);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "OneTimeTicketForm";
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = "QUALAVIO Online Licence";
        Load += new EventHandler(OneTimeTicketForm_Load);

        ResumeLayout(false);
        PerformLayout();
    }
    #endregion
}
}
