/*
 * Duplicates an IFC entity into the database of a chosen owner entity, applying duplicate options.
 * Three inputs are read in order (entity, owner, options), and the first two are unwrapped from
 * GH_IFCEntity or GH_IFCGEntity. A failed read or an unexpected type ends the solve with no
 * output. The copy is made by the owner's Database.Factory.Duplicate and re-wrapped with
 * GH_IFCEntity.Convert.
 */
using System;
using Microsoft.VisualBasic;
using System.Text;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Copies the input entity through the factory of the database that holds the owner entity.
    /// </summary>
    public class prireVikDuplicate : GH.ggGHComp
    {
        public prireVikDuplicate() : base(ComponentInfo.NamePrefix + "IFCDuplicate", "prireVikDuplicate", "Returns a duplicated copy of the input entity with a specified DuplicateOptions", ComponentInfo.Category, ComponentInfo.SubCategoryPrefix + "Tools") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.septenary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // The order is index 0 entity, 1 owner, 2 options; the owner and options inputs share
            // the nickname O and are told apart only by index.
            int iIndex = pManager.AddGenericParameter("Entity", "E", "Input Entity", GH_ParamAccess.item);
            pManager.AddGenericParameter("Owner", "O", "Optional - Ifc Entity to own new item", GH_ParamAccess.item);
            pManager.AddGenericParameter("Options", "O", "Options for duplicating input entity", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Entity", "E", "Entity", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            IGH_Goo ghEntity = null;
            if(!DA.GetData(0, ref ghEntity))
                return;
            // Both wrapper types expose their IFC object through Value, and either one ends up in
            // this base-class variable.
            Ifc.BaseClassIfc entity = null;
            // ghEntity is reused for the input read next.
            if (ghEntity is GH_IFCEntity)
                entity = ((GH_IFCEntity)ghEntity).Value;
            else if (ghEntity is GH_IFCGEntity)
                entity = ((GH_IFCGEntity)ghEntity).Value;
            else
            {
                // Returning here happens before the owner and options are read, so no output is
                // set.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unexpected type for input Entity");
                return;
            }
            // Reads index 1, the owner input, into ghEntity; the options are then read from
            // index 2.
            if (!DA.GetData(1, ref ghEntity))
                return;
            // The owner must also be an IFC wrapper, because its Database supplies the factory
            // that creates the copy.
            Ifc.BaseClassIfc ghEntityOwner = null;
            if(ghEntity is GH_IFCEntity)
                ghEntityOwner = ((GH_IFCEntity)ghEntity).Value;
            else if (ghEntity is GH_IFCGEntity)
                ghEntityOwner = ((GH_IFCGEntity)ghEntity).Value;
            else
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "IGeometricRepresentation required for optional owner Entity");
                return;
            }
            GH_OptionsDuplicate ghOptions = null;
            // The options must arrive as GH_OptionsDuplicate, for example from ggDuplicateOptions.
            if (!DA.GetData(2, ref ghOptions))
                return;
            // The entity is duplicated into the owner's database. Convert may give null, and then
            // no output is set.
            GH_IFCEntity ghDup = GH_IFCEntity.Convert(ghEntityOwner.Database.Factory.Duplicate(entity, ghOptions.Value));
            if (ghDup == null)
                return;
            DA.SetData(0, ghDup);
        }

        /// <summary>
        /// This GUID ties saved definitions to this component, so it must not change.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("B10ED120-8425-4115-B3F4-A485E96F468A"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.Duplicate_Icon; } }
    }
}
