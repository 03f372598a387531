/*
 * Builds one IFC material layer set inside a Grasshopper component from a list of layer wrappers
 * and an optional description. It outputs the set, wrapped, along with its total thickness. The
 * new set's StepId is passed with the shared database to setData before the outputs are written.
 * Any exception is reported as an error message on the component instead of being thrown.
 */
using ZenviNia.Ifc;
using ZenviNia.Structure;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCMaterialLayerSet : ggGHComp
    {
        public ggCreateIFCMaterialLayerSet()
          : base("Construction Set", "MLSet", "Create Material Layer set", CategoryName.Name(), SubCategoryName.Cat5b()) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("MaterialLayers", "MLayers", "Material Layers", GH_ParamAccess.list);
            pManager.AddTextParameter("DescriptionSet", "Desc", "Description", GH_ParamAccess.item);
            // The layer list is optional, so an unconnected input does not block the solve; when
            // no list is retrieved the component simply produces no output.
            pManager[0].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("GH_IFCMaterialLayerSet", "Set", "GH IFC Material Layer set", GH_ParamAccess.item);
            pManager.AddNumberParameter("TotalThickness", "Depth", "Sum of Thickness of all Layers", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                List<GH_IFCMaterialLayer> mlayers = new List<GH_IFCMaterialLayer>();
                if (DA.GetDataList(0, mlayers))
                {
                    string desc = "";
                    DA.GetData(1, ref desc);
                    // Unwraps each wrapper's Value; the cast uses `as`, so a Value of another type
                    // becomes a null entry rather than being removed from the list.
                    List<IfcMaterialLayer> layers = mlayers.OfType<GH_IFCMaterialLayer>().Select(x => x.Value as IfcMaterialLayer).ToList();
                    // An empty layer list stops here with an error, before any IFC entity is
                    // created.
                    if (layers.Count == 0)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "No layers were set");
                        return;
                    }
                    // Collects the StepIds of entities created in this solve so they can be handed
                    // to setData together with the database.
                    List<int> ids = new List<int>();
                    IfcMaterialLayerSet ilayerset = new IfcMaterialLayerSet(layers, desc);
                    ids.Add(ilayerset.StepId);

                    GH_IFCMaterialLayerSet gh_set = new GH_IFCMaterialLayerSet(ilayerset);
                    setData(belvaFenPriority.Instance.Database, ids);

                    DA.SetData(0, gh_set);
                    // TotalThickness comes from the created set, so the second output always
                    // matches the set sent on the first.
                    DA.SetData(1, ilayerset.TotalThickness);
                }
            }
            catch (System.Exception ex)
            {
                // The message and stack trace are joined with no separator between them.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Creation Failed in the process due to\n" + ex.Message + ex.StackTrace);
            }
        }

        public override System.Guid ComponentGuid { get { return new Guid("8EF5A89F-EA7F-4B9F-ADC7-0F5BF6CCB33D"); } }

        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.CreateIFCMaterialLayerSet; } }
    }
}
