/*
 * Shows a modal dialog for requesting a trial license key, with the machine fingerprint in a
 * read-only text area. The fingerprint comes from FileValidator.ayx with two LicenseConstants
 * values. Request Key opens a prefilled web request that carries the fingerprint. If starting that
 * request throws, the fingerprint is copied to the clipboard and line2 says so. Register opens a
 * registration page. Send Request and Download call FileValidator.Validator methods directly, and
 * nothing here uses their results.
 */
using Eto.Forms;
using Eto.Drawing;
using System.Diagnostics;
using Rhino;
using Rhino.UI;
using IOPath=System.IO.Path;
namespace ZenviNia.Forms {
   public class requestLicense : Dialog<bool> {

      /// <summary>
      /// These are fields so that generateRequest can change their text after the dialog has been
      /// built.
      /// </summary>
      TextArea line1 = new TextArea();
      Label line2 = new Label();

      public requestLicense() {
         Title = ("Request A 30 Day Trial License Key");
         Padding=new Padding( 5 );
         Result = false;
         Height = 600;
         Width = 1000;
         this.WindowStyle = WindowStyle.Utility;

         Padding padding=new Padding( 5, 10, 5, 5 );
         Size spacing=new Size( 5, 5 );
         Button btnOk = new Button() { Text = "Request Key" };
         btnOk.Click += delegate { generateRequest(); };
         Button btnRegister = new Button() { Text = "Register" };
         btnRegister.Click += delegate { register(); };
         Button btnSend = new Button() { Text = "Send Request" };
         btnSend.Click += delegate { FileValidator.Validator.ays(); };
         Button btnLicense = new Button() { Text = "Download" };
         btnLicense.Click += delegate { FileValidator.Validator.azx(); };
         // The trailing null cell takes up the leftover width, so the four buttons keep their
         // natural size.
         TableLayout buttons=new TableLayout() { Padding=padding, Spacing=spacing,
            Rows= { new TableRow(btnOk, btnRegister, btnSend, btnLicense, null) }
         };

         string fp = FileValidator.ayx(LicenseConstants.arp, LicenseConstants.tkm);
         line1.Text = "Machine Fingerprint=" + fp;
         line1.ReadOnly = true;
         line2.Text = "If anything does not work please click Request above and copy the output";
         TableLayout content=new TableLayout() { Padding=padding, Spacing=spacing,
            Rows= { new TableRow(line1) }
         };
         Content = new TableLayout() {
            Padding=new Padding( 5 ),
            Spacing = new Size( 5, 5 ),
            Rows = { new TableRow( buttons ),
               new TableRow( line2),
               new TableRow( content)
            }
         };
      }
      private void generateRequest() {
         // The fingerprint is computed again on each click, using the same arguments as the
         // constructor.
         string fp = FileValidator.ayx(LicenseConstants.arp, LicenseConstants.tkm);
         this.line1.Text = "Click Register Machine here if not done already" + fp;
         try {
            System.Diagnostics.Process p=new System.Diagnostics.Process();
            string url = "https://www.vendor.example/eula/eula.php?companyName=&myAddress=&myCountry=United%20Kingdom&email=downloads@vendor.example&message=\r\nPlease send me a 30 day trial key for the renriBex plugin for Rhino";
            // The fingerprint follows a line break inside the message value, so the request text
            // includes it.
            url += "\r\nMachine Fingerprint=" + fp;
            // Any exception from building or starting the process goes to the catch, which puts
            // the fingerprint on the clipboard instead.
            p.StartInfo.FileName = url; p.Start();
         } catch { ggBasic.SetClipboardText(fp); this.line2.Text = "Clipboard has email output"; }
      }
      private void register() {
         // UseShellExecute is true so that the address opens in the system's default handler.
         Process.Start( new ProcessStartInfo( "https://www.vendor.example/index.php/ifc-product/rhinoifc-register/" ) { UseShellExecute = true } );
      }
   }
}
