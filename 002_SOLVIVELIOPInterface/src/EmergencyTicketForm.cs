/*
 * Dialog that offers an emergency ticket, showing how many are left in the shared
 * IOPConnection.Instance.LocalState. Use emergency ticket is enabled only while that counter is
 * above zero. Clicking it consumes one ticket before the form closes with DialogResult.Yes. Cancel
 * or Escape closes it with DialogResult.No and changes nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SOLVIVEL.IOPInterface
{
/// <summary>
/// Offers an emergency ticket when the ticket has expired and the licence service can't be
/// reached. Yes uses one (IOPLocalState.UseEmergencyTicket), No leaves the state as it is.
/// </summary>
public class EmergencyTicketForm : Form
{
    private System.ComponentModel.IContainer components = null;
    private Label labelHeadline;
    private Label labelText;
    private Label labelCounter;
    private Button buttonYes;
    private Button buttonNo;

    public EmergencyTicketForm()
    {
        InitializeComponent();
    }

    private void EmergencyTicketForm_Load(object sender, EventArgs e)
    {
        if (Owner == null)
        {
            CenterToScreen(); // no parent to centre on
        }
        // A counter of zero or below leaves the Yes button disabled.
        int left = IOPConnection.Instance.LocalState.EmergencyCounter;
        labelCounter.Text = String.Format("Emergency tickets left: {0}", left);
        // With none left there is nothing to use.
        buttonYes.Enabled = left > 0;
    }

    /// <summary>
    /// The form closes with DialogResult.Yes set on the button; the caller checks afterwards that
    /// the ticket is valid again.
    /// </summary>
    private void buttonYes_Click(object sender, EventArgs e)
    {
        // UseEmergencyTicket decrements EmergencyCounter and moves TicketEnd seven days past now
        // in UTC. It changes the in-memory state that every caller of IOPConnection.Instance
        // shares.
        IOPConnection.Instance.LocalState.UseEmergencyTicket();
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
        labelCounter = new Label();
        buttonYes = new Button();
        buttonNo = new Button();
        SuspendLayout();

        labelHeadline.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold);
        labelHeadline.Location = new Point(12, 12);
        labelHeadline.Name = "labelHeadline";
        labelHeadline.Size = new Size(416, 20);
        labelHeadline.TabIndex = 0;
        labelHeadline.Text = "No connection to the licence service";

        labelText.Location = new Point(12, 40);
        labelText.Name = "labelText";
        labelText.Size = new Size(416, 44);
        labelText.TabIndex = 1;
        labelText.Text = "The licence ticket has expired and the QUALAVIO online licence service can't be reached. An emergency ticket lets you keep working for a few days until the connection is back.";

        labelCounter.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold);
        labelCounter.Location = new Point(12, 90);
        labelCounter.Name = "labelCounter";
        labelCounter.Size = new Size(416, 18);
        labelCounter.TabIndex = 2;
        labelCounter.Text = "Emergency tickets left: 0";

        buttonYes.DialogResult = DialogResult.Yes;
        buttonYes.Location = new Point(166, 120);
        buttonYes.Name = "buttonYes";
        buttonYes.Size = new Size(150, 23);
        buttonYes.TabIndex = 3;
        buttonYes.Text = "Use emergency ticket";
        buttonYes.Click += new EventHandler(buttonYes_Click);

        buttonNo.DialogResult = DialogResult.No;
        buttonNo.Location = new Point(322, 120);
        buttonNo.Name = "buttonNo";
        buttonNo.Size = new Size(106, 23);
        buttonNo.TabIndex = 4;
        buttonNo.Text = "Cancel";

        AcceptButton = buttonYes;
        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = SystemColors.Window;
        CancelButton = buttonNo;
        ClientSize = new Size(440, 155);
        Controls.Add(labelHeadline);
        Controls.Add(labelText);
        Controls.Add(labelCounter);
        Controls.Add(buttonYes);
        Controls.Add(buttonNo);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "EmergencyTicketForm";
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = "QUALAVIO Online Licence";
        Load += new EventHandler(EmergencyTicketForm_Load);

        ResumeLayout(false);
    }
    #endregion
}
}
