/*
 * Renames each task nested under the static TaskParent, plus the tasks it controls when it is an
 * IfcWorkPlan. The new name is a base name followed by a zero-padded running number. The user
 * types the base name at a string prompt. Increment and padding are read from the command's
 * settings and written back only after a name is entered.
 */
using ZenviNia.Ifc;
using Rhino;
using Rhino.Commands;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenviNia.SolviFen.Ifc
{
    public static class CommandRenameNestedTasks
    {

        public static IfcObject TaskParent = null;
        public const string EnglishName = "prireVikRenameNestedTasks";

        public static Result Execute(Command command)
        {
            if (FileValidator.Validator.azd() != FileValidator.VALIDATE.VALID)
                throw new System.Exception("...by: dab7442");
            List<IfcTask> tasks = new List<IfcTask>();
            List<IfcTask> Tasks = tasks;
            // TaskParent must be set before Execute runs; a null value throws here. Tasks and
            // tasks refer to the same list, so both AddRange calls feed the renaming loop.
            IEnumerable<IfcTask> more = TaskParent.IsNestedBy.SelectMany(x => x.RelatedObjects).OfType<IfcTask>();
            Tasks.AddRange(more);
            switch (TaskParent)
            {
                case IfcWorkPlan plan:      tasks.AddRange(plan.Controls.SelectMany(x => x.RelatedObjects).OfType<IfcTask>());                break;
            }
            // When no tasks are found, this returns Failure without prompting.
            if (tasks.Count == 0)
            {
                ggBasic.printMessage("No ifcTasks found for the IfcObject");
                return Result.Failure;
            }
            RhinoApp.SetFocusToMainWindow();
            GetString Input = new GetString();
            Input.SetCommandPrompt("Base Name of Ifc Task Names");
            OptionInteger format = new OptionInteger(command.Settings.GetInteger("Increment", 1));
            OptionInteger padding = new OptionInteger(command.Settings.GetInteger("Padding", 2));
            Input.AddOptionInteger("Increment", ref format);
            Input.AddOptionInteger("Padding", ref padding);
            GetResult result = Input.Get();
            // Choosing an option just prompts again; the integer values are read from the bound
            // options once a string is entered.
            while (result == GetResult.Option)
                result = Input.Get();
            // Cancel, or any other non-string result, leaves names and settings unchanged.
            if (result != GetResult.String)
                return Result.Failure;

            string name = Input.StringResult();
            command.Settings.SetInteger("Increment", format.CurrentValue);
            command.Settings.SetInteger("Padding", padding.CurrentValue);
            string pad = "D" + padding.CurrentValue.ToString();
            for (int ict = 0; ict < tasks.Count; ict++)
                tasks[ict].Name = name + (format.CurrentValue + ict).ToString(pad);
            return Result.Success; 
        }
    }
}
