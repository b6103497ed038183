/*
 * Warning dialog about a ticket that is about to expire. Its headline and body texts come from the
 * form's resources and are used as format strings. On Load, the placeholder in each text is
 * replaced by the remaining ticket hours read from the IOPConnection singleton's local state.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SOLVIVEL.IOPInterface
{
	public class TicketNearlyExpiredForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Label labelHeadline;
        private System.Windows.Forms.Button buttonOK;
        private Label labelText;

		public TicketNearlyExpiredForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
        private void TicketNearlyExpiredForm_Load(object sender, System.EventArgs e)
        {
            // Each resource text must use {0} for the hour count, e.g. 12 remaining hours fills
            // both labels with 12. Stray braces in the text would make String.Format throw.
            labelHeadline.Text = String.Format(labelHeadline.Text, IOPConnection.Instance.LocalState.RemainingTicketHours);
            labelText.Text = String.Format(labelText.Text, IOPConnection.Instance.LocalState.RemainingTicketHours);
        }
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TicketNearlyExpiredForm));
            this.labelHeadline = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.labelText = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelHeadline
            // 
            resources.ApplyResources(this.labelHeadline, "labelHeadline");
            this.labelHeadline.BackColor = System.Drawing.SystemColors.Window;
            this.labelHeadline.ForeColor = System.Drawing.Color.Red;
            this.labelHeadline.Name = "labelHeadline";
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // labelText
            // 
            resources.ApplyResources(this.labelText, "labelText");
            this.labelText.Name = "labelText";
            // 
            // TicketNearlyExpiredForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.labelText);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.labelHeadline);
            this.Name = "TicketNearlyExpiredForm";
            this.Load += new System.EventHandler(this.TicketNearlyExpiredForm_Load);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
