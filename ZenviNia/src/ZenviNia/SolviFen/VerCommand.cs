/*
 * Rhino command that writes the executing assembly's full name and version to the command line,
 * then reports success.
 */
using Rhino;
using Rhino.Commands;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;
using Rhino.Geometry;
namespace ZenviNia.SolviFen
{
    public class VerCommand : Command
    {
        public override System.Guid Id => new System.Guid("{51AB060C-1AF3-44db-AC68-F3701E042E49}");
        /// <summary>
        /// The typed command name is the shared prefix followed by "Version", so it changes
        /// whenever that prefix changes.
        /// </summary>
        public override string EnglishName => valtaFenBasic.strCmdPref + "Version";
        protected override Rhino.Commands.Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
            // The text ends with "\n" because RhinoApp.Write, unlike WriteLine, adds no line
            // break.
            RhinoApp.Write(assembly.GetName()?.ToString() + " Version " + assembly.GetName().Version.ToString() + "\n");
            return Rhino.Commands.Result.Success;
        }
    }
}
