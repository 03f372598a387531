/*
 * Turns repeated object selections into tasks. Each pick of one or more Rhino objects creates an
 * IfcTask built from the template Target and named with an incrementing, zero-padded suffix. The
 * new task is linked to every picked object that resolves to an IfcProduct. Picked objects stay
 * hidden while the loop runs and are shown again when the user ends the loop through the last
 * registered option or cancels. Increment and padding start from stored settings.
 */
using System;
using System.Collections.Generic;
using Rhino;
using Rhino.DocObjects;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using ZenviNia.Ifc;

class TaskSelectionCommand : IfcTaskEditor
{
    /// <summary>
    /// These option objects are bound by reference to the getter, so their CurrentValue follows
    /// what the user enters at the prompt.
    /// </summary>
    OptionInteger padding;
    OptionInteger inc;
    OptionToggle listOfCurvesToTasks;
    /// <summary>
    /// Index of the option that ends the selection loop; it is -1 until the constructor registers
    /// it.
    /// </summary>
    int opt_idx = -1;
    internal TaskSelectionCommand(DatabaseIfc db, Command cmd) : base(new IfcTask(db), true, false, new GetObject(), cmd) 
    {
        inc = new OptionInteger(Settings.GetInteger(StringTable.DecodeString(5949), 1));
        padding = new OptionInteger(Settings.GetInteger(StringTable.DecodeString(5915), 2));
        listOfCurvesToTasks = new OptionToggle(true, StringTable.DecodeString(15833), StringTable.DecodeString(15671));
        Getter.AddOptionInteger(StringTable.DecodeString(5949), ref inc, StringTable.DecodeString(5949));
        Getter.AddOptionInteger(StringTable.DecodeString(5915), ref padding, StringTable.DecodeString(5915));
        Getter.AddOptionToggle(StringTable.DecodeString(15950), ref listOfCurvesToTasks);
        opt_idx = Getter.AddOption(StringTable.DecodeString(15957));
    }
    protected override void WriteSettings()
    {
        base.WriteSettings();
        Settings.SetInteger(StringTable.DecodeString(16368), inc.CurrentValue);
        Settings.SetInteger(StringTable.DecodeString(16342), padding.CurrentValue);
    }
    internal List<IfcTask> GetTasks()
    {
        string oldPrompt = GetPrompt();
        while(true)
        {
            Getter.SetCommandPrompt(oldPrompt);
            GetObject go = Getter as GetObject;
            // GetMultiple(0, 0) accepts any number of objects in each round of picking.
            GetResult rc = go.GetMultiple(0, 0);
            List<IfcTask> tasks = new List<IfcTask>();
            List<Guid> guids = new List<Guid>();
            // The loop ends on the finishing option or on cancel; every other result goes through
            // the switch.
            while (go.OptionIndex() != opt_idx && rc != GetResult.Cancel)
            {
                switch (rc)
                {
                    case GetResult.Object:
                        {
                            // With padding 2 the mask is D2, so increment 3 gives the suffix 03
                            // and increment 12 stays 12.
                            string mask = "D" + padding.CurrentValue;
                            IfcTask tsk = new IfcTask(Target);
                            // A negative increment adds no suffix but still advances: starting at
                            // -1 gives the plain name first, then suffix 00 on the next task.
                            tsk.Name = Target.Name + (inc.CurrentValue > -1 ? inc.CurrentValue.ToString(mask) : "");
                            tasks.Add(tsk);
                            inc.CurrentValue = inc.CurrentValue + 1;

                            List<Guid> newObjs = new List<Guid>();
                            foreach (ObjRef o in go.Objects())
                            {
                                // Objects that don't resolve to an IfcProduct are reported and
                                // left unlinked, but they are still hidden and later restored with
                                // the rest.
                                IfcProduct pro = Target.Database.Factory.GetObject(o) as IfcProduct;
                                if (pro == null)
                                    ZenviNia.ggBasic.printMessage("The object with id " + o.ObjectId + " is not a suitable ifcProduct");
                                else new IfcRelAssignsToProduct(tsk, pro);
                                newObjs.Add(o.ObjectId);
                            }
                            foreach (Guid g in newObjs)
                            {
                                // Hiding the picked objects keeps them out of later rounds;
                                // passing true ignores layer state when hiding.
                                RhinoDoc.ActiveDoc.Objects.Hide(g, true);
                            }
                            guids.AddRange(newObjs);
                            RhinoDoc.ActiveDoc.Views.Redraw();
                            // After the first pick, preselection is switched off so each later
                            // round starts from a fresh selection.
                            go.EnablePreSelect(false, true);
                        }
                        break;
                    default:
                        // Any other result is passed to HandleOption with the current option
                        // index.
                        HandleOption(go.OptionIndex());                            
                        break;
                }
                go.SetCommandPrompt(GetPrompt());
                rc = go.GetMultiple(0, 0);
            }
            // Commit runs, and the hidden objects are shown again, whether the loop ended by the
            // finishing option or by cancel.
            Commit();
            foreach (Guid g in guids)
            {
                RhinoDoc.ActiveDoc.Objects.Show(g, false);
            }
            // The template task is disposed; only the tasks built in the loop are returned.
            Target.Dispose(true);
            return tasks;
        }
    }
}
