/*
 * Lets the user edit IFC entities through Rhino command-line options, using a chain of editor
 * classes that follows the IFC entity inheritance. Each constructor adds its options to one shared
 * getter after its base constructor has added the base options. When persistSettings is set, each
 * constructor also fills empty target fields from the command's persistent settings. HandleOption
 * serves the indices a class registered and passes any other index to its base. WriteSettings
 * stores that class's values after calling the base. Prompt runs the option loop and then commits
 * toggles and settings, and IfcTaskSequenceEditor uses this to build a numbered series of tasks.
 */
using ZenviNia;
using ZenviNia.Ifc;
using ZenviNia.SolviFen;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.PlugIns;
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino;
using Rhino.Commands;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;

/// <summary>
/// Root of the editor chain. It holds the target entity, the shared getter and the command
/// settings, and handles the GlobalId, Name and Description options that every editor exposes.
/// </summary>
abstract class IfcRootEditor<T> where T : IfcRoot
{
    protected IfcRootEditor(T target, bool persistSettings, GetBaseClass getter, Command command)
    {
        // Construction throws unless the validator returns VALID, so no editor of any derived type
        // can be created otherwise.
        if (FileValidator.Validator.azc() != FileValidator.VALIDATE.VALID)
            throw (new Exception(StringTable.DecodeString(7352)));
        RhinoApp.SetFocusToMainWindow();
        Target = target;
        Getter = getter;
        Settings = command.Settings;
        PersistSettings = persistSettings;
        // Seeding only replaces null or empty values, so a name or description already on the
        // target is kept. The settings value is used only when the target has none.
        if (persistSettings)
        {
            if (string.IsNullOrEmpty(Target.Name))
                Target.Name = Settings.GetString(StringTable.DecodeString(7321), "");
            if (string.IsNullOrEmpty(Target.Description))
                Target.Description = Settings.GetString(StringTable.DecodeString(7394), "");
        }
        // These are the first options added to the getter, because derived constructor bodies run
        // after this one. The returned indices are later matched against OptionIndex in
        // HandleOption.
        GlobalIdOption = getter.AddOption(StringTable.DecodeString(7406));
        NameOption = getter.AddOption(StringTable.DecodeString(7321));
        DescriptionOption = getter.AddOption(StringTable.DecodeString(7394));
    }

    /// <summary>
    /// Shows the prompt and handles chosen options until the getter returns something other than
    /// Option. It returns that final result after committing. If the getter is neither a GetOption
    /// nor a GetObject, the result stays NoResult, but Commit still runs.
    /// </summary>
    internal GetResult Prompt()
    {
        Getter.SetCommandPrompt(GetPrompt());

        GetResult gr = GetResult.NoResult;
        if (Getter is GetOption go)
        {
            gr = go.Get();
            // Each chosen option is handed to the most derived HandleOption. The prompt is then
            // rebuilt from Target.ToString(), so it shows the values as they stand after the edit.
            while (gr == GetResult.Option)
            {
                HandleOption(go.OptionIndex());
                // A cancel returns before Commit, so neither the toggle values nor the settings
                // are written for this session.
                if (Cancelled)
                    return GetResult.Cancel;
                Getter.SetCommandPrompt(GetPrompt());
                gr = go.Get();
            }
        }
        else if (Getter is GetObject gbo)
        {
            gr = gbo.Get();
            while (gr == GetResult.Option)
            {
                HandleOption(gbo.OptionIndex());
                if (Cancelled)
                    return GetResult.Cancel;
                Getter.SetCommandPrompt(GetPrompt());
                gr = gbo.Get();
            }
        }
        // Commit runs whether the final result is an object, an option-free result or NoResult.
        Commit();
        return gr;
    }
    /// <summary>
    /// Toggles are applied before settings are written, so WriteSettings overrides read the values
    /// the user just toggled.
    /// </summary>
    protected void Commit()
    {
        ApplyToggles();
        WriteSettings();
    }
    /// <summary>
    /// Hook for subclasses whose toggle options hold their state in an OptionToggle rather than in
    /// the target. The base class has no toggles.
    /// </summary>
    protected virtual void ApplyToggles()
    { }
    protected string GetPrompt()
    {
        return Target.ToString();
    }
    /// <summary>
    /// Both GlobalId and the other fields are edited through PromptForString. GlobalId passes
    /// acceptNothing false, so an empty Enter is not accepted for it, while Name and Description
    /// accept it.
    /// </summary>
    protected virtual void HandleOption(int optionIndex)
    {
        if (optionIndex == GlobalIdOption)
            Target.GlobalId = PromptForString(StringTable.DecodeString(7415), Target.GlobalId, false);
        else if (optionIndex == NameOption)
            Target.Name = PromptForString(StringTable.DecodeString(7420), Target.Name, true);
        else if (optionIndex == DescriptionOption)
            Target.Description = PromptForString(StringTable.DecodeString(7361), Target.Description, true);
    }
    /// <summary>
    /// Returns the typed string only when Get yields a String result. On cancel, or on an accepted
    /// empty Enter, it returns defaultValue, which leaves the current field unchanged.
    /// </summary>
    protected string PromptForString(string prompt, string defaultValue, bool acceptNothing)
    {
        GetString gs = new GetString();
        gs.SetDefaultString(defaultValue);
        gs.SetCommandPrompt(prompt);
        gs.AcceptNothing(acceptNothing);
        if (gs.Get() == GetResult.String)
            return gs.StringResult();
        return defaultValue;
    }
    /// <summary>
    /// Only Name and Description are stored at this level. Derived classes call this first and then
    /// add their own keys.
    /// </summary>
    protected virtual void WriteSettings()
    {
        if (PersistSettings)
        {
            Settings.SetString(StringTable.DecodeString(7373), Target.Name);
            Settings.SetString(StringTable.DecodeString(7476), Target.Description);
        }
    }

    /// <summary>
    /// These fields are shared with subclasses. Target and Getter are fixed in the constructor, and
    /// Cancelled is only ever set by a subclass.
    /// </summary>
    protected bool PersistSettings;
    protected T Target;
    protected GetBaseClass Getter;
    protected PersistentSettings Settings;
    protected bool Cancelled;
    /// <summary>
    /// Option indices start at -1 and are replaced with real indices by AddOption in the
    /// constructor.
    /// </summary>
    private int GlobalIdOption = -1;
    private int NameOption = -1;
    private int DescriptionOption = -1;
}

/// <summary>
/// Adds nothing of its own. It narrows the type parameter to IfcObjectDefinition so that the
/// context, object and type-object editors share a base.
/// </summary>
abstract class IfcObjectDefinitionEditor<T> : IfcRootEditor<T> where T : IfcObjectDefinition
{
    internal IfcObjectDefinitionEditor(T target, bool persistSettings, GetBaseClass getter, Command command) : base(target, persistSettings, getter, command)
    { }
}

/// <summary>
/// Editor for IfcContext. It adds ObjectType, LongName and Phase, each seeded from settings only
/// when empty on the target.
/// </summary>
class IfcContextEditor : IfcObjectDefinitionEditor<IfcContext>
{
    internal IfcContextEditor(IfcContext target, bool persistSettings, GetBaseClass getter, Command command) : base(target, persistSettings, getter, command)
    {
        if (persistSettings)
        {
            if (string.IsNullOrEmpty(target.ObjectType))
                Target.ObjectType = Settings.GetString(StringTable.DecodeString(5323));
            if (string.IsNullOrEmpty(target.LongName))
                Target.LongName = Settings.GetString(StringTable.DecodeString(5133));
            if (string.IsNullOrEmpty(target.Phase))
                Target.Phase = Settings.GetString(StringTable.DecodeString(5149));
        }
        ObjectTypeOption = Getter.AddOption(StringTable.DecodeString(5238));
        LongNameOption = Getter.AddOption(StringTable.DecodeString(5198));
        PhaseOption = Getter.AddOption(StringTable.DecodeString(5149));
    }
    /// <summary>
    /// Handles its three options. Any other index falls through to the root handler for GlobalId,
    /// Name and Description.
    /// </summary>
    protected override void HandleOption(int optionIndex)
    {
        if (optionIndex == ObjectTypeOption)
            Target.ObjectType = PromptForString(StringTable.DecodeString(5207), Target.ObjectType, true);
        else if (optionIndex == LongNameOption)
            Target.LongName = PromptForString(StringTable.DecodeString(5598), Target.LongName, true);
        else if (optionIndex == PhaseOption)
            Target.Phase = PromptForString(StringTable.DecodeString(5415), Target.Phase, true);
        else
            base.HandleOption(optionIndex);
    }
    /// <summary>
    /// Stores ObjectType and LongName after the root values. Phase is not written here.
    /// </summary>
    protected override void WriteSettings()
    {
        base.WriteSettings();
        if (PersistSettings)
        {
            Settings.SetString(StringTable.DecodeString(5417), Target.ObjectType);
            Settings.SetString(StringTable.DecodeString(5999), Target.LongName);
        }
    }
    private int ObjectTypeOption = -1;
    private int LongNameOption = -1;
    private int PhaseOption = -1;
}

/// <summary>
/// Adds an ObjectType option for IfcObject targets. The ObjectType is seeded from settings when
/// empty, with an empty string as the fallback.
/// </summary>
abstract class IfcObjectEditor<T> : IfcObjectDefinitionEditor<T> where T : IfcObject
{
    internal IfcObjectEditor(T target, bool persistSettings, GetBaseClass getter, Command command) : base(target, persistSettings, getter, command)
    {
        if ((persistSettings) && (string.IsNullOrEmpty(target.ObjectType)))
            Target.ObjectType = Settings.GetString(StringTable.DecodeString(5974), "");
        ObjectTypeOption = Getter.AddOption(StringTable.DecodeString(5974));
    }
    /// <summary>
    /// Handles only the ObjectType index and otherwise delegates up the chain.
    /// </summary>
    protected override void HandleOption(int optionIndex)
    {
        if (optionIndex == ObjectTypeOption)
            Target.ObjectType = PromptForString(StringTable.DecodeString(4269), Target.ObjectType, true);
        else
            base.HandleOption(optionIndex);
    }
    protected override void WriteSettings()
    {
        base.WriteSettings();
        if (PersistSettings)
            Settings.SetString(StringTable.DecodeString(4224), Target.ObjectType);
    }
    private int ObjectTypeOption = -1;
}

abstract class IfcProductEditor<T> : IfcObjectEditor<T> where T : IfcProduct
{
    internal IfcProductEditor(T target, bool persistSettings, GetBaseClass getter, Command command) : base(target, persistSettings, getter, command)
    { }
}

/// <summary>
/// Editor for IfcElement targets. It adds a Tag option on top of the product and object options.
/// </summary>
class IfcElementEditor<T> : IfcProductEditor<T> where T : IfcElement
{
    internal IfcElementEditor(T target, bool persistSettings, GetBaseClass getter, Command command) : base(target, persistSettings, getter, command)
    {
        Target.GetPredefinedType(false);
        // The Tag is taken from settings only when persisting and the target has no tag yet.
        if ((persistSettings) && (string.IsNullOrEmpty(target.Tag)))
            Target.Tag = Settings.GetString(StringTable.DecodeString(6208));
        TagOption = Getter.AddOption(StringTable.DecodeString(6208));
    }
    protected override void HandleOption(int optionIndex)
    {
        if (optionIndex == TagOption)
            Target.Tag = PromptForString(StringTable.DecodeString(6584), Target.Tag, true);
        else
            base.HandleOption(optionIndex);
    }
    protected override void WriteSettings()
    {
        base.WriteSettings();
        if (PersistSettings)
            Settings.SetString(StringTable.DecodeString(6505), Target.Tag);
    }
    private int TagOption = -1;
}

/// <summary>
/// Editor for IfcElementAssembly. It adds two enum-list options, for assembly place and predefined
/// type.
/// </summary>
class IfcElementAssemblyEditor : IfcElementEditor<IfcElementAssembly>
{
    internal IfcElementAssemblyEditor(IfcElementAssembly target, bool persistSettings, GetBaseClass getter, Command command) : base(target, persistSettings, getter, command)
    {
        if (persistSettings)
        {
            // Each enum is seeded from settings only while it is still NOTDEFINED, with NOTDEFINED
            // as the settings default. Any value the target already has therefore survives.
            if (target.AssemblyPlace == IfcAssemblyPlaceEnum.NOTDEFINED)
                target.AssemblyPlace = Settings.GetEnumValue(StringTable.DecodeString(6509), IfcAssemblyPlaceEnum.NOTDEFINED);
            if (target.PredefinedType == IfcElementAssemblyTypeEnum.NOTDEFINED)
                target.PredefinedType = Settings.GetEnumValue(StringTable.DecodeString(6527), IfcElementAssemblyTypeEnum.NOTDEFINED);

        }
        AssemblyPlaceOption = Getter.AddOptionEnumList(StringTable.DecodeString(6509), Target.AssemblyPlace);
        PredefinedTypeOption = Getter.AddOptionEnumList(StringTable.DecodeString(6911), Target.PredefinedType);
    }
    protected override void HandleOption(int optionIndex)
    {
        // For enum-list options, the new value is read from the getter's current list selection
        // rather than prompted for separately.
        if (optionIndex == AssemblyPlaceOption)
            Target.mAssemblyPlace = Getter.GetSelectedEnumValue<IfcAssemblyPlaceEnum>();
        else if (optionIndex == PredefinedTypeOption)
            Target.PredefinedType = Getter.GetSelectedEnumValue<IfcElementAssemblyTypeEnum>();
        else
            base.HandleOption(optionIndex);
    }
    /// <summary>
    /// The base WriteSettings has already stored the Tag. This override stores it again under its
    /// own key, together with the two enum values.
    /// </summary>
    protected override void WriteSettings()
    {
        base.WriteSettings();
        if (PersistSettings)
        {
            Settings.SetString(StringTable.DecodeString(6658), Target.Tag);
            Settings.SetEnumValue(StringTable.DecodeString(6777), Target.AssemblyPlace);
            Settings.SetEnumValue(StringTable.DecodeString(6747), Target.PredefinedType);
        }
    }
    private int AssemblyPlaceOption = -1;
    private int PredefinedTypeOption = -1;
}

/// <summary>
/// Adds a LongName option for spatial elements, seeded from settings when the target has none.
/// </summary>
abstract class IfcSpatialElementEditor<T> : IfcProductEditor<T> where T : IfcSpatialElement
{
    internal IfcSpatialElementEditor(T target, bool persistSettings, GetBaseClass getter, Command command) : base(target, persistSettings, getter, command)
    {
        if ((persistSettings) && (string.IsNullOrEmpty(target.LongName)))
            Target.LongName = Settings.GetString(StringTable.DecodeString(7093));
        LongNameOption = Getter.AddOption(StringTable.DecodeString(7045));
    }
    protected override void HandleOption(int optionIndex)
    {
        if (optionIndex == LongNameOption)
            Target.LongName = PromptForString(StringTable.DecodeString(7141), Target.LongName, true);
        else
            base.HandleOption(optionIndex);
    }
    protected override void WriteSettings()
    {
        base.WriteSettings();
        if (PersistSettings)
            Settings.SetString(StringTable.DecodeString(7106), Target.LongName);
    }
    private int LongNameOption = -1;
}

class IfcSpatialStructureElementEditor<T> : IfcSpatialElementEditor<T> where T : IfcSpatialStructureElement
{
    /// <summary>
    /// Unlike the other seeds, CompositionType is read from settings whenever persisting, so it
    /// replaces any value the target already had.
    /// </summary>
    internal IfcSpatialStructureElementEditor(T target, bool persistSettings, GetBaseClass getter, Command command) : base(target, persistSettings, getter, command)
    {
        if (persistSettings)
            Target.CompositionType = Settings.GetEnumValue<IfcElementCompositionEnum>(StringTable.DecodeString(7058));
        CompositionTypeOption = Getter.AddOptionEnumList(StringTable.DecodeString(7154), Target.CompositionType);
    }
    protected override void HandleOption(int optionIndex)
    {
        if (optionIndex == CompositionTypeOption)
            Target.CompositionType = Getter.GetSelectedEnumValue<IfcElementCompositionEnum>();
        else
            base.HandleOption(optionIndex);
    }
    protected override void WriteSettings()
    {
        base.WriteSettings();
        if (PersistSettings)
            Settings.SetEnumValue(StringTable.DecodeString(7122), Target.CompositionType);
    }
    private int CompositionTypeOption = -1;
}

/// <summary>
/// Process editor. It adds Identification and LongDescription, both seeded only when empty, with an
/// empty-string fallback.
/// </summary>
class IfcProcessEditor<T> : IfcObjectEditor<T> where T : IfcProcess
{
    internal IfcProcessEditor(T target, bool persistSettings, GetBaseClass getter, Command command) : base(target, persistSettings, getter, command)
    {
        if (persistSettings)
        {
            if (string.IsNullOrEmpty(Target.Identification))
                Target.Identification = Settings.GetString(StringTable.DecodeString(6949), "");
            if (string.IsNullOrEmpty(Target.LongDescription))
                Target.LongDescription = Settings.GetString(StringTable.DecodeString(6920), "");
        }
        IdentificationOption = Getter.AddOption(StringTable.DecodeString(6949));
        LongDescriptionOption = Getter.AddOption(StringTable.DecodeString(6920));
    }
    protected override void HandleOption(int optionIndex)
    {
        if (optionIndex == IdentificationOption)
            Target.Identification = PromptForString(StringTable.DecodeString(6936), Target.Identification, true);
        else if (optionIndex == LongDescriptionOption)
            Target.LongDescription = PromptForString(StringTable.DecodeString(7039), Target.LongDescription, true);
        else
            base.HandleOption(optionIndex);
    }
    protected override void WriteSettings()
    {
        base.WriteSettings();
        if (PersistSettings)
        {
            Settings.SetString(StringTable.DecodeString(5272), Target.Identification);
            Settings.SetString(StringTable.DecodeString(5691), Target.LongDescription);
        }
    }
    private int IdentificationOption = -1;
    private int LongDescriptionOption = -1;
}

/// <summary>
/// Task editor. It adds status, work method, a milestone toggle and a predefined type. When
/// assignProducts is true, it also adds options to assign products to the task or remove them.
/// </summary>
class IfcTaskEditor : IfcProcessEditor<IfcTask>
{
    internal IfcTaskEditor(IfcTask target, bool persistSettings, bool assignProducts, GetBaseClass getter, Command command) : base(target, persistSettings, getter, command)
    {
        if (persistSettings)
        {
            // Here the target's current value is the fallback, so a stored setting overrides what
            // the task already holds. The predefined type always comes from settings, with
            // NOTDEFINED as the default.
            target.Status = Settings.GetString(StringTable.DecodeString(1780), Target.Status);
            target.mWorkMethod = Settings.GetString(StringTable.DecodeString(1791), Target.WorkMethod);
            target.mIsMilestone = Settings.GetBool(StringTable.DecodeString(1738), Target.mIsMilestone);
            target.PredefinedType = Settings.GetEnumValue(StringTable.DecodeString(1750), IfcTaskTypeEnum.NOTDEFINED);
        }
        StatusOption = Getter.AddOption(StringTable.DecodeString(1780));
        WorkMethodOption = Getter.AddOption(StringTable.DecodeString(1791));
        // The toggle field is passed by ref. The getter updates its CurrentValue while prompting,
        // and ApplyToggles copies that value to the task at commit.
        Getter.AddOptionToggle(StringTable.DecodeString(1738), ref MilestoneToggle);
        PredefinedTypeOption = Getter.AddOptionEnumList(StringTable.DecodeString(1583), target.PredefinedType);
        // Without assignProducts, both product option indices stay -1.
        if (assignProducts)
        {
            AssignProductsOption = Getter.AddOption(StringTable.DecodeString(1598));
            RemoveProductsOption = Getter.AddOption(StringTable.DecodeString(1551));
        }
    }
    /// <summary>
    /// Copies the toggle state into the task once prompting ends. This is the only place the
    /// milestone flag is set from user input.
    /// </summary>
    protected override void ApplyToggles()
    {
        base.ApplyToggles();
        Target.mIsMilestone = MilestoneToggle.CurrentValue;
    }

    /// <summary>
    /// Handles the product assignment options first, then the task fields, then delegates.
    /// </summary>
    protected override void HandleOption(int optionIndex)
    {
        if (optionIndex == AssignProductsOption)
        {
            GetObject go = new GetObject();
            go.SetCommandPrompt(StringTable.DecodeString(1635));
            go.AcceptNothing(true);
            // GetMultiple(0, 0) with AcceptNothing lets the user pick any number of objects,
            // including none.
            go.GetMultiple(0, 0);
            if (go.ObjectCount > 0)
            {
                foreach (ObjRef or in go.Objects())
                {
                    // Each picked object is resolved to an IFC product through the database
                    // factory. Objects that do not resolve are reported by id and skipped, and
                    // each product that resolves gets a new IfcRelAssignsToProduct linking it to
                    // this task.
                    IfcProduct p = Target.Database.Factory.GetObject(or) as IfcProduct;
                    if (p == null)
                        ggBasic.printMessage(StringTable.DecodeString(101) + or.ObjectId + StringTable.DecodeString(110));
                    else
                        new IfcRelAssignsToProduct(Target, p);
                }
            }
        }
        else if (optionIndex == RemoveProductsOption)
        {
            // Removal starts from the products currently linked to the task. Each is mapped back
            // to its Rhino object by GlobalId, and products with no Rhino object are left out.
            var pd = Target.HasAssignments.OfType<IfcRelAssignsToProduct>().Select(x => x.RelatingProduct as IfcProduct).ToList();
            List<Guid> ids = new List<Guid>();
            foreach (var p in pd)
            {
                RhinoObject ro = IfcElement.FindRhinoObject(RhinoDoc.ActiveDoc, p.GlobalId);
                if (ro != null)
                    ids.Add(ro.Id);
            }
            // With no linked products present in the document, the user is told and nothing is
            // prompted.
            if (ids.Count == 0)
            {
                ggBasic.printMessage(StringTable.DecodeString(75));
                return;
            }
            RhinoDoc.ActiveDoc.Views.Redraw();
            // Selection is offered through GetFilteredObjects, built from the collected ids.
            // Preselection is enabled.
            GetFilteredObjects gfo = new GetFilteredObjects(ids);
            gfo.EnablePreSelect(true, false);
            gfo.SetCommandPrompt(StringTable.DecodeString(1635));
            gfo.AcceptNothing(true);
            gfo.GetMultiple(0, 0);
            if (gfo.ObjectCount > 0)
            {
                foreach (ObjRef or in gfo.Objects())
                {
                    IfcProduct p = Target.Database.Factory.GetObject(or) as IfcProduct;
                    if (p == null)
                        ggBasic.printMessage(StringTable.DecodeString(101) + or.ObjectId + StringTable.DecodeString(110));
                    else
                    {
                        bool removed = false;
                        // Iterates over a copied list, so disposing a relationship cannot disturb
                        // the enumeration. It stops after the first match, so one selection
                        // removes one relationship for that product.
                        foreach(IfcRelAssignsToProduct irxatp in Target.HasAssignments.OfType<IfcRelAssignsToProduct>().ToList())
                        {
                            // Matching is by ordinal GlobalId comparison, not by object identity.
                            if(string.Compare(irxatp.RelatingProduct.GlobalId, p.GlobalId) == 0)
                            {
                                irxatp.Dispose(false);
                                removed = true;
                                break;
                            }
                        }
                        // A selected product with no matching relationship is reported rather than
                        // treated as an error.
                        if (!removed)
                            ggBasic.printMessage(StringTable.DecodeString(101) + or.ObjectId + StringTable.DecodeString(436));
                    }
                }
            }
        }
        else if (optionIndex == StatusOption)
            Target.Status = PromptForString(StringTable.DecodeString(384), Target.Status, true);
        else if (optionIndex == WorkMethodOption)
            Target.WorkMethod = PromptForString(StringTable.DecodeString(395), Target.WorkMethod, true);
        else if (optionIndex == PredefinedTypeOption)
        {
            Target.PredefinedType = Getter.GetSelectedEnumValue<IfcTaskTypeEnum>();
            // For releases before IFC4, an empty ObjectType is filled with the enum name of the
            // chosen predefined type. An ObjectType that is already set is kept.
            if ((Target.Database.Release < ReleaseVersion.IFC4) && (string.IsNullOrEmpty(Target.ObjectType)))
                Target.ObjectType = Target.PredefinedType.ToString();
        }
        else
            base.HandleOption(optionIndex);
    }
    /// <summary>
    /// Stores status, work method and milestone flag after the process values. The predefined type
    /// key is written with NOTDEFINED.
    /// </summary>
    protected override void WriteSettings()
    {
        base.WriteSettings();
        if (PersistSettings)
        {
            Settings.SetString(StringTable.DecodeString(410), Target.Status);
            Settings.SetString(StringTable.DecodeString(413), Target.WorkMethod);
            Settings.SetBool(StringTable.DecodeString(488), Target.mIsMilestone);
            Settings.SetEnumValue(StringTable.DecodeString(500), IfcTaskTypeEnum.NOTDEFINED);
        }
    }
    /// <summary>
    /// Created by a field initializer, so it exists before any constructor body runs and before
    /// AddOptionToggle takes it by ref.
    /// </summary>
    private OptionToggle MilestoneToggle = new OptionToggle(false, StringTable.DecodeString(6969), StringTable.DecodeString(5353));
    private int StatusOption = -1;
    private int WorkMethodOption = -1;
    private int PredefinedTypeOption = -1;
    private int AssignProductsOption = -1;
    private int RemoveProductsOption = -1;
}

/// <summary>
/// Type-object editor. It adds ApplicableOccurrence, seeded from settings when empty.
/// </summary>
class IfcTypeObjectEditor<T> : IfcObjectDefinitionEditor<T> where T : IfcTypeObject
{
    internal IfcTypeObjectEditor(T target, bool persistSettings, GetBaseClass getter, Command command) : base(target, persistSettings, getter, command)
    {
        if ((persistSettings) && (string.IsNullOrEmpty(target.ApplicableOccurrence)))
            Target.ApplicableOccurrence = Settings.GetString(StringTable.DecodeString(5611));
        ApplicableOccurrenceOption = Getter.AddOption(StringTable.DecodeString(5398));
    }
    protected override void HandleOption(int optionIndex)
    {
        if (optionIndex == ApplicableOccurrenceOption)
            Target.ApplicableOccurrence = PromptForString(StringTable.DecodeString(5670), Target.ApplicableOccurrence, true);
        else
            base.HandleOption(optionIndex);
    }
    protected override void WriteSettings()
    {
        base.WriteSettings();
        if (PersistSettings)
            Settings.SetString(StringTable.DecodeString(5643), Target.ApplicableOccurrence);
    }

    private int ApplicableOccurrenceOption = -1;
}

/// <summary>
/// Builds a numbered series of tasks. One freshly created IfcTask is edited with persisted settings
/// and no product options, using a plain GetOption.
/// </summary>
class IfcTaskSequenceEditor : IfcTaskEditor
{
    internal IfcTaskSequenceEditor(DatabaseIfc database, Command command) : base(new IfcTask(database), true, false, new GetOption(), command)
    {
        // Count, start and digit values are read from settings with defaults of 10, 1 and 2.
        CountOption = new OptionInteger(Settings.GetInteger(StringTable.DecodeString(5660), 10));
        StartOption = new OptionInteger(Settings.GetInteger(StringTable.DecodeString(5707), 1));
        DigitsOption = new OptionInteger(Settings.GetInteger(StringTable.DecodeString(6067), 2));
        // The integer options are added after all inherited options. Their CurrentValue fields
        // carry the user's edits.
        Getter.AddOptionInteger(StringTable.DecodeString(5707), ref StartOption, StringTable.DecodeString(5707));
        Getter.AddOptionInteger(StringTable.DecodeString(5660), ref CountOption, StringTable.DecodeString(5660));
        Getter.AddOptionInteger(StringTable.DecodeString(6067), ref DigitsOption, StringTable.DecodeString(6067));
        // Choosing this option sets Cancelled, which makes Prompt return Cancel before anything is
        // committed.
        CancelOption = Getter.AddOption(StringTable.DecodeString(6025));
    }
    /// <summary>
    /// Only the cancel index is handled here. Every other index goes through the full task handler
    /// chain.
    /// </summary>
    protected override void HandleOption(int optionIndex)
    {
        if (optionIndex == CancelOption)
            Cancelled = true;
        else
            base.HandleOption(optionIndex);
    }
    /// <summary>
    /// The three integers are written regardless of PersistSettings, although this editor always
    /// passes true for it.
    /// </summary>
    protected override void WriteSettings()
    {
        base.WriteSettings();
        Settings.SetInteger(StringTable.DecodeString(6040), StartOption.CurrentValue);
        Settings.SetInteger(StringTable.DecodeString(6128), CountOption.CurrentValue);
        Settings.SetInteger(StringTable.DecodeString(6138), DigitsOption.CurrentValue);
    }

    /// <summary>
    /// Prompts once, then builds the list. The edited task is first, followed by Count-1 copies
    /// made with the IfcTask copy constructor. A Count below zero makes the List constructor throw
    /// ArgumentOutOfRangeException, and a Count of 0 or 1 yields just the edited task.
    /// </summary>
    internal List<IfcTask> CreateTaskSequence()
    {
        Prompt();
        List<IfcTask> nl = new List<IfcTask>(CountOption.CurrentValue);
        // The number format is the decoded prefix followed by the digit count, so the digit
        // setting controls the number's formatting.
        string fmt = StringTable.DecodeString(6142) + DigitsOption.CurrentValue;
        nl.Add(Target);
        // Example: with start 1 and count 3, the copies get the numbers 2 and 3 and the edited
        // task later gets 1, so the series numbers run from start to start plus count minus 1.
        for (int i = 1; i < CountOption.CurrentValue; i++)
        {
            IfcTask nt = new IfcTask(Target);
            // Copies are named from the unsuffixed name because Target is renamed only after the
            // loop. Renaming it first would double the suffix.
            nt.Name = Target.Name + ((StartOption.CurrentValue + i).ToString(fmt));
            // Each copy gets a new Guid so that it does not share the identity copied from the
            // original task.
            nt.Guid = Guid.NewGuid();
            nl.Add(nt);
        }
        // The first task takes the start number last, which completes the series.
        Target.Name = Target.Name + StartOption.CurrentValue.ToString(fmt);
        return nl;
    }

    /// <summary>
    /// These are created in the constructor body, so they are null while the base constructors run.
    /// </summary>
    private OptionInteger CountOption;
    private OptionInteger DigitsOption;
    private OptionInteger StartOption;
    private int CancelOption = -1;
}
