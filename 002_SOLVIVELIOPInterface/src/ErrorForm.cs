/*
 * Shows a licensing-service result to the user as a small dialog. The caller assigns IOPResult and
 * then shows the form; nothing is read until the Load event. On Load the form fills the message
 * label, turns the Status value into a localized description from IOPInterfaceRes, adds a hint
 * line for a few statuses, and writes a bold "Error <code> : <text>" header. The Details button
 * starts hidden and appears only when the result carries a hint or a stack trace; clicking it
 * opens ErrorDetailsForm with those two strings.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using IOPUtils;

namespace SOLVIVEL.IOPInterface
{
public class ErrorForm : System.Windows.Forms.Form
{
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;
    private System.Windows.Forms.Button button1;
    private System.Windows.Forms.Label labelErrorMessage;
    private System.Windows.Forms.Label labelErrorHint;
    private System.Windows.Forms.Label labelErrorText;
    private System.Windows.Forms.Button buttonDetails;

    /// <summary>
    /// Result to display. It has no default, so it must be assigned before the form loads, because
    /// both the Load handler and the Details handler read its members directly.
    /// </summary>
    private IOPUtils.IOPResult iopResult;

    /// <summary>
    /// Plain accessor over iopResult. Assigning a new result after the form has loaded does not
    /// refresh the labels, which are filled only once in ErrorForm_Load.
    /// </summary>
    public IOPUtils.IOPResult IOPResult
    {
        get
        {
            return iopResult;
        }
        set
        {
            iopResult = value;
        }
    }

    /// <summary>
    /// Only builds the controls; every displayed text comes from IOPResult during Load.
    /// </summary>
    public ErrorForm()
    {
        //
        // Required for Windows Form Designer support
        //
        InitializeComponent();
    }

    private void button1_Click(object sender, System.EventArgs e)
    {
    }

    /// <summary>
    /// Copies the result's Hint and StackTrace into the labels of a fresh ErrorDetailsForm and
    /// shows it modally with this form as owner, so it stays above the error dialog until it is
    /// closed.
    /// </summary>
    private void buttonDetails_Click(object sender, System.EventArgs e)
    {
        ErrorDetailsForm f = new ErrorDetailsForm();
        f.labelHint.Text = iopResult.Hint;
        f.labelStackTrace.Text = iopResult.StackTrace;
        f.ShowDialog(this);

    }

    private void ErrorForm_Load(object sender, System.EventArgs e)
    {
        
        // Without an owner, the designer's CenterParent start position has nothing to centre on,
        // so the dialog is centred on the screen and kept on top to stay visible over other
        // windows.
        if (Owner == null)
        {
            CenterToScreen();
            this.BringToFront();
            TopMost = true;
        }


        // The message label shows the result's own message, while the header below shows the
        // generic text chosen for its status.
        labelErrorMessage.Text = iopResult.Message;
        // Every branch of the switch, including default, overwrites this value.
        string errorText = "";
        
        // Maps each known status to its resource text. Only six statuses (invalid password, ticket
        // expired, user not approved, hardware changed, user locked out, unable to save local
        // state) also set labelErrorHint; for the rest, the hint label keeps the empty text it has
        // from the designer.
        switch(iopResult.Status)
        {
            case IOPUtils.IOPStatus.IOP_FAILED :
                errorText = IOPInterfaceRes.IOPStatusFailedText;
                break;
            case IOPUtils.IOPStatus.IOP_DBEXCEPTION:
                errorText = IOPInterfaceRes.IOPStatusDBExceptionText;
                break;
            case IOPUtils.IOPStatus.IOP_SERVICEEXCEPTION:
                errorText = IOPInterfaceRes.IOPStatusServiceExceptionText;
                break;
            case IOPUtils.IOPStatus.IOP_GENERICEXECPTION:
                errorText = IOPInterfaceRes.IOPStatusGenericExceptionText;
                break;
            case IOPUtils.IOPStatus.IOP_MAILEXCEPTION:
                errorText = IOPInterfaceRes.IOPStatusMailExceptionText;
                break;
            case IOPUtils.IOPStatus.IOP_MEMBERSHIPCREATESTATUS_INVALIDUSERNAME:
                errorText = IOPInterfaceRes.IOPStatusMembershipCreateStatusInvalidUserNameText;
                break;
            case IOPUtils.IOPStatus.IOP_MEMBERSHIPCREATESTATUS_INVALIDPASSWORD:
                errorText = IOPInterfaceRes.IOPStatusMembershipCreateStatusInvalidPasswordText;
                labelErrorHint.Text = IOPInterfaceRes.IOPStatusMembershipCreateStatusInvalidPasswordHint;
                break;
            case IOPUtils.IOPStatus.IOP_MEMBERSHIPCREATESTATUS_INVALIDQUESTION:
                errorText = IOPInterfaceRes.IOPStatusMembershipCreateStatusInvalidQuestionText;
                break;
            case IOPUtils.IOPStatus.IOP_MEMBERSHIPCREATESTATUS_INVALIDANSWER:
                errorText = IOPInterfaceRes.IOPStatusMembershipCreateStatusInvalidAnswerText;
                break;
            case IOPUtils.IOPStatus.IOP_MEMBERSHIPCREATESTATUS_INVALIDEMAIL:
                errorText = IOPInterfaceRes.IOPStatusMembershipCreateStatusInvalidEmailText;
                break;
            case IOPUtils.IOPStatus.IOP_MEMBERSHIPCREATESTATUS_DUPLICATEUSERNAME:
                errorText = IOPInterfaceRes.IOPStatusMembershipCreateStatusDuplicateUserNameText;
                break;
            case IOPUtils.IOPStatus.IOP_MEMBERSHIPCREATESTATUS_DUPLICATEEMAIL:
                errorText = IOPInterfaceRes.IOPStatusMembershipCreateStatusDuplicateEmailText;
                break;
            case IOPUtils.IOPStatus.IOP_MEMBERSHIPCREATESTATUS_USERREJECTED:
                errorText = IOPInterfaceRes.IOPStatusMembershipCreateStatusUserRejectedText;
                break;
            case IOPUtils.IOPStatus.IOP_MEMBERSHIPCREATESTATUS_INVALIDPROVIDERUSERKEY:
                errorText = IOPInterfaceRes.IOPStatusMembershipCreateStatusInvalidProviderUserKeyText;
                break;
            case IOPUtils.IOPStatus.IOP_MEMBERSHIPCREATESTATUS_PROVIDERERROR:
                errorText = IOPInterfaceRes.IOPStatusMembershipCreateStatusProviderErrorText;
                break;
            case IOPUtils.IOPStatus.IOP_MEMBERSHIPCREATESTATUS_DUPLICATEMACHINE:
                errorText = IOPInterfaceRes.IOPStatusMembershipCreateStatusDuplicateMachineText;
                break;
            case IOPUtils.IOPStatus.IOP_MEMBERSHIPCREATESTATUS_TOOMANYMACHINES:
                errorText = IOPInterfaceRes.IOPStatusMembershipCreateStatusTooManyMachinesText;
                break;
            case IOPUtils.IOPStatus.IOP_NODEFAULTPOOLFOUND:
                errorText = IOPInterfaceRes.IOPStatusNoDefaultPoolFoundText;
                break;
            case IOPUtils.IOPStatus.IOP_TICKETEXPIRED:
                errorText = IOPInterfaceRes.IOPStatusTicketExpiredText;
                labelErrorHint.Text = IOPInterfaceRes.IOPStatusTicketExpiredHint;
                break;
            case IOPUtils.IOPStatus.IOP_TICKETEXPIRED_BECAUSEOFDATERESET:
                errorText = IOPInterfaceRes.IOPStatusTicketExpiredBecauseOfDateResetText;
                break;
            case IOPUtils.IOPStatus.IOP_TRYREMOTEREADLOCALSTATE:
                errorText = IOPInterfaceRes.IOPStatusUnableToRemoteReadLocalStateText;
                break;
            case IOPUtils.IOPStatus.IOP_SESSIONEXPIRED:
                errorText = IOPInterfaceRes.IOPStatusSessionExpiredText;
                break;
            case IOPUtils.IOPStatus.IOP_USERNOTAPPROVED:
                errorText = IOPInterfaceRes.IOPStatusUserNotApprovedText;
                labelErrorHint.Text = IOPInterfaceRes.IOPStatusUserNotApprovedHint;
                break;
            case IOPUtils.IOPStatus.IOP_INVALIDUSERORPASSWORD:
                errorText = IOPInterfaceRes.IOPStatusInvalidUserOrPasswordText;
                break;
            case IOPUtils.IOPStatus.IOP_INVALIDLICENCECODE:
                errorText = IOPInterfaceRes.IOPStatusInvalidLicenceCodeText;
                break;
            case IOPUtils.IOPStatus.IOP_INVALIDAPPLICATIONID:
                errorText = IOPInterfaceRes.IOPStatusInvalidApplicationIDText;
                break;
            case IOPUtils.IOPStatus.IOP_HARDWARECHANGED:
                errorText = IOPInterfaceRes.IOPStatusHardwareChangedText;
                labelErrorHint.Text = IOPInterfaceRes.IOPStatusHardwareChangedHint;
                break;
            case IOPUtils.IOPStatus.IOP_USERLOCKEDOUT:
                errorText = IOPInterfaceRes.IOPStatusUserLockedOutText;
                labelErrorHint.Text = IOPInterfaceRes.IOPStatusUserLockedOutHint;                
                break;            
            case IOPUtils.IOPStatus.IOP_UNABLETOSAVELOCALSTATE:
                errorText = IOPInterfaceRes.IOPStatusUnableToSaveLocalState;
                // The hint resource is a format string whose placeholder receives the local state
                // file path. That path comes from the IOPConnection singleton's parameters and
                // falls back to iop.data in the application folder when no file was configured.
                labelErrorHint.Text = String.Format(IOPInterfaceRes.IOPStatusUnableToSaveLocalStateHint, IOPConnection.Instance.Parameter.LocalStateFile);
                break;      
            case IOPUtils.IOPStatus.IOP_INCOMPATIBLEVERSION:
                errorText = IOPInterfaceRes.IOPStatusIncompatibleVersion;                
                break;                   
            case IOPUtils.IOPStatus.IOP_INVALIDSERVICEMATCH:
                errorText = IOPInterfaceRes.IOPStatusInvalidServiceMatch;
                break;
            // Any status not listed gets a fixed text with the numeric status appended directly,
            // e.g. a status value of 99 ends the text in "99".
            default:
                errorText = "Unkown error" + Convert.ToInt16(iopResult.Status).ToString();
                break;
        }

        // The header combines the status's numeric value with the chosen text; e.g. value 3 and
        // text "Service Exception" gives "Error 3 : Service Exception".
        labelErrorText.Text = String.Format("Error {0} : {1}", Convert.ToInt16(iopResult.Status), errorText);

        // Both Hint and StackTrace must be non-null here. When both are empty, the Details button
        // stays hidden as set in the designer.
        if (iopResult.Hint.Length > 0 || iopResult.StackTrace.Length > 0)
        {
            buttonDetails.Visible = true;
        }

    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
        // Standard dispose pattern: the component container is released only on an explicit
        // Dispose (disposing true), while the base form is always disposed.
        if( disposing )
        {
            if (components != null) 
            {
                components.Dispose();
            }
        }
        base.Dispose( disposing );
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.button1 = new System.Windows.Forms.Button();
        this.labelErrorMessage = new System.Windows.Forms.Label();
        this.labelErrorHint = new System.Windows.Forms.Label();
        this.labelErrorText = new System.Windows.Forms.Label();
        this.buttonDetails = new System.Windows.Forms.Button();
        this.SuspendLayout();
        //
        // button1
        //
        this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
        this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.button1.Location = new System.Drawing.Point(198, 127);
        this.button1.Name = "button1";
        this.button1.Size = new System.Drawing.Size(106, 23);
        this.button1.TabIndex = 0;
        this.button1.Text = "OK";
        this.button1.UseVisualStyleBackColor = true;
        this.button1.Click += new System.EventHandler(this.button1_Click);
        //
        // labelErrorMessage
        //
        this.labelErrorMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
        this.labelErrorMessage.Location = new System.Drawing.Point(7, 38);
        this.labelErrorMessage.Name = "labelErrorMessage";
        this.labelErrorMessage.Size = new System.Drawing.Size(477, 40);
        this.labelErrorMessage.TabIndex = 2;
        this.labelErrorMessage.Text = "Message";
        this.labelErrorMessage.UseCompatibleTextRendering = true;
        //
        // labelErrorHint
        //
        this.labelErrorHint.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                    | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
        this.labelErrorHint.Location = new System.Drawing.Point(4, 78);
        this.labelErrorHint.Name = "labelErrorHint";
        this.labelErrorHint.Size = new System.Drawing.Size(472, 46);
        this.labelErrorHint.TabIndex = 3;
        //
        // labelErrorText
        //
        this.labelErrorText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
        this.labelErrorText.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.labelErrorText.Location = new System.Drawing.Point(7, 19);
        this.labelErrorText.Name = "labelErrorText";
        this.labelErrorText.Size = new System.Drawing.Size(477, 19);
        this.labelErrorText.TabIndex = 6;
        this.labelErrorText.Text = "Fehler 3 : Service Exception";
        this.labelErrorText.UseCompatibleTextRendering = true;
        //
        // buttonDetails
        //
        this.buttonDetails.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.buttonDetails.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.buttonDetails.Location = new System.Drawing.Point(378, 127);
        this.buttonDetails.Name = "buttonDetails";
        this.buttonDetails.Size = new System.Drawing.Size(106, 22);
        this.buttonDetails.TabIndex = 1;
        this.buttonDetails.Text = "Details";
        this.buttonDetails.UseVisualStyleBackColor = true;
        this.buttonDetails.Visible = false;
        this.buttonDetails.Click += new System.EventHandler(this.buttonDetails_Click);
        //
        // ErrorForm
        //
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.SystemColors.Window;
        this.ClientSize = new System.Drawing.Size(496, 157);
        this.Controls.Add(this.labelErrorHint);
        this.Controls.Add(this.labelErrorMessage);
        this.Controls.Add(this.labelErrorText);
        this.Controls.Add(this.buttonDetails);
        this.Controls.Add(this.button1);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "ErrorForm";
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = "PELVEZO Online Licence";
        this.TopMost = true;
        this.Load += new System.EventHandler(this.ErrorForm_Load);
        this.ResumeLayout(false);

    }
    #endregion
}
}
