/*
 * Collects login, contact and invoice address data, checks that the required text boxes are
 * filled, and then makes two calls through the shared IOPConnection instance: one creates the
 * account and one fills in its company details. The country list is fetched when the form is
 * shown, then sorted and displayed by German or English name depending on the user's language.
 * Once the account is created, the login data and company ID are stored in LocalState. If the
 * company edit also succeeds, this form closes and an activation form opens under the same owner.
 */
using IOPSetup;
using IOPUtils;
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;


namespace SOLVIVEL.IOPInterface
{
    public partial class CreateAccountForm : Form
    {
        /// <summary>
        /// Holds the sorted country list that is bound to comboBoxIACountry in
        /// CreateAccountForm_Shown.
        /// </summary>
        ServiceReferenceIOP.Countries[] iaCountries;

        public CreateAccountForm()
        {
            InitializeComponent();
        }

        private void buttonCreateAccount_Click(object sender, EventArgs e)
        {
            // Region and the second and third company lines are not checked here, so they may stay
            // empty.
            if (textBoxLoginName.Text == "" || textBoxLoginPassword.Text == "" || textBoxLoginPasswordRepeat.Text == "" || textBoxEMail.Text == "" ||
                textBoxIACompany1.Text == "" || textBoxIAStreet.Text == "" || textBoxIACity.Text == "" || textBoxIAZip.Text == "" ||
                textBoxName.Text == "" || textBoxFirstName.Text == "" || textBoxTelephon.Text == "")
            {
                // The validating handler never reads its event args, so passing null is enough to
                // mark every empty required field at once.
                textBox_Validating(textBoxLoginName, null);
                textBox_Validating(textBoxLoginPassword, null);
                textBox_Validating(textBoxLoginPasswordRepeat, null);
                textBox_Validating(textBoxEMail, null);
                textBox_Validating(textBoxIACompany1, null);
                textBox_Validating(textBoxIAStreet, null);
                textBox_Validating(textBoxIACity, null);
                textBox_Validating(textBoxIAZip, null);
                textBox_Validating(textBoxName, null);
                textBox_Validating(textBoxFirstName, null);
                textBox_Validating(textBoxTelephon, null);
                return;
            }
            int iCompanyId = 0;

            // The same selected country ID is used for both the company address and the invoice
            // address.
            int iCountryId = (int)comboBoxIACountry.SelectedValue;
            int iInvoiceCountryId = (int)comboBoxIACountry.SelectedValue;

            // CreateAccount writes the new company ID into iCompanyId through ref, and that ID is
            // used only when the status is Ok.
            IOPResult result = IOPConnection.Instance.CreateAccount(this, textBoxLoginName.Text, textBoxLoginPassword.Text,
                                                                    textBoxLoginPasswordRepeat.Text, textBoxEMail.Text, ref iCompanyId);
            if(result.Status == IOPStatus.IOPStat_Ok ) 
            {
                // The result and the stored credentials are set before EditCompany runs, so they
                // stay set even if that call fails.
                DialogResult = DialogResult.OK;
                IOPConnection.Instance.LocalState.LoginName = textBoxLoginName.Text;
                IOPConnection.Instance.LocalState.LoginPassword = textBoxLoginPassword.Text;
                IOPConnection.Instance.LocalState.CompanyID = iCompanyId;
                // Empty strings fill the seven invoice address text parameters, and only the
                // invoice country is passed.
                result = IOPConnection.Instance.EditCompany(this, iCompanyId, textBoxIACompany1.Text, textBoxIACompany2.Text, textBoxIACompany3.Text, 
                                                                        textBoxIAStreet.Text, textBoxIAZip.Text, textBoxIACity.Text, textBoxIARegion.Text, iCountryId,
                                                                        "", "", "", "", "", "", "", iInvoiceCountryId,
                                                                        comboBoxSalutation.Text, textBoxName.Text, textBoxFirstName.Text, textBoxTelephon.Text );
                if(result.Status == IOPStatus.IOPStat_Ok ) 
                {
                    ActivateAccountForm frmActivateAcccount = new ActivateAccountForm();
                    frmActivateAcccount.labelEMail.Text = textBoxEMail.Text;
                    // Owner is read before Close so the activation dialog can be shown under the
                    // same parent.
                    Form ParentCreateAccount = Owner;
                    this.Close();
                    frmActivateAcccount.ShowDialog(ParentCreateAccount);
                }
                else
                {
                    IOPConnection.Instance.ShowLastError(result, this);
                }
            }
            else
            {
                IOPConnection.Instance.ShowLastError(result, this);
            }
        }

        /// <summary>
        /// Once the data source is bound, the display member follows the same language choice that
        /// decides the sort order.
        /// </summary>
        private void CreateAccountForm_Shown(object sender, EventArgs e)
        {
            iaCountries = IOPConnection.Instance.GetCountries(this);
            if (IOPConnection.Instance.LocalState.UserLanguage == "DEU")
                iaCountries = iaCountries.Select(c => c).OrderBy(x => x.Name_DEU).ToArray();
            else
                iaCountries = iaCountries.Select(c => c).OrderBy(x => x.Name_ENU).ToArray();

            comboBoxIACountry.DataSource = iaCountries;
            comboBoxIACountry.DisplayMember = IOPConnection.Instance.LocalState.UserLanguage == "DEU" ? "Name_DEU" : "Name_ENU";
            comboBoxIACountry.ValueMember = "ID";
            // Selects the country by ID rather than by list position, so the sort order does not
            // change which country is picked.
            comboBoxIACountry.SelectedValue = 68;

        }

        private void CreateAccountForm_Load(object sender, EventArgs e)
        {
            // A form with no owner is centered on the screen instead of on a parent.
            if (Owner == null)
                StartPosition = FormStartPosition.CenterScreen;
        }

        private void CreateAccountForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Clearing Cancel lets the form close no matter what set it earlier.
            e.Cancel = false;
        }

        /// <summary>
        /// Never sets e.Cancel, so focus can still leave an empty box. Text made only of spaces
        /// counts as filled.
        /// </summary>
        private void textBox_Validating(object sender, CancelEventArgs e)
        {
            var textBox = sender as TextBox;
            if (textBox != null)
            {
                // Check that the textbox is not empty
                if (textBox.Text != "")
                { // reset Error Provider Text
                    ErrorProvider.SetError(textBox, "");
                }
                else
                { // Set error with Error Provider
                    ErrorProvider.SetError(textBox, IOPInterfaceRes.ValidateNonEmptyField);
                }
            }
        }

        private void chkDataPrivacy_CheckStateChanged(object sender, EventArgs e)
        {

            // The create button is visible only while the box is checked. The checkbox has
            // CausesValidation off, so clicking it does not validate the field that loses focus.
            buttonCreateAccount.Visible = chkDataPrivacy.Checked;
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            //Call the Process.Start method to open the default browser  
            //with a URL:  
            System.Diagnostics.Process.Start(IOPInterfaceRes.PrivacyPolicyUrl);
        }
    }
}
