/*
 * Breaks an IFC object definition into its identity texts and the relations that link it to other
 * IFC data. SolveInstance reads the generic input as a GH_IFCObjectDefinition and writes GlobalId,
 * Name and Description as text. It then follows assignments, nesting in both directions, context,
 * decomposition in both directions and associations, wrapping each target in its Grasshopper goo
 * type. Single-valued relations that are null leave their output empty; many-valued ones are
 * flattened into lists.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino.Geometry;

namespace ZenviNia.GH.IFC
{
    public class prireVikObjectDefinition : prireVikImportComponent
    {
        public prireVikObjectDefinition()
          : base("IfcObjectDefinition", "Object Definition", "prireVikObjectDefinition\nThis component retrieves IfcObjectDefinition from input data", CategoryName.Name(), SubCategoryName.Name().Replace("0", "2"))
        {
            this.Hidden = true;
        }
        public override GH_Exposure Exposure => GH_Exposure.primary;
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // A generic parameter accepts any goo, but SolveInstance only proceeds when GetData
            // can read the item as a GH_IFCObjectDefinition.
            pManager.AddGenericParameter(global::System.String.Concat(global::strings.cs.dgl), global::System.String.Concat(global::strings.cs.dhf), global::System.String.Concat(global::strings.cs.dhc), GH_ParamAccess.item);

        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter(global::System.String.Concat(global::strings.cs.dhe), global::System.String.Concat(global::strings.cs.dfo), global::System.String.Concat(global::strings.cs.dhg), GH_ParamAccess.item);
            pManager.AddTextParameter(global::System.String.Concat(global::strings.cs.bqf), global::System.String.Concat(global::strings.cs.bqg), global::System.String.Concat(global::strings.cs.bqh), GH_ParamAccess.item);
            pManager.AddTextParameter(global::System.String.Concat(global::strings.cs.bqi), global::System.String.Concat(global::strings.cs.bqj), global::System.String.Concat(global::strings.cs.bqi), GH_ParamAccess.item);
            pManager.AddGenericParameter(global::System.String.Concat(global::strings.cs.copx), global::System.String.Concat(global::strings.cs.dfm), global::System.String.Concat(global::strings.cs.dfm), GH_ParamAccess.list);
            pManager.AddGenericParameter(global::System.String.Concat(global::strings.cs.dff), global::System.String.Concat(global::strings.cs.bqg), global::System.String.Concat(global::strings.cs.dfg), GH_ParamAccess.item);
            pManager.AddGenericParameter(global::System.String.Concat(global::strings.cs.dfh), global::System.String.Concat(global::strings.cs.bqg), global::System.String.Concat(global::strings.cs.dfh), GH_ParamAccess.list);
            pManager.AddGenericParameter(global::System.String.Concat(global::strings.cs.cop), global::System.String.Concat(global::strings.cs.bqj), global::System.String.Concat(global::strings.cnq), GH_ParamAccess.item);
            pManager.AddGenericParameter(global::System.String.Concat(global::strings.cs.cnr), global::System.String.Concat(global::strings.cs.bqj), global::System.String.Concat(global::strings.cnr), GH_ParamAccess.list);
            pManager.AddGenericParameter(global::System.String.Concat(global::strings.cs.crk), global::System.String.Concat(global::strings.cs.bqj), global::System.String.Concat(global::strings.cd.crl), GH_ParamAccess.item);
            pManager.AddGenericParameter(global::System.String.Concat(global::strings.cs.cbt), global::System.String.Concat(global::strings.cs.dfm), global::System.String.Concat(global::strings.cbu), GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCObjectDefinition goo = null;
            if (DA.GetData(0, ref goo))
            {
                ZenviNia.Ifc.IfcObjectDefinition rc = (ZenviNia.Ifc.IfcObjectDefinition)goo.Value;
                if (rc != null)
                {
                    DA.SetData(0, new GH_String(rc.GlobalId));
                    DA.SetData(1, new GH_String(rc.Name));
                    DA.SetData(2, new GH_String(rc.Description));
                    List<GH_IFCEntity> entities = new List<GH_IFCEntity>();
                    // The Relating() end of each assignment relation is taken as a BaseClassIfc
                    // and wrapped by GH_IFCEntity.Convert. Results that come back null are
                    // skipped, so output 3 can hold fewer items than there are assignments.
                    foreach (ZenviNia.Ifc.BaseClassIfc bc in rc.HasAssignments.Select(a => a.Relating() as ZenviNia.Ifc.BaseClassIfc))
                    {
                        GH_IFCEntity entity = GH_IFCEntity.Convert(bc);
                        if (entity != null)
                            entities.Add(entity);
                    }
                    DA.SetDataList(3, entities);

                    // Nests points to at most one parent, so output 4 is a single item, left empty
                    // when the object is not nested.
                    if (rc.Nests != null)
                        DA.SetData(4, GH_IFCObjectDefinition.Convert(rc.Nests.RelatingObject));
                    // Each IsNestedBy relation may hold several objects, and SelectMany flattens
                    // them. For example, two relations with 2 and 3 related objects yield 5 items
                    // in output 5.
                    DA.SetDataList(5, rc.IsNestedBy.SelectMany(a => a.RelatedObjects).Select(a => GH_IFCObjectDefinition.Convert(a)));
                    // Only one context relation is read; its RelatingContext goes to output 6
                    // wrapped as GH_IFCContext.
                    if (rc.mHasContext != null)
                        DA.SetData(6, new GH_IFCContext(rc.mHasContext.RelatingContext));
                    // Children through decomposition are flattened the same way as nested ones,
                    // into output 7.
                    DA.SetDataList(7, rc.mIsDecomposedBy.SelectMany(a => a.RelatedObjects).Select(a => GH_IFCObjectDefinition.Convert(a)));
                    // This is the same parent that prireVikDecomposes outputs, but here it is wrapped
                    // with ComponentPrefix.
                    if (rc.Decomposes != null)
                        DA.SetData(8, GH_IFCObjectDefinition.Convert(rc.Decomposes.RelatingObject));
                    // Each association relation is wrapped one to one, so output 9 has exactly as
                    // many items as mHasAssociations.
                    DA.SetDataList(9, rc.mHasAssociations.ConvertAll(a => new GH_IFCRelAssociates(a)));
                }
            }
        }
        /// <summary>
        /// Grasshopper identifies this component in saved definitions by this GUID, so its source
        /// string must stay the same.
        /// </summary>
        public override Guid ComponentGuid => new Guid(global::strings.cs.cnj);

        protected override Bitmap Icon => global::ZenviNia.Properties.Resources.vgg;
    }
}
