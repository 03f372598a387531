/*
 * Creates an IFC relation that associates a library with a list of object definitions. The library
 * must be read before the object list. The relation is then built, its step id collected and
 * passed to setData with the shared database, and the wrapped relation output. Missing inputs end
 * the solve without a message, and exceptions are reported as runtime errors.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class prireVikAssociateLibrary : ggGHComp
    {
        public prireVikAssociateLibrary() : base(ggMeta.Category + DiscplineSubCategoryEnum.Assignment, "LI.C", "Associates Library", ggMeta.Tab, ggMeta.SubCategory + AmbitSubCategoryEnum.RelateAssociates) { }

        public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Library", "Document", "Library to associate", GH_ParamAccess.item);
            pManager.AddGenericParameter("Objects", "Objects", "Objects", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcRelAssociatesLibrary", "IfcRelAssociatesLibrary", "IfcRelAssociatesLibrary", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                GH_IFCLibraryInformation library = null;
                // Without a library the body is skipped, so the output stays empty.
                if (DA.GetData(0, ref library))
                {
                    List<GH_IFCObjectDefinition> objects = new List<GH_IFCObjectDefinition>();
                    if (!DA.GetDataList(1, objects)) { return; }

                    List<int> joinWith = new List<int>();
                    // The goo is cast to IGH_IFCLibrarySelect and its LibrarySelect is passed, not
                    // the goo's Value. A failed cast throws and is reported by the catch.
                    IfcRelAssociatesLibrary rel = new IfcRelAssociatesLibrary(((IGH_IFCLibrarySelect)library).LibrarySelect);
                    joinWith.Add(rel.StepId);
                    // A null object goo throws inside ConvertAll and is reported by the catch.
                    // Values that are not definition selects become null entries.
                    rel.RelatedObjects.AddRange(objects.ConvertAll((x) => x.Value as IfcDefinitionSelect));
                    DA.SetData(0, new GH_IFCEntity(rel));
                    setData(belvaFenPriority.Instance.Database, joinWith);
                }
            }
            catch (Exception e) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "ERROR \n" + e.Message + e.StackTrace); }
        }
        public override Guid ComponentGuid { get { return new Guid("04cc2470-9d8a-44f1-a1f7-979f48a4a389"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.Icon_IFC; } }
    }
}
