/*
 * Licence status dialog that reads the shared IOPConnection.Instance.LocalState once, when it
 * loads. It fills in the login name, one row per module with its state, and a line on the ticket's
 * end. Nothing is refreshed afterwards. The caller reads DialogResult: OK from the button or
 * Enter, and Cancel from the button or Escape.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using IOPUtils;

namespace SOLVIVEL.IOPInterface
{
/// <summary>
/// Shows the licence status from IOPConnection.Instance.LocalState: the login name, each module
/// with its state and the ticket's end. OK continues, Cancel stops. It is also the status dialog.
/// </summary>
public class DemoForm : Form
{
    private System.ComponentModel.IContainer components = null;
    private Label labelHeadline;
    private Label labelLoginNameCaption;
    private Label labelLoginName;
    private ListView listViewModules;
    private ColumnHeader columnHeaderModule;
    private ColumnHeader columnHeaderState;
    private Label labelTicket;
    private Button buttonOK;
    private Button buttonCancel;

    public DemoForm()
    {
        InitializeComponent();
    }

    private void DemoForm_Load(object sender, EventArgs e)
    {
        if (Owner == null)
        {
            CenterToScreen(); // no parent to centre on
        }

        IOPLocalState state = IOPConnection.Instance.LocalState;
        labelLoginName.Text = state.LoginName;

        // BeginUpdate and EndUpdate batch the row inserts into a single repaint. Clear drops any
        // rows left from an earlier load of the same form.
        listViewModules.BeginUpdate();
        listViewModules.Items.Clear();
        foreach (IOPModule module in state.Modules.Items)
        {
            // The first cell is the module name and the second, under the State column, is its
            // text from StateText.
            listViewModules.Items.Add(new ListViewItem(new string[] { module.Name, StateText(module.State) }));
        }
        listViewModules.EndUpdate();
        // The module column takes the width the state column leaves, also after the form was scaled.
        columnHeaderModule.Width = listViewModules.ClientSize.Width - columnHeaderState.Width - 4;

        // TicketEnd is kept in UTC.
        if (state.TicketExpired)
        {
            labelTicket.Text = "The licence ticket has expired.";
        }
        else
        {
            // SpecifyKind makes the conversion treat the stored value as UTC whatever Kind it
            // arrived with. A value already marked Local would otherwise be returned unchanged by
            // ToLocalTime.
            DateTime end = DateTime.SpecifyKind(state.TicketEnd, DateTimeKind.Utc).ToLocalTime();
            // The {0:g} format gives the short date and time in the current culture.
            labelTicket.Text = String.Format("The licence ticket is valid until {0:g}.", end);
        }
    }

    /// <summary>
    /// Anything other than Licensed or Demo falls to "Not licensed", including NotLicensed and any
    /// undefined enum number.
    /// </summary>
    private static string StateText(IOPModuleState state)
    {
        switch (state)
        {
            case IOPModuleState.Licensed:
                return "Licensed";
            case IOPModuleState.Demo:
                return "Demo";
            default:
                return "Not licensed";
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
        labelLoginNameCaption = new Label();
        labelLoginName = new Label();
        listViewModules = new ListView();
        columnHeaderModule = new ColumnHeader();
        columnHeaderState = new ColumnHeader();
        labelTicket = new Label();
        buttonOK = new Button();
        buttonCancel = new Button();
        SuspendLayout();

        labelHeadline.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold);
        labelHeadline.Location = new Point(12, 12);
        labelHeadline.Name = "labelHeadline";
        labelHeadline.Size = new Size(416, 20);
        labelHeadline.TabIndex = 0;
        labelHeadline.Text = "Licence status";

        labelLoginNameCaption.Location = new Point(12, 42);
        labelLoginNameCaption.Name = "labelLoginNameCaption";
        labelLoginNameCaption.Size = new Size(110, 18);
        labelLoginNameCaption.TabIndex = 1;
        labelLoginNameCaption.Text = "Login name:";

        labelLoginName.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold);
        labelLoginName.Location = new Point(128, 42);
        labelLoginName.Name = "labelLoginName";
        labelLoginName.Size = new Size(300, 18);
        labelLoginName.TabIndex = 2;

        listViewModules.Columns.AddRange(new ColumnHeader[] { columnHeaderModule, columnHeaderState });
        listViewModules.FullRowSelect = true;
        listViewModules.HeaderStyle = ColumnHeaderStyle.Nonclickable;
        listViewModules.Location = new Point(12, 68);
        listViewModules.MultiSelect = false;
        listViewModules.Name = "listViewModules";
        listViewModules.Size = new Size(416, 150);
        listViewModules.TabIndex = 3;
        listViewModules.UseCompatibleStateImageBehavior = false;
        listViewModules.View = View.Details;

        columnHeaderModule.Text = "Module";
        columnHeaderModule.Width = 290;

        columnHeaderState.Text = "State";
        columnHeaderState.Width = 100;

        labelTicket.Location = new Point(12, 226);
        labelTicket.Name = "labelTicket";
        labelTicket.Size = new Size(416, 32);
        labelTicket.TabIndex = 4;

        buttonOK.DialogResult = DialogResult.OK;
        buttonOK.Location = new Point(210, 266);
        buttonOK.Name = "buttonOK";
        buttonOK.Size = new Size(106, 23);
        buttonOK.TabIndex = 5;
        buttonOK.Text = "OK";

        buttonCancel.DialogResult = DialogResult.Cancel;
        buttonCancel.Location = new Point(322, 266);
        buttonCancel.Name = "buttonCancel";
        buttonCancel.Size = new Size(106, 23);
        buttonCancel.TabIndex = 6;
        buttonCancel.Text = "Cancel";

        AcceptButton = buttonOK;
        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = SystemColors.Window;
        CancelButton = buttonCancel;
        ClientSize = new Size(440, 301);
        Controls.Add(labelHeadline);
        Controls.Add(labelLoginNameCaption);
        Controls.Add(labelLoginName);
        Controls.Add(listViewModules);
        Controls.Add(labelTicket);
        Controls.Add(buttonOK);
        Controls.Add(buttonCancel);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "DemoForm";
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = "QUALAVIO Online Licence";
        Load += new EventHandler(DemoForm_Load);

        ResumeLayout(false);
    }
    #endregion
}
}
