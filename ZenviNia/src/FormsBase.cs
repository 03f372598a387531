/*
 * Declares a dialog base carrying a Rhino command result that starts as Cancel, and a plain set of
 * export flags.
 */
using Eto.Drawing;
using Eto.Forms;
using Rhino;
using Rhino.UI;
using Rhino.Commands;

internal class ResultDialog : Eto.Forms.Dialog
{
    internal Rhino.Commands.Result result = Rhino.Commands.Result.Cancel;
}
internal class ExportOptions
{
    internal bool ShowPrompt = false;
    internal bool OverwriteExisting = false;
    internal ZenviNia.StructDocOptions.EmbedIFC EmbedMode;
    internal bool IncludeHeader = true;
}
