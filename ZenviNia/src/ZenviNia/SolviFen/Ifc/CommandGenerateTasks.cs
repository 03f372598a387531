/*
 * A static entry point that checks the file validator and then runs the task-sequence editor
 * against a shared database. The resulting tasks are kept in a static list.
 */
using ZenviNia.Ifc;
using Rhino.Commands;
using Rhino.Input.Custom;
using System.Collections.Generic;

namespace ZenviNia.SolviFen.Ifc
{
    public static class CommandGenerateTasks 
    {
        
        /// <summary>
        /// This single database lives for the whole process and is reused by every call to
        /// Generate.
        /// </summary>
        public static DatabaseIfc DatabaseIfc = new DatabaseIfc();
        public static List<IfcTask> Tasks = new List<IfcTask>();

        public const string EnglishName = "prireVikGenerateTasks";
        public static Result Generate(Command command)
        {
            // Throws, rather than returning a failure Result, when the validator doesn't report
            // VALID.
            if (FileValidator.Validator.azd() != FileValidator.VALIDATE.VALID)
                throw new System.Exception("...by: f20aba0");
            Tasks = new IfcTaskSequenceEditor(DatabaseIfc, command).CreateTaskSequence();
            return Result.Success;
        }
    }
}
