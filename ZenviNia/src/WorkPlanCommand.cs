/*
 * An editor for IfcWorkPlan that adds a predefined-type option to the purpose and identification
 * options it inherits. When toggled on, it loads the type from settings, falling back to
 * NOTDEFINED. An empty purpose gets a stored or default value. The chosen type is saved when
 * settings persist.
 */
using System.Text;
using Rhino.Input.Custom;
using ZenviNia.Ifc;

class WorkPlanCommand : ControlPurposeCommand<IfcWorkPlan>
{
    int opt_PredefinedType = -1;
    internal WorkPlanCommand(IfcWorkPlan obj, bool toggle, Rhino.Commands.Command command) : base(obj, toggle, command)
    {
        if(toggle)
        {
            // Unlike the inherited fields, the predefined type is overwritten from settings
            // whenever toggle is set, even if the plan already has a type.
            obj.PredefinedType = Settings.GetEnumValue<IfcWorkPlanTypeEnum>(StringTable.DecodeString(6015), IfcWorkPlanTypeEnum.NOTDEFINED);
            if (string.IsNullOrEmpty(obj.Purpose))
                obj.Purpose = Settings.GetString(StringTable.DecodeString(5981), StringTable.DecodeString(4280));
        }
        // The enum list opens at the current PredefinedType, which the toggled branch may just
        // have set.
        opt_PredefinedType = Getter.AddOptionEnumList<IfcWorkPlanTypeEnum>(StringTable.DecodeString(4239), Target.PredefinedType);
    }

    protected override void HandleOption(int optionIndex)
    {
        if (optionIndex == opt_PredefinedType)
        {
            // The chosen value is read from the getter right after this option fires.
            Target.PredefinedType = Getter.GetSelectedEnumValue<IfcWorkPlanTypeEnum>(); return;
        }
        base.HandleOption(optionIndex);
    }
    protected override void WriteSettings()
    {
        base.WriteSettings();
        if (PersistSettings)
            Settings.SetEnumValue<IfcWorkPlanTypeEnum>(StringTable.DecodeString(4289), Target.PredefinedType);
    }
}
