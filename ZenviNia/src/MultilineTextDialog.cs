/*
 * Shows a resizable utility dialog in which a text value can be edited. The constructor lays out a
 * Save/Cancel button row above a text area seeded with the given value. Either button records the
 * dialog's boolean result and closes it. After closing, the caller reads EnteredText and uses the
 * result to tell whether the edit was saved.
 */
using Eto.Drawing;
using Eto.Forms;

internal class MultilineTextDialog : Dialog<bool>
{
    TextArea textArea = new TextArea();
    internal MultilineTextDialog(string title, string value)
    {
        Title = title;
        Padding = new Padding(5);
        // Result starts false, so closing the window by any means other than Save reports a
        // cancel.
        Result = false;
        Height = 600;
        Width = 900;
        WindowStyle = WindowStyle.Utility;
        Control buttonPanel, textPanel;
        Padding padding = new Padding(5, 10, 5, 5);
        Size size = new Size(5, 5);
        Button btnSave = new Button { Text = "&Save" };
        btnSave.Click += BtnSave_Click;
        Button btnCancel = new Button { Text = "&Cancel" };
        btnCancel.Click += BtnCancel_Click;
        TableLayout table = new TableLayout { Padding = padding, Spacing = size, Rows = { new TableRow(btnSave, btnCancel, null) } };
        buttonPanel = table;
        textArea.Text = value;
        textArea.ReadOnly = false;
        table = new TableLayout { Padding = padding, Spacing = size, Rows = { new TableRow(textArea) } };
        textPanel = table;
        Control layout = new TableLayout { Padding = new Padding(5), Spacing = new Size(5, 5), Rows = { new TableRow(buttonPanel), new TableRow(textPanel) } };

        Content = layout;
    }

    void BtnButtonSetup(bool b)
    {
        // Both button handlers go through here, so the result is always set before Close runs.
        Result = b;
        Close();
        return;
    }

    void BtnSave_Click(object sender, System.EventArgs e)
    {
        BtnButtonSetup(true);
    }

    void BtnCancel_Click(object sender, System.EventArgs e)
    {
        BtnButtonSetup(false);
    }
    /// <summary>
    /// The text stays readable after a cancel as well, so callers must check Result before using
    /// it.
    /// </summary>
    internal string EnteredText { get { return textArea.Text; } }
}
