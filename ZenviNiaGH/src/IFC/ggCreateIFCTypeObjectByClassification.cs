/*
 * Builds an IFC type object from a classification reference. The traced reference's Identification
 * is rewritten into a type-level predefined string. The database then looks up or creates a named
 * element type from that string. When this yields no IfcElementType, a plain IfcTypeProduct is
 * made instead, with the string as its ApplicableOccurrence. The type then gets its description,
 * Guid, tag, a duplicate of the classification reference, and an optional representation map,
 * material and property sets. The collected step ids go to setData with the shared default
 * database.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCTypeObjectByClassification : ggCreateIFCElementGeneric
    {
        public ggCreateIFCTypeObjectByClassification() : base(ggAssemblyPriority.ComponentPrefix + "Create IFC Type Object", "IFCTypeObject", "Create IFC Type Object From Classification Reference", ggAssemblyPriority.Category, ggAssemblyPriority.subCreate + "/Create IFC Object SubD")
        { }
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return Grasshopper.Kernel.GH_Exposure.quinary; } }
        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Classification Reference", "CLR", "Classification Reference", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "N", "IFC Name", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "D", "Description", Grasshopper.Kernel.GH_ParamAccess.item, "");
            pManager.AddTextParameter("Guid", "G", "IfcGuid if Rhino Guid not set", Grasshopper.Kernel.GH_ParamAccess.item, "");
            pManager.AddGenericParameter("Representation", "Repr", "Geometric Representation polydepic", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddTextParameter("Tag", "T", "A typically locally unique identifier, an example are floor identifiers. Can be referenced by IfcRelContainedInSpatialStructure", Grasshopper.Kernel.GH_ParamAccess.item, "");
            pManager.AddTextParameter("Predefined Type", "PT", "Enumeration defined by implementers or IFC defining ApplicableOccurence", Grasshopper.Kernel.GH_ParamAccess.item, "");
            pManager.AddGenericParameter("Material", "Matl", "Material constituent", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddGenericParameter("Property Sets", "PSets", "Property set definitions", Grasshopper.Kernel.GH_ParamAccess.list);
            // Inputs 0 to 3 stay required, although Description and Guid carry empty defaults.
            pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = pManager[8].Optional = true;
        }
        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Type", "T", "Type", Grasshopper.Kernel.GH_ParamAccess.item);
        }
        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            if (DA == null)
            {
                base.SolveInstance(DA);
                return;
            }
            string name = "", description = "", guid = "", tg = "", pt = "";
            GH_IFCClassificationReference oCR = null;
            // Without a classification reference, the solve ends with no output.
            if (!DA.GetData(0, ref oCR))
                return;
            ZenviNia.Ifc.IfcClassificationReference clr = oCR.Value as ZenviNia.Ifc.IfcClassificationReference;
            ZenviNia.Ifc.IfcClassificationReference traceCR = clr.findTrace();
            if (traceCR == null)
            {
                AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "ClassificationReference does not trace back to defining classification");
                return;
            }

            DA.GetData(1, ref name);
            DA.GetData(2, ref description);
            DA.GetData(3, ref guid);
            DA.GetData(5, ref tg);
            DA.GetData(6, ref pt);
            List<int> ids = new List<int>();
            // The identification is split at the later of its first '.' and its first '/'. For
            // example, "IfcWall.SOLIDWALL" splits at index 7 into "IfcWall" and extra "SOLIDWALL".
            // The result then becomes "IfcWallTYPE.NOTDEFINED.SOLIDWALL". A separator at index 0,
            // or no separator at all, leaves the string whole and extra empty.
            string predef = traceCR.Identification;
            string extra = "";
            int i = Math.Max(predef.IndexOf('.'), predef.IndexOf('/'));
            if(i > 0)
            {
                extra = predef.Substring(i + 1);
                predef = predef.Substring(0, i);
            }
            // The suffix is added only once, so an identification already ending in TYPE is kept
            // as is.
            if (!predef.EndsWith("TYPE"))
                predef += "TYPE";
            if (!string.IsNullOrEmpty(predef))
                predef = predef + ".NOTDEFINED." + extra;
            // Unlike the product component, this one has no host, so it always works in the shared
            // default database.
            ZenviNia.Ifc.DatabaseIfc db = belvaFenPriority.Instance.Database;
            ZenviNia.Ifc.IfcTypeProduct ifcType = null;
  

            // NamedI also receives ids, so any entities it creates are passed on to setData.
            ZenviNia.Ifc.IfcElementType ieType = ZenviNia.Ifc.IfcTypeProduct.NamedI(db, predef, name, ids) as ZenviNia.Ifc.IfcElementType;
            if(ieType == null)
                ifcType = new ZenviNia.Ifc.IfcTypeProduct(db) {Name = name, ApplicableOccurrence = predef };
            else
                ifcType = ieType;
            ifcType.Description = description;
            ifcType.Guid = getGuid(guid);
            ifcType.Tag = tg;
            // Here the reference is always duplicated, whatever database it came from, and the
            // copy is what gets associated.
            clr = db.Factory.Duplicate(clr);
            clr.Associate(ifcType);

            GH_IFCRepresentationMap oMap = null;
            // A representation is accepted only as a GH_IFCRepresentationMap; other values are
            // ignored.
            if (DA.GetData(4, ref oMap))
                ifcType.RepresentationMaps.Add((oMap.Value as ZenviNia.Ifc.IfcRepresentationMap));
            // A non-empty Predefined Type input replaces the ApplicableOccurrence that was derived
            // from the classification.
            if (!string.IsNullOrEmpty(pt))
                ifcType.ApplicableOccurrence = pt;

            GH_IFCMaterialSelect oConst = null;
            // A single material profile is wrapped in a new profile set, and a single layer in a
            // new layer set. Any other material select is applied unchanged.
            if (DA.GetData(7, ref oConst))
            {
                ZenviNia.Ifc.IfcMaterialSelect material = oConst.IfcMaterialSelect;
                ZenviNia.Ifc.IfcMaterialProfile profile = material as ZenviNia.Ifc.IfcMaterialProfile;
                if (profile != null)
                {
                    material = new ZenviNia.Ifc.IfcMaterialProfileSet(profile.Name, profile);
                    ids.Add(material.StepId);
                }
                else
                {
                    ZenviNia.Ifc.IfcMaterialLayer layer = material as ZenviNia.Ifc.IfcMaterialLayer;
                    if (layer != null)
                    {
                        material = new ZenviNia.Ifc.IfcMaterialLayerSet(layer, layer.Name);
                        ids.Add(layer.StepId);
                    }
                }
                ifcType.SetMaterial(material);
            }
            List<GH_IFCPropertySetDefinition> lPSet = new List<GH_IFCPropertySetDefinition>();
            // Property sets are appended to any the type already holds.
            if (DA.GetDataList(8, lPSet))
                ifcType.HasPropertySets.AddRange(lPSet.Select(x => x.Value as ZenviNia.Ifc.IfcPropertySetDefinition));
            setData(db, ids);
            DA.SetData(0, GH_IFCTypeObject.Convert(ifcType));
        }
        public override Guid ComponentGuid => new Guid("{0B522146-DDD1-48F8-B118-72D92D87A549}");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.vgb;
    }
}
