/*
 * Adds a Purpose option on top of the identification editor for IfcWorkControl objects, following
 * the same pattern. When toggled on, an empty purpose is seeded from settings. Picking the option
 * prompts for a new value, and the value is stored when settings persist.
 */
using System.Text;
using ZenviNia.Ifc;
using Rhino.Input.Custom;

class ControlPurposeCommand<T0> : ControlIdentificationCommand<T0> where T0 : IfcWorkControl
{
    int opt_purpose = -1;
    internal ControlPurposeCommand(T0 obj, bool toggle, Rhino.Commands.Command command) : base(obj, toggle, command)
    {
        if(toggle && string.IsNullOrEmpty(obj.Purpose))
            obj.Purpose = Settings.GetString(StringTable.DecodeString(5892), "");
        opt_purpose = Getter.AddOption(StringTable.DecodeString(5919));
    }
    protected override void HandleOption(int optionIndex)
    {
        if (optionIndex == opt_purpose)
        {
            Target.Purpose = PromptForString(StringTable.DecodeString(5991), Target.Purpose, true); return;
        }
        // Options this class doesn't own fall through to the identification editor, which in turn
        // defers to its own base.
        base.HandleOption(optionIndex);
    }
    protected override void WriteSettings()
    {
        base.WriteSettings();
        if (PersistSettings)
            Settings.SetString(StringTable.DecodeString(4502), Target.Purpose);
    }
}
