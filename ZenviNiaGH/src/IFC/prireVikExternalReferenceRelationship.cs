/*
 * Creates an IfcExternalReferenceRelationship that links one external reference to a list of
 * resource objects. Name and description are optional text inputs. The referenced item and the
 * related list must both yield data, otherwise nothing is created or output. The new entity is
 * wrapped for output first, and then its step id is passed with its database to setData. Failures
 * are caught and shown as a runtime error that includes the stack trace.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class prireVikExternalReferenceRelationship : ggGHComp
    {
        public prireVikExternalReferenceRelationship() : base("IfcExternalReferenceRelationship.Create", "ExternalReferenceRelationship", "Create IfcExternalReferenceRelationship", ModelAssets._EntityCategory, "Relationship") { }
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return Grasshopper.Kernel.GH_Exposure.primary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Both text inputs default to empty strings, so the relationship gets an empty Name
            // and Description when they are left unconnected.
            pManager.AddTextParameter("Name", "Name", "", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Description", "Description", "", GH_ParamAccess.item, "");
            pManager.AddGenericParameter("Referenced", "Referenced", "Referenced", GH_ParamAccess.item);
            pManager.AddGenericParameter("Relatedobjects", "Relatedobjects", "Relatedobjects", GH_ParamAccess.list);
            pManager[0].Optional = pManager[1].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter("IfcExternalReferenceRelationship", "IfcExternalReferenceRelationship", "IfcExternalReferenceRelationship", GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                string name = "", desc = "";
                DA.GetData(0, ref name);
                DA.GetData(1, ref desc);
                GH_IFCExternalReference element = null;
                if (DA.GetData(2, ref element))
                {
                    // Related inputs are read through the IGH_IFCResourceObjectSelect interface,
                    // and each one is unwrapped through its ResourceObject before construction.
                    List<IGH_IFCResourceObjectSelect> relatedL = new List<IGH_IFCResourceObjectSelect>();
                    if (DA.GetDataList(3, relatedL))
                    {
                        // This setData overload takes a database and a list of step ids, so the
                        // single new id is collected into a list.
                        List<int> insertedIds = new List<int>();
                        IfcExternalReferenceRelationship comp = new IfcExternalReferenceRelationship((element as GH_Goo<BaseClassIfc>).Value as IfcExternalReference, relatedL.ConvertAll(x => x.ResourceObject)) { Name = name, Description = desc };
                        DA.SetData(0, new GH_IFCEntity(comp));
                        insertedIds.Add(comp.StepId);
                        // comp.Database is passed so that the id is recorded against the model
                        // that holds the new relationship.
                        setData(comp.Database, insertedIds);
                    }
                }
            } catch (Exception ex) {  AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Create IfcExternalReferenceRelationship failed : " + ex.Message + ex.StackTrace); }
        }
        public override Guid ComponentGuid { get { return new Guid("{0EED8763-0D3A-479E-B479-98F19EC601F3}"); } }
        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.IfcRelPositions;
    }
}
