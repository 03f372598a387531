/*
 * Windows Forms dialog for getting a license. The constructor fills the client field and the text
 * box with the string from FileValidator.ayx. The buttons then open a prefilled email carrying
 * that string, open a checkout page in the browser, or call FileValidator.Validator.azx and
 * FileValidator.Validator.Validate. InitializeComponent wires only four click handlers.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.ServiceModel;
using MellaVex;

namespace ZenviNia.Forms
{
    public class requestLicense : Form
    {        
        /// <summary>
        /// Stays empty until the constructor or RequestButton_Click assigns it; RequestButton_Click
        /// treats empty as the cue to call ayx again.
        /// </summary>
        internal string client = "";

        private IContainer components;
        internal TextBox keyText;
        private Button requestButton;
        private Button retrieveButton;
        private Button testButton;
        private Label infoLabel;
        private Button payButton;
            

        public requestLicense()
        {
            // With no network available the constructor returns before InitializeComponent, so no
            // controls are created and client stays empty.
            if (!System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
                return;

            InitializeComponent();

            // On OSX only the label text changes; ayx still runs next and its result still goes
            // into keyText.
            if (GGRhinoUtil.Instance.IsRunningOnOSX())
                infoLabel.Text = "Unable to get client name in OSX. Please click the link above";
            // The chained assignment puts the same string in both the field and the text box.
            client = keyText.Text = FileValidator.ayx(DalmeLio.Brand, DalmeLio.App);
        }

        private void RequestLicense_Load(object sender, EventArgs e)
        {
        }

        private void OpenFileDialog_FileOk(object sender, EventArgs e)
        {
            this.Close();
        }

        private void RequestButton_Click(object sender, EventArgs e)
        {
            try
            {
                Process p = new Process();
                string url = "mailto:info@vendor.example?subject=gdalmeLio%20license%20request";
                if (string.IsNullOrEmpty(client))
                    client = keyText.Text = FileValidator.ayx(DalmeLio.Brand, DalmeLio.App);
                // The client string is appended unescaped to the mailto body, after an encoded
                // newline and the word Client.
                url = url + "&body=%0AClient%20" + client;

                p.StartInfo.FileName = url;
                // Shell execution hands the mailto URL to the default mail handler; any exception
                // from this block is swallowed by the empty catch.
                p.StartInfo.UseShellExecute = true;
                p.Start();
            }
            catch (Exception)
            {
            }
        }
        private void RetrieveButton_Click(object sender, EventArgs e)
        {
            FileValidator.Validator.azx();
        }
        private void TestButton_Click(object sender, EventArgs e)
        {
            FileValidator.Validator.Validate();
        }
        private void CloseButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void PayButton_Click(object sender, EventArgs e)
        {
            Process.Start(new ProcessStartInfo("http://www.vendor.example/checkout/cart/add/product/16073/qty/1")
            {
                UseShellExecute = true
            });
        }
        private void PayPalButton_Click(object sender, EventArgs e)
        {
            string url = "https://www.paypal.com/cgi-bin/webscr?";
            string item = "";
            item += DalmeLio.Brand + "%20" + DalmeLio.Product;

            Process.Start(new ProcessStartInfo(url + "business=sales@vendor.example&cmd=_xclick&currency_code=AUD&item_name=" + item + "%20Term%20Licences&quantity=1&amount=1")
            {
                UseShellExecute = true
            });
        }
                
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                IContainer container = this.components;
                // InitializeComponent never assigns components, so this null check decides whether
                // anything is disposed here.
                if (container != null)
                    container.Dispose();
            }
            base.Dispose(disposing);
        }
        
        private void InitializeComponent()
        {
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(requestLicense));
            this.keyText = new TextBox();
            this.requestButton = new Button();
            this.retrieveButton = new Button();
            this.testButton = new Button();
            this.infoLabel = new Label();
            this.payButton = new Button();
            base.SuspendLayout();
            this.keyText.BorderStyle = BorderStyle.FixedSingle;
            this.keyText.Location = new Point(13, 94);
            this.keyText.Margin = new Padding(4, 4, 4, 4);
            this.keyText.Multiline = true;
            this.keyText.Name = "KeyText";
            this.keyText.ScrollBars = ScrollBars.Vertical;
            this.keyText.Size = new Size(1052, 489);
            this.keyText.TabIndex = 1;
            this.requestButton.Location = new Point(4, 15);
            this.requestButton.Margin = new Padding(4, 4, 4, 4);
            this.requestButton.Name = "RequestButton";
            this.requestButton.Size = new Size(356, 33);
            this.requestButton.TabIndex = 2;
            this.requestButton.Text = "Request a license from ZenviNia";
            this.requestButton.UseVisualStyleBackColor = true;
            this.requestButton.Click += new EventHandler(RequestButton_Click);
            this.retrieveButton.Location = new Point(601, 15);
            this.retrieveButton.Margin = new Padding(4, 4, 4, 4);
            this.retrieveButton.Name = "OKButton";
            this.retrieveButton.Size = new Size(228, 33);
            this.retrieveButton.TabIndex = 4;
            this.retrieveButton.Text = "Retrieve License";
            this.retrieveButton.UseVisualStyleBackColor = true;
            this.retrieveButton.Click += new EventHandler(RetrieveButton_Click);
            this.testButton.Location = new Point(837, 15);
            this.testButton.Margin = new Padding(4, 4, 4, 4);
            this.testButton.Name = "CancelButton";
            this.testButton.Size = new Size(197, 33);
            this.testButton.TabIndex = 5;
            this.testButton.Text = "Test";
            this.testButton.UseVisualStyleBackColor = true;
            this.testButton.Click += new EventHandler(TestButton_Click);
            this.infoLabel.AutoSize = true;
            this.infoLabel.Location = new Point(16, 63);
            this.infoLabel.Margin = new Padding(4, 0, 4, 0);
            this.infoLabel.Name = "Label2";
            this.infoLabel.Size = new Size(798, 17);
            this.infoLabel.TabIndex = 7;
            this.infoLabel.Text = "Send application generated email to send request and we will send back a license file";
            this.payButton.Location = new Point(368, 15);
            this.payButton.Margin = new Padding(4, 4, 4, 4);
            this.payButton.Name = "PayPal";
            this.payButton.Size = new Size(225, 33);
            this.payButton.TabIndex = 8;
            this.payButton.Text = "Pay to download dalmeLio";
            this.payButton.UseVisualStyleBackColor = true;
            this.payButton.Click += new EventHandler(PayButton_Click);
            base.AutoScaleDimensions = new SizeF(8f, 16f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(1078, 597);
            base.Controls.Add(this.payButton);
            base.Controls.Add(this.infoLabel);
            base.Controls.Add(this.testButton);
            base.Controls.Add(this.retrieveButton);
            base.Controls.Add(this.requestButton);
            base.Controls.Add(this.keyText);
            base.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            base.Icon = (Icon)componentResourceManager.GetObject("$this.Icon");
            base.Margin = new Padding(4, 4, 4, 4);
            base.Name = "requestLicense";
            this.Text = "Request licence";
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
