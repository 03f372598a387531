/*
 * Same shape as the sequence generator, but it builds tasks from interactive object selections
 * through TaskSelectionCommand. The tasks are stored in this class's own static list, backed by
 * its own database.
 */
using ZenviNia.Ifc;
using Rhino.Commands;
using Rhino.Input.Custom;
using System.Collections.Generic;

namespace ZenviNia.SolviFen.Ifc
{
    public static class CommandGenerateTasksBySelection 
    {       
        public static DatabaseIfc DatabaseIfc = new DatabaseIfc();
        public static List<IfcTask> Tasks = new List<IfcTask>();
        public const string EnglishName = "prireVikGenerateTasksBySelection";
        public static Result Generate(Command command)
        {
            if (FileValidator.Validator.azd() != FileValidator.VALIDATE.VALID)
                throw new System.Exception("...by: aabc060");
            // Each call replaces Tasks with the new list instead of appending to it.
            Tasks = new TaskSelectionCommand(DatabaseIfc, command).GetTasks();
            return Result.Success;
        }
    }
}
