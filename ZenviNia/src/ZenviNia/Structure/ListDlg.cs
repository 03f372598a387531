/*
 * Modal picker that shows a combo box of names, with the caller's button captions and title. OK
 * copies the combo text into nomList and closes with DialogResult.OK. Cancel closes with
 * DialogResult.Cancel and leaves nomList untouched.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ZenviNia.Structure
{
    public partial class ListDlg : Form
    {
        public string nomList;
        public ListDlg(String[] listnames, string strOKButton, string strAbortButton, string title, Boolean editable)
        {
            InitializeComponent();
            ListCombo.Items.AddRange(listnames);
            OkButton.Text = strOKButton;
            CancelButton.Text = strAbortButton;
            this.Text = title;
            // Non-editable mode limits input to the listed items and preselects the first one when
            // the list isn't empty. Editable mode lets the user type a name.
            if (editable == false)
            {
                ListCombo.DropDownStyle = ComboBoxStyle.DropDownList;
                if (ListCombo.Items.Count > 0)
                    ListCombo.SelectedIndex = 0;
            }
            else
                ListCombo.DropDownStyle = ComboBoxStyle.DropDown;
        }

        private void buttonSecretAbort_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void buttonSecretOk_Click(object sender, EventArgs e)
        {
            // What has been written or selected
            nomList = ListCombo.Text;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
