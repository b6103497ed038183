namespace SOLVIVEL.IOPInterface
{
    partial class CreateAccountForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateAccountForm));
            this.groupBoxAccount = new System.Windows.Forms.GroupBox();
            this.textBoxEMail = new System.Windows.Forms.TextBox();
            this.labelEMail = new System.Windows.Forms.Label();
            this.textBoxLoginPasswordRepeat = new System.Windows.Forms.TextBox();
            this.textBoxLoginPassword = new System.Windows.Forms.TextBox();
            this.textBoxLoginName = new System.Windows.Forms.TextBox();
            this.labelLoginPasswordRepeat = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.labelLoginPassword = new System.Windows.Forms.Label();
            this.labelLoginName = new System.Windows.Forms.Label();
            this.buttonCreateAccount = new System.Windows.Forms.Button();
            this.groupBoxInvoice = new System.Windows.Forms.GroupBox();
            this.comboBoxIACountry = new System.Windows.Forms.ComboBox();
            this.textBoxIAStreet = new System.Windows.Forms.TextBox();
            this.textBoxIARegion = new System.Windows.Forms.TextBox();
            this.textBoxIACity = new System.Windows.Forms.TextBox();
            this.textBoxIAZip = new System.Windows.Forms.TextBox();
            this.textBoxIACompany3 = new System.Windows.Forms.TextBox();
            this.textBoxIACompany2 = new System.Windows.Forms.TextBox();
            this.labelIACountry = new System.Windows.Forms.Label();
            this.labelRARegion = new System.Windows.Forms.Label();
            this.textBoxIACompany1 = new System.Windows.Forms.TextBox();
            this.labelIACity = new System.Windows.Forms.Label();
            this.labelIAZip = new System.Windows.Forms.Label();
            this.labelIAStreet = new System.Windows.Forms.Label();
            this.labelIACompany = new System.Windows.Forms.Label();
            this.groupBoxContact = new System.Windows.Forms.GroupBox();
            this.comboBoxSalutation = new System.Windows.Forms.ComboBox();
            this.labelTelephon = new System.Windows.Forms.Label();
            this.labelSalutation = new System.Windows.Forms.Label();
            this.labelName = new System.Windows.Forms.Label();
            this.textBoxFirstName = new System.Windows.Forms.TextBox();
            this.textBoxTelephon = new System.Windows.Forms.TextBox();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.ErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.chkDataPrivacy = new System.Windows.Forms.CheckBox();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.groupBoxAccount.SuspendLayout();
            this.groupBoxInvoice.SuspendLayout();
            this.groupBoxContact.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxAccount
            // 
            this.groupBoxAccount.Controls.Add(this.textBoxEMail);
            this.groupBoxAccount.Controls.Add(this.labelEMail);
            this.groupBoxAccount.Controls.Add(this.textBoxLoginPasswordRepeat);
            this.groupBoxAccount.Controls.Add(this.textBoxLoginPassword);
            this.groupBoxAccount.Controls.Add(this.textBoxLoginName);
            this.groupBoxAccount.Controls.Add(this.labelLoginPasswordRepeat);
            this.groupBoxAccount.Controls.Add(this.label1);
            this.groupBoxAccount.Controls.Add(this.labelLoginPassword);
            this.groupBoxAccount.Controls.Add(this.labelLoginName);
            resources.ApplyResources(this.groupBoxAccount, "groupBoxAccount");
            this.groupBoxAccount.Name = "groupBoxAccount";
            this.groupBoxAccount.TabStop = false;
            // 
            // textBoxEMail
            // 
            resources.ApplyResources(this.textBoxEMail, "textBoxEMail");
            this.textBoxEMail.Name = "textBoxEMail";
            this.textBoxEMail.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_Validating);
            // 
            // labelEMail
            // 
            resources.ApplyResources(this.labelEMail, "labelEMail");
            this.labelEMail.Name = "labelEMail";
            // 
            // textBoxLoginPasswordRepeat
            // 
            resources.ApplyResources(this.textBoxLoginPasswordRepeat, "textBoxLoginPasswordRepeat");
            this.textBoxLoginPasswordRepeat.Name = "textBoxLoginPasswordRepeat";
            this.textBoxLoginPasswordRepeat.UseSystemPasswordChar = true;
            this.textBoxLoginPasswordRepeat.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_Validating);
            // 
            // textBoxLoginPassword
            // 
            resources.ApplyResources(this.textBoxLoginPassword, "textBoxLoginPassword");
            this.textBoxLoginPassword.Name = "textBoxLoginPassword";
            this.textBoxLoginPassword.UseSystemPasswordChar = true;
            this.textBoxLoginPassword.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_Validating);
            // 
            // textBoxLoginName
            // 
            resources.ApplyResources(this.textBoxLoginName, "textBoxLoginName");
            this.textBoxLoginName.Name = "textBoxLoginName";
            this.textBoxLoginName.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_Validating);
            // 
            // labelLoginPasswordRepeat
            // 
            resources.ApplyResources(this.labelLoginPasswordRepeat, "labelLoginPasswordRepeat");
            this.labelLoginPasswordRepeat.Name = "labelLoginPasswordRepeat";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // labelLoginPassword
            // 
            resources.ApplyResources(this.labelLoginPassword, "labelLoginPassword");
            this.labelLoginPassword.Name = "labelLoginPassword";
            // 
            // labelLoginName
            // 
            resources.ApplyResources(this.labelLoginName, "labelLoginName");
            this.labelLoginName.Name = "labelLoginName";
            // 
            // buttonCreateAccount
            // 
            resources.ApplyResources(this.buttonCreateAccount, "buttonCreateAccount");
            this.buttonCreateAccount.Name = "buttonCreateAccount";
            this.buttonCreateAccount.UseVisualStyleBackColor = true;
            this.buttonCreateAccount.Click += new System.EventHandler(this.buttonCreateAccount_Click);
            // 
            // groupBoxInvoice
            // 
            resources.ApplyResources(this.groupBoxInvoice, "groupBoxInvoice");
            this.groupBoxInvoice.Controls.Add(this.comboBoxIACountry);
            this.groupBoxInvoice.Controls.Add(this.textBoxIAStreet);
            this.groupBoxInvoice.Controls.Add(this.textBoxIARegion);
            this.groupBoxInvoice.Controls.Add(this.textBoxIACity);
            this.groupBoxInvoice.Controls.Add(this.textBoxIAZip);
            this.groupBoxInvoice.Controls.Add(this.textBoxIACompany3);
            this.groupBoxInvoice.Controls.Add(this.textBoxIACompany2);
            this.groupBoxInvoice.Controls.Add(this.labelIACountry);
            this.groupBoxInvoice.Controls.Add(this.labelRARegion);
            this.groupBoxInvoice.Controls.Add(this.textBoxIACompany1);
            this.groupBoxInvoice.Controls.Add(this.labelIACity);
            this.groupBoxInvoice.Controls.Add(this.labelIAZip);
            this.groupBoxInvoice.Controls.Add(this.labelIAStreet);
            this.groupBoxInvoice.Controls.Add(this.labelIACompany);
            this.groupBoxInvoice.Name = "groupBoxInvoice";
            this.groupBoxInvoice.TabStop = false;
            // 
            // comboBoxIACountry
            // 
            resources.ApplyResources(this.comboBoxIACountry, "comboBoxIACountry");
            this.comboBoxIACountry.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxIACountry.FormattingEnabled = true;
            this.comboBoxIACountry.Name = "comboBoxIACountry";
            // 
            // textBoxIAStreet
            // 
            resources.ApplyResources(this.textBoxIAStreet, "textBoxIAStreet");
            this.textBoxIAStreet.Name = "textBoxIAStreet";
            this.textBoxIAStreet.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_Validating);
            // 
            // textBoxIARegion
            // 
            resources.ApplyResources(this.textBoxIARegion, "textBoxIARegion");
            this.textBoxIARegion.Name = "textBoxIARegion";
            // 
            // textBoxIACity
            // 
            resources.ApplyResources(this.textBoxIACity, "textBoxIACity");
            this.textBoxIACity.Name = "textBoxIACity";
            this.textBoxIACity.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_Validating);
            // 
            // textBoxIAZip
            // 
            resources.ApplyResources(this.textBoxIAZip, "textBoxIAZip");
            this.textBoxIAZip.Name = "textBoxIAZip";
            this.textBoxIAZip.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_Validating);
            // 
            // textBoxIACompany3
            // 
            resources.ApplyResources(this.textBoxIACompany3, "textBoxIACompany3");
            this.textBoxIACompany3.Name = "textBoxIACompany3";
            // 
            // textBoxIACompany2
            // 
            resources.ApplyResources(this.textBoxIACompany2, "textBoxIACompany2");
            this.textBoxIACompany2.Name = "textBoxIACompany2";
            // 
            // labelIACountry
            // 
            resources.ApplyResources(this.labelIACountry, "labelIACountry");
            this.labelIACountry.Name = "labelIACountry";
            // 
            // labelRARegion
            // 
            resources.ApplyResources(this.labelRARegion, "labelRARegion");
            this.labelRARegion.Name = "labelRARegion";
            // 
            // textBoxIACompany1
            // 
            resources.ApplyResources(this.textBoxIACompany1, "textBoxIACompany1");
            this.textBoxIACompany1.Name = "textBoxIACompany1";
            this.textBoxIACompany1.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_Validating);
            // 
            // labelIACity
            // 
            resources.ApplyResources(this.labelIACity, "labelIACity");
            this.labelIACity.Name = "labelIACity";
            // 
            // labelIAZip
            // 
            resources.ApplyResources(this.labelIAZip, "labelIAZip");
            this.labelIAZip.Name = "labelIAZip";
            // 
            // labelIAStreet
            // 
            resources.ApplyResources(this.labelIAStreet, "labelIAStreet");
            this.labelIAStreet.Name = "labelIAStreet";
            // 
            // labelIACompany
            // 
            resources.ApplyResources(this.labelIACompany, "labelIACompany");
            this.labelIACompany.Name = "labelIACompany";
            // 
            // groupBoxContact
            // 
            this.groupBoxContact.Controls.Add(this.comboBoxSalutation);
            this.groupBoxContact.Controls.Add(this.labelTelephon);
            this.groupBoxContact.Controls.Add(this.labelSalutation);
            this.groupBoxContact.Controls.Add(this.labelName);
            this.groupBoxContact.Controls.Add(this.textBoxFirstName);
            this.groupBoxContact.Controls.Add(this.textBoxTelephon);
            this.groupBoxContact.Controls.Add(this.textBoxName);
            resources.ApplyResources(this.groupBoxContact, "groupBoxContact");
            this.groupBoxContact.Name = "groupBoxContact";
            this.groupBoxContact.TabStop = false;
            // 
            // comboBoxSalutation
            // 
            this.comboBoxSalutation.FormattingEnabled = true;
            this.comboBoxSalutation.Items.AddRange(new object[] {
            resources.GetString("comboBoxSalutation.Items"),
            resources.GetString("comboBoxSalutation.Items1"),
            resources.GetString("comboBoxSalutation.Items2"),
            resources.GetString("comboBoxSalutation.Items3")});
            resources.ApplyResources(this.comboBoxSalutation, "comboBoxSalutation");
            this.comboBoxSalutation.Name = "comboBoxSalutation";
            // 
            // labelTelephon
            // 
            resources.ApplyResources(this.labelTelephon, "labelTelephon");
            this.labelTelephon.Name = "labelTelephon";
            // 
            // labelSalutation
            // 
            resources.ApplyResources(this.labelSalutation, "labelSalutation");
            this.labelSalutation.Name = "labelSalutation";
            // 
            // labelName
            // 
            resources.ApplyResources(this.labelName, "labelName");
            this.labelName.Name = "labelName";
            // 
            // textBoxFirstName
            // 
            resources.ApplyResources(this.textBoxFirstName, "textBoxFirstName");
            this.textBoxFirstName.Name = "textBoxFirstName";
            this.textBoxFirstName.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_Validating);
            // 
            // textBoxTelephon
            // 
            resources.ApplyResources(this.textBoxTelephon, "textBoxTelephon");
            this.textBoxTelephon.Name = "textBoxTelephon";
            this.textBoxTelephon.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_Validating);
            // 
            // textBoxName
            // 
            resources.ApplyResources(this.textBoxName, "textBoxName");
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_Validating);
            // 
            // ErrorProvider
            // 
            this.ErrorProvider.ContainerControl = this;
            // 
            // chkDataPrivacy
            // 
            resources.ApplyResources(this.chkDataPrivacy, "chkDataPrivacy");
            this.chkDataPrivacy.CausesValidation = false;
            this.chkDataPrivacy.Name = "chkDataPrivacy";
            this.chkDataPrivacy.UseVisualStyleBackColor = true;
            this.chkDataPrivacy.CheckStateChanged += new System.EventHandler(this.chkDataPrivacy_CheckStateChanged);
            // 
            // linkLabel1
            // 
            resources.ApplyResources(this.linkLabel1, "linkLabel1");
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.TabStop = true;
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // CreateAccountForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.chkDataPrivacy);
            this.Controls.Add(this.groupBoxInvoice);
            this.Controls.Add(this.buttonCreateAccount);
            this.Controls.Add(this.groupBoxContact);
            this.Controls.Add(this.groupBoxAccount);
            this.Name = "CreateAccountForm";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CreateAccountForm_FormClosing);
            this.Load += new System.EventHandler(this.CreateAccountForm_Load);
            this.Shown += new System.EventHandler(this.CreateAccountForm_Shown);
            this.groupBoxAccount.ResumeLayout(false);
            this.groupBoxAccount.PerformLayout();
            this.groupBoxInvoice.ResumeLayout(false);
            this.groupBoxInvoice.PerformLayout();
            this.groupBoxContact.ResumeLayout(false);
            this.groupBoxContact.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ErrorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.GroupBox groupBoxAccount;
        private System.Windows.Forms.TextBox textBoxLoginPasswordRepeat;
        private System.Windows.Forms.TextBox textBoxLoginPassword;
        private System.Windows.Forms.TextBox textBoxLoginName;
        private System.Windows.Forms.Label labelLoginPasswordRepeat;
        private System.Windows.Forms.Label labelLoginPassword;
        private System.Windows.Forms.Label labelLoginName;
        private System.Windows.Forms.Button buttonCreateAccount;
        private System.Windows.Forms.TextBox textBoxEMail;
        private System.Windows.Forms.Label labelEMail;
        private System.Windows.Forms.GroupBox groupBoxInvoice;
        private System.Windows.Forms.TextBox textBoxIACompany1;
        private System.Windows.Forms.Label labelIACompany;
        private System.Windows.Forms.TextBox textBoxIAStreet;
        private System.Windows.Forms.TextBox textBoxIARegion;
        private System.Windows.Forms.TextBox textBoxIACity;
        private System.Windows.Forms.TextBox textBoxIAZip;
        private System.Windows.Forms.TextBox textBoxIACompany3;
        private System.Windows.Forms.TextBox textBoxIACompany2;
        private System.Windows.Forms.Label labelIACountry;
        private System.Windows.Forms.Label labelRARegion;
        private System.Windows.Forms.Label labelIACity;
        private System.Windows.Forms.Label labelIAZip;
        private System.Windows.Forms.Label labelIAStreet;
        private System.Windows.Forms.GroupBox groupBoxContact;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.TextBox textBoxFirstName;
        private System.Windows.Forms.ComboBox comboBoxSalutation;
        private System.Windows.Forms.Label labelTelephon;
        private System.Windows.Forms.Label labelSalutation;
        private System.Windows.Forms.TextBox textBoxTelephon;
        private System.Windows.Forms.ComboBox comboBoxIACountry;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ErrorProvider ErrorProvider;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.CheckBox chkDataPrivacy;
    }
}
