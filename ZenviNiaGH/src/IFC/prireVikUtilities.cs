/*
 * Defines three IFC components that keep no shared state, and each does all of its work in
 * SolveInstance. prireVikExtract resolves an IFC type from its name. It then calls a generic
 * Extract method through reflection on either a database or a single entity and wraps each result
 * in the goo class that matches its kind. prireVikDispatch applies one element filter delegate to
 * a list and splits the list into accepted and rejected elements, keeping their order. ggDelta
 * compares two projects by GlobalId and reports the products and type products that were added or
 * deleted.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using ZenviNia.Ifc;
using System.Reflection;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Extracts every entity of a named IFC type, either from a whole database or from under one
    /// entity.
    /// </summary>
    public class prireVikExtract : ggGHComp
    {
        public prireVikExtract()
            : base("Extract", "Extract", "Extract products", ggInfo.Project, "IFC") { }

        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
        #region Input and output
        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("IFC object", "IFC", "IFC element or database", GH_ParamAccess.item);
            pManager.AddTextParameter("IFC Type", "T", "IFC Type to extract", GH_ParamAccess.item);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IFC", "IFC", "extracted ifc entities", GH_ParamAccess.list);
        }
        #endregion

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            SolveInstanceIFCImport(DA);
            IGH_Goo p = null;
            string type = "";
            if (DA.GetData(0, ref p))
            {
                // If the type input is empty, type stays as the empty string, and the name lookup
                // below then fails with an error.
                DA.GetData(1, ref type);
                type = type.Trim();
                // Resolves the trimmed class name to a Type, or to null when the name is unknown,
                // which stops the solve with an error.
                Type t = BaseClassIfc.GetType(type);
                if (t == null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to find type");
                    return;
                }
                IEnumerable<BaseClassIfc> res = null;
                GH_IFCDatabase database = p as GH_IFCDatabase;
                if(database != null )
                {
                    DatabaseIfc db = database.Value;
                    // Looks up the public method named Extract and closes its generic parameter
                    // over t. For example, the text "IfcWall" leads to db.Extract<IfcWall>() being
                    // invoked with no arguments. The `as` cast leaves res null if the returned
                    // object is not an IEnumerable<BaseClassIfc>.
                    MethodInfo mEntityType = db.GetType().GetMethod("Extract");
                    if (mEntityType != null)
                    {
                        MethodInfo generic = mEntityType.MakeGenericMethod(t);
                        res = generic.Invoke(db, new object[] { }) as IEnumerable<BaseClassIfc>;
                    }
                }
                else
                {
                    GH_IFCGEntity ge = p as GH_IFCGEntity;
                    GH_IFCEntity e = p as GH_IFCEntity;
                    // Accepts either entity wrapper, checking GH_IFCGEntity first. Any other goo
                    // type ends in the error below.
                    BaseClassIfc ifcEntity = ge != null ? ge.Value : e != null ? e.Value : null;
                    if (ifcEntity == null)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to find type");
                        return;
                    }
                    // For databases whose release is below IFC4, these four types are gathered
                    // from the entity's entire database with OfType rather than from the entity.
                    // They are wrapped in type-specific goo, and the method returns early. Note
                    // that IfcPresentationLayerWithStyle results also use
                    // GH_IFCPresentationLayerAssignment.
                    if (t == typeof(IfcWorkPlan) && ifcEntity.mDatabase.mRelease < ReleaseVersion.IFC4)
                    {
                        List<IfcWorkPlan> workPlans = ifcEntity.mDatabase.OfType<IfcWorkPlan>().ToList();
                        DA.SetDataList(0, workPlans.Select(x => new GH_IFCWorkPlan(x)));
                        return;
                    }
                    else if (t == typeof(IfcZone) && ifcEntity.mDatabase.mRelease < ReleaseVersion.IFC4)
                    {
                        List<IfcZone> zones = ifcEntity.mDatabase.OfType<IfcZone>().ToList();
                        DA.SetDataList(0, zones.Select(x => new GH_IFCGroup(x)));
                        return;
                    }
                    else if (t == typeof(IfcPresentationLayerWithStyle) && ifcEntity.mDatabase.mRelease < ReleaseVersion.IFC4)
                    {
                        List<IfcPresentationLayerWithStyle> layers = ifcEntity.mDatabase.OfType<IfcPresentationLayerWithStyle>().ToList();
                        DA.SetDataList(0, layers.Select(x => new GH_IFCPresentationLayerAssignment(x)));
                        return;
                    }
                    else if (t == typeof(IfcPresentationLayerAssignment) && ifcEntity.mDatabase.mRelease < ReleaseVersion.IFC4)
                    {
                        List<IfcPresentationLayerAssignment> layers = ifcEntity.mDatabase.OfType<IfcPresentationLayerAssignment>().ToList();
                        DA.SetDataList(0, layers.Select(x => new GH_IFCPresentationLayerAssignment(x)));
                        return;
                    }
                    // All other cases use the same reflection call, but on the runtime type of the
                    // entity itself.
                    MethodInfo mEntityTypeBase = ifcEntity.GetType().GetMethod("Extract");
                    if (mEntityTypeBase != null)
                    {
                        MethodInfo generic = mEntityTypeBase.MakeGenericMethod(t);
                        res = generic.Invoke(ifcEntity, new object[] { }) as IEnumerable<BaseClassIfc>;
                    }
                }
                List<IGH_Goo> extracted = new List<IGH_Goo>();
                // Null results are skipped. The conversion is chosen in order: products first,
                // then representation items, then any other entity.
                foreach(BaseClassIfc entity in res)
                {
                    if(entity != null)
                    {
                        if (entity is IfcProduct product)
                            extracted.Add(GH_IFCProduct.Convert(product));
                        else if(entity is IfcRepresentationItem ri)
                            extracted.Add(GH_IFCRepresentationItem.makeGoo(ri));
                        else
                        {
                            // If Convert throws, the entity is wrapped directly in a plain
                            // GH_IFCEntity. If Convert returns null, the entity is dropped from
                            // the output.
                            try
                            {
                                GH_IFCEntity ghEntity = GH_IFCEntity.Convert(entity);
                                if (ghEntity != null)
                                    extracted.Add(ghEntity);
                            }
                            catch(Exception) { extracted.Add(new GH_IFCEntity(entity)); }
                        }
                    }
                }
                DA.SetDataList(0, extracted);
            }
        }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        public override System.Guid ComponentGuid { get { return new Guid("{33A4F2D0-A88E-47D6-B529-67337B424875}"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vdh; } }
    }

    /// <summary>
    /// Splits a list of elements into two outputs using the boolean result of one filter delegate.
    /// </summary>
    public class prireVikDispatch : ggGHComp
    {
        public prireVikDispatch()
            : base("Dispatch", "Dispatch", "Dispatch products.", ggInfo.Project, "IFC") { }

        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
        #region Input and output
        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Objects", "Elements", "ggElements to dispatch", GH_ParamAccess.list);
            pManager.AddGenericParameter("Dispatch function", "F", "Function to dispatch on.", GH_ParamAccess.item);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Accepted", "A", "ggElements passing result of dispatch function", GH_ParamAccess.list);
            pManager.AddGeometryParameter("Rejected", "R", "ggElement failing result of dispatch function", GH_ParamAccess.list);
        }
        #endregion

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);

            List<GH_IFCElement> elements = new List<GH_IFCElement>();
            if (!DA.GetDataList(0, elements))
                return;

            GH_IFCDelegate<IfcElement, bool> filterElement = null;
            // Missing elements or a missing filter leave both outputs unset.
            if(!DA.GetData(1, ref filterElement))
                return;
            Func<IfcElement, bool> fFilter = filterElement.m_function;
            List<GH_IFCElement> accepted = new List<GH_IFCElement>();
            List<GH_IFCElement> rejected = new List<GH_IFCElement>();
            foreach (GH_IFCElement geIFC in elements)
            {
                // Wrappers whose value is not an IfcElement reach the filter as null. Each element
                // lands in exactly one output, in input order.
                if (fFilter(geIFC.Value as IfcElement))
                    accepted.Add(geIFC);
                else
                    rejected.Add(geIFC);
            }

            DA.SetDataList(0, accepted);
            DA.SetDataList(1, rejected);
        }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        public override System.Guid ComponentGuid { get { return new Guid("{52BD0033-C6DE-4E3C-83A7-D32E019BBF72}"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vdh; } }
    }
    /// <summary>
    /// Compares a current project (P1) with a new one (P2) by GlobalId and lists the products and
    /// type products that appear in only one of them.
    /// </summary>
    public class ggDelta : ggGHComp
    {
        public ggDelta()
            : base("Delta", "Delta", "Delta project", ggInfo.Project, "IFC") { }

        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
        #region Input and output
        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("IFC Project", "P1", "Current IFC Project", GH_ParamAccess.item);
            pManager.AddGenericParameter("IFC Project", "P2", "New IFC Project", GH_ParamAccess.item);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            int index = pManager.AddGenericParameter("Added", "A", "IFC Products Added", GH_ParamAccess.list);
            pManager.AddGenericParameter("Deleted", "D", "IFC Products Deleted", GH_ParamAccess.list);
            pManager.AddGenericParameter("added t", "t", "IFC Products Added", GH_ParamAccess.list);
            pManager.AddGenericParameter("Deleted t", "t", "IFC Products Deleted", GH_ParamAccess.list);
        }
        #endregion
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);

            GH_IFCProject ghP1 = null;
            GH_IFCProject ghP2 = null;
            if (!DA.GetData(0, ref ghP1))
                return;
            if (!DA.GetData(1, ref ghP2))
                return;

            IfcProject p1 = ghP1.Value as IfcProject;
            IfcProject p2 = ghP2.Value as IfcProject;

            // Extract<BaseClassIfc> collects the entities under each project. Only IfcProduct and
            // IfcTypeProduct entries are used below, and all other kinds are ignored.
            List<BaseClassIfc> entities1 = p1.Extract<BaseClassIfc>();
            List<BaseClassIfc> entities2 = p2.Extract<BaseClassIfc>();

            Dictionary<string, IfcProduct> d1 = new Dictionary<string, IfcProduct>();
            Dictionary<string, IfcProduct> d2 = new Dictionary<string, IfcProduct>();
            Dictionary<string, IfcTypeProduct> t1 = new Dictionary<string, IfcTypeProduct>();
            Dictionary<string, IfcTypeProduct> t2 = new Dictionary<string, IfcTypeProduct>();

            List<IfcProduct> added = new List<IfcProduct>();
            List<IfcProduct> deleted = new List<IfcProduct>();
            List<IfcTypeProduct> addedt = new List<IfcTypeProduct>();
            List<IfcTypeProduct> deletedt = new List<IfcTypeProduct>();

            // The dictionaries are keyed by GlobalId, so a later entity with the same GlobalId
            // replaces an earlier one.
            foreach (BaseClassIfc entity in entities1)
            {
                if (entity is IfcProduct product)
                    d1[product.GlobalId] = product;
                else if (entity is IfcTypeProduct product2)
                    t1[product2.GlobalId] = product2;
            }
            // While indexing P2, any product or type product whose GlobalId is absent from P1 is
            // recorded as added. For example, if P1 holds A and B and P2 holds B and C, then C is
            // added.
            foreach (BaseClassIfc entity in entities2)
            {
                if (entity is IfcProduct product)
                {
                    d2[product.GlobalId] = product;
                    if (!d1.ContainsKey(product.GlobalId))
                        added.Add(product);
                }
                else if (entity is IfcTypeProduct product2)
                {
                    t2[product2.GlobalId] = product2;
                    if (!t1.ContainsKey(product2.GlobalId))
                        addedt.Add(product2);
                }
            }
            // This pass runs after both dictionaries are complete. Anything in P1 whose GlobalId
            // is missing from P2 is deleted, which in the example above is A.
            foreach(KeyValuePair<string, IfcProduct> kvp in d1)
            {
                if (!d2.ContainsKey(kvp.Key))
                    deleted.Add(kvp.Value);
            }
            foreach(KeyValuePair<string, IfcTypeProduct> kvp in t1)
            {
                if (!t2.ContainsKey(kvp.Key))
                    deletedt.Add(kvp.Value);
            }
            // The outputs are written in registration order: added products, deleted products,
            // added type products, deleted type products.
            DA.SetDataList(0, added.Select(x => new GH_IFCProduct(x)));
            DA.SetDataList(1, deleted.Select(x => new GH_IFCProduct(x)));
            DA.SetDataList(2, addedt.Select(x => new GH_IFCTypeProduct(x)));
            DA.SetDataList(3, deletedt.Select(x => new GH_IFCTypeProduct(x)));
        }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        public override System.Guid ComponentGuid { get { return new Guid("{07049C13-A0D6-4FA7-B341-E95BE592096B}"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vdh; } }
    }
}
