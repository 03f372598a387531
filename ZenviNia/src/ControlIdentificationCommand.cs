/*
 * A command-line editor for the Identification of an IfcControl. It adds one option to the
 * inherited object editor that prompts for a new identifier. When toggled on, it seeds an empty
 * value from stored settings, and it writes the value back when settings persist.
 */
using System.Text;
using ZenviNia.Ifc;
using Rhino.Input;
using Rhino.Input.Custom;

class ControlIdentificationCommand<T0> : IfcObjectEditor<T0> where T0 : IfcControl
{
    int opt_identifier = -1;
    internal ControlIdentificationCommand(T0 obj, bool toggle, Rhino.Commands.Command command) : base(obj, toggle, new GetOption(), command)
    {
        // Only an empty Identification is seeded, and only when toggle is set; an existing
        // identifier is kept.
        if(toggle && string.IsNullOrEmpty(obj.Identification))
            obj.Identification = Settings.GetString(StringTable.DecodeString(5734), "");
        // The option's index is stored so HandleOption can tell this option apart from the ones
        // the base editor registers.
        opt_identifier = Getter.AddOption(StringTable.DecodeString(5752));
    }
    protected override void HandleOption(int optionIndex)
    {
        if (optionIndex == opt_identifier)
        {
            // Returning here keeps the base editor from also handling this option index.
            Target.Identification = PromptForString(StringTable.DecodeString(5709), Target.Identification, true); return;
        }
        base.HandleOption(optionIndex);
    }
    protected override void WriteSettings()
    {
        base.WriteSettings();
        if (PersistSettings)
            Settings.SetString(StringTable.DecodeString(6071), Target.Identification);
    } 
}
