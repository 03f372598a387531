/*
 * Opens the property editor that matches the runtime IFC type of the static Object, then clears
 * IsNew so a later call treats the object as existing. The nested pattern match goes from broad
 * groups to specific types and runs at most one editor. Roots that aren't IfcObjectDefinition, and
 * types with no branch, fall through without a prompt. The loop body ends in an unconditional
 * break, so it runs once.
 */
using System;
using ZenviNia.Ifc;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;

namespace ZenviNia.SolviFen.Ifc
{
    public static class CommandModifyIfcRoot
    {
        /// <summary>
        /// Set by the caller before Modify. If it is null or not an IfcObjectDefinition, the
        /// as-cast yields null, no case matches, and no editor opens.
        /// </summary>
        public static IfcRoot Object = null;
        /// <summary>
        /// Passed to each editor as its toggle flag; in the editors shown here that flag seeds
        /// empty fields from stored settings.
        /// </summary>
        public static bool IsNew = false;
        public const string EnglishName = "prireVikModifyRoot";       
        public static Result Modify(Command command)
        {

            if (FileValidator.Validator.azd() != FileValidator.VALIDATE.VALID)
                throw new System.Exception("...by: 8569587");
            while (true)
            {
                // A fresh GetOption is made for every editor except WorkPlanCommand, whose base
                // creates its own.
                GetOption options = new GetOption();

             
                IfcObjectDefinition obj = Object as IfcObjectDefinition;
                switch (obj)
                {
                    case IfcContext context: new IfcContextEditor(context, IsNew, options, command).Prompt(); break;
                    
                    case IfcObject ifcObj:
                        switch (ifcObj)
                        {
                            case IfcProduct product:
                                switch (product)
                                {
                                    case IfcElement element:
                                        switch (element)
                                        {
                                            // Assemblies are matched before the generic element
                                            // case so they get their own editor.
                                            case IfcElementAssembly assemble: new IfcElementAssemblyEditor(assemble, IsNew, options, command).Prompt(); break;
                                            default: new IfcElementEditor<IfcElement>(element, IsNew, options, command).Prompt(); break;
                                        }
                                        
                                        break;
                                    case IfcSpatialElement spatial:
                                        switch (spatial)
                                        {
                                            case IfcSpatialStructureElement element: new IfcSpatialStructureElementEditor<IfcSpatialStructureElement>(element, IsNew, options, command).Prompt(); break;
                                            // Spatial elements that aren't spatial structure
                                            // elements get no editor.
                                            default: break;
                                        }
                                        break;
                                    default:
                                        break;
                                }
                                break;
                            case IfcProcess process:
                                switch (process)
                                {
                                    // Tasks are matched before the generic process editor so they
                                    // get the task-specific one.
                                    case IfcTask task: new IfcTaskEditor(task, IsNew, true, options, command).Prompt(); break;
                                    default: new IfcProcessEditor<IfcProcess>(process, IsNew, options, command).Prompt(); break;
                                }
                                break;
                            // Work plans go to WorkPlanCommand, which also carries the purpose and
                            // identification options.
                            case IfcWorkPlan workplan: new WorkPlanCommand(workplan, IsNew, command).Prompt(); break;
                            default:
                                break;
                        }
                        break;

                    // Type objects sit beside IfcObject under IfcObjectDefinition, so they are
                    // matched at the outer level.
                    case IfcTypeObject type: new IfcTypeObjectEditor<IfcTypeObject>(type, IsNew, options, command).Prompt(); break;

                    default:
                        break;
                }
                // IsNew is cleared even when no editor ran.
                IsNew = false;
                break;
            }
            return Result.Success;
        }
    }
}
