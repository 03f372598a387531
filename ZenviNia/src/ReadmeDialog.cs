/*
 * Shows a modal dialog that returns true when Restart is clicked and false when Continue is
 * clicked. Its text area shows whatsnew.txt from the assembly's folder, or a fixed restart message
 * if that file cannot be read. Restart stays disabled until the checkbox is ticked.
 */
using System;
using Eto.Forms;
using Eto.Drawing;
using System.Reflection;
using Rhino;
using IOPath = System.IO.Path;

class ReadmeDialog : Dialog<bool> {
   public ReadmeDialog() {
      this.Padding = new Padding(5);
      // Starts at false, so closing the window without pressing a button yields false.
      Result = false;
      Title = ("If you enable localisation you must re-start Rhino") ;
      Height = 600;
      Width = 1000;
      this.WindowStyle = WindowStyle.Default;

      Padding padding=new Padding( 5, 10, 5, 5 );
      Size spacing=new Size( 5, 5 );

      Button btnOk = new Button() { Text = "Restart" };
      DefaultButton = btnOk;
      DefaultButton.Click += OnBtnOkClick;
      // Only OnCheckedChanged enables this button, and nothing disables it again.
      DefaultButton.Enabled = false;

      Button btnAbort = new Button() { Text = "Continue" };
      AbortButton = btnAbort;
      AbortButton.Click += OnBtnAbortClick;

      TextArea ta=new TextArea() { ReadOnly=true, Text= "The plugin needs re-starting before localisations can take effect, click Restart to restart" };
      // Any failure to find or read the file is swallowed, so the default text set above stays in
      // place.
      try {
         string path=IOPath.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
         path=IOPath.Combine(path, "whatsnew.txt");
         ta.Text=System.IO.File.ReadAllText(path);
      } catch(Exception ) { }
      TableLayout content=new TableLayout() { Padding=padding, Spacing=spacing,
         Rows= { new TableRow(ta)}
      };

      CheckBox checkbox = new CheckBox() { Text = "Don't ask me again", Checked=false };
      checkbox.CheckedChanged += OnCheckedChanged;

      TableLayout buttons=new TableLayout() { Padding=padding, Spacing=spacing,
         Rows= { new TableRow(DefaultButton, AbortButton, checkbox)}
      };

      // The button row sits above the text area.
      Content = new TableLayout() {
         Padding = new Padding( 5 ), Spacing = new Size( 5, 5 ),
         Rows = { new TableRow( buttons ),
                  new TableRow( content)
         }
      };
   }
   void OnCheckedChanged(object sender, EventArgs e) {
      CheckBox cb = sender as CheckBox;
      // The button is enabled only when the sender is a CheckBox and it is ticked; unticking
      // leaves the button enabled.
      if(cb?.Checked == true)
         DefaultButton.Enabled = true;
   }
   void OnBtnAbortClick( object sender, EventArgs e ) {
      Close(false);
   }
   void OnBtnOkClick( object sender, EventArgs e ) {
      Close( true );
   }
}
