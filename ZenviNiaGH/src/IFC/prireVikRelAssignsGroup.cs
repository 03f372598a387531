/*
 * A Grasshopper component that assigns a list of IFC object definitions to an IFC group through a
 * new IfcRelAssignsToGroup. Name and description default to empty strings. The group and a
 * non-empty object list are required; without them the solve ends with no output. The relationship
 * is output as a generic IFC entity and passed to the inherited setData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Rhino.Collections;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class prireVikRelAssignsGroup : ggGuidCompIFC
    {
        public prireVikRelAssignsGroup()
          : base(GlobalVariables.PROPERTYPOSTFIX + "cIFCRelAssGroup", "Grp", "Create IFC IfcRelAssignsToGroup relationship to assign multiple objects to a group", "IFC", "Relationships")
        {
        }
        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Name", "Name Of Relationship", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Description", "Description", "Description Of Relationship", GH_ParamAccess.item, "");
            pManager.AddGenericParameter("IFC Group", "IFC Group", "IFC Group to assign the relevant objects to", GH_ParamAccess.item);
            pManager.AddGenericParameter("IFC Objects", "IFC", "List of IfcObjectDefinitions that are being assigned to the group", GH_ParamAccess.list);
            pManager[0].Optional = pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IFC", "IFC", "List of Ifc OccupantType or AssignedSystem", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                string name = "", description = "";
                DA.GetData(0, ref name);
                DA.GetData(1, ref description);
                GH_IFCGroup ggoGroup = null;
                if (!DA.GetData(2, ref ggoGroup))
                    return;
                List<GH_IFCObjectDefinition> ggoObjects = new List<GH_IFCObjectDefinition>();
                // A missing list and a list with no items both end the solve without output.
                if (!DA.GetDataList(3, ggoObjects))
                    return;
                else if (ggoObjects.Count <= 0)
                    return;
                // Values are cast directly, so an object that is not an IfcObjectDefinition, or a
                // group that is not an IfcGroup, throws and is reported as a runtime error by the
                // catch below. getGuid is given an empty string because this component has no Guid
                // input.
                IfcRelAssignsToGroup rel = new IfcRelAssignsToGroup(ggoObjects.ConvertAll(x => (IfcObjectDefinition)x.Value), (IfcGroup)ggoGroup.Value) { Guid = getGuid(""), Name = name, Description = description };
                DA.SetData(0, new GH_IFCEntity(rel));
                setData(rel);
            }
            catch (Exception exc) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "prireVikRelAssignsGroup \n" + exc.Message + exc.StackTrace); }
        }

        public override Guid ComponentGuid => new Guid("{7e7bb556-b79c-493c-b3c5-94fbc0c061f0}");
        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.prireVikPropertySet;
    }
}
