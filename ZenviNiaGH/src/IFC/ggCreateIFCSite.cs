/*
 * Three hidden Grasshopper components that build an IfcSite in the database held by
 * belvaFenPriority.Instance and output it wrapped in GH_IFCSite. Each SolveInstance runs its body
 * only when a Name is read. It fills in the optional description, GUID text, latitude, longitude
 * and elevation, then collects the StepId of every entity it creates into a list passed to setData
 * with the database. ggCreateIFCSite_OBSOLETE and ggCreateIFCSiteSS2_OBSOLETE map an integer
 * composition input onto IfcElementCompositionEnum through a nested enum's names, and can attach a
 * body shape. ggCreateIFCSiteSS_OBSOLETE instead needs a project input and rewrites that project's
 * first aggregation so it relates only the new site. Any exception is caught and reported as an
 * error message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using ZenviNia.Ifc;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Takes a list of representation items for the site body. It builds the site either from a
    /// site supplied at input 8 or from the database project.
    /// </summary>
    public class ggCreateIFCSite_OBSOLETE : ggGuidCompIFC
    {
        public ggCreateIFCSite_OBSOLETE() : base(ggDBHifc.GH_Item(ggDBHifc.ComponentKey.SITE), "SITEB", "Create IFC Site", ggDBHifc.CATEGORY_CONSTRUCTION, ggDBHifc.SUBCATEGORY_ELEMENT)
        {
            Hidden = true;
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			// Inputs in order: 0 items, 1 name, 2 description, 3 latitude, 4 longitude, 5
			// elevation, 6 GUID text, 7 composition, 8 terrain site; SolveInstance reads them by
			// these indices.
			pManager.AddGeometryParameter("Representation", "R", "Representation of IFC Project as shape.", GH_ParamAccess.list);
			pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item, "SITE");
			pManager.AddTextParameter("Description", "D", "Description", GH_ParamAccess.item, "");
			pManager.AddNumberParameter("Latitude", "lat", "refLatitude", GH_ParamAccess.item);
			pManager.AddNumberParameter("Longitude", "lon", "refLongitude", GH_ParamAccess.item);
			pManager.AddNumberParameter("Elevation", "h", "elevation", GH_ParamAccess.item, 0);
			pManager.AddTextParameter("IFC Guid", "GID", "GlobalID for IFC Entity", GH_ParamAccess.item, "");
            var ippScope = pManager[0];
            var ippDescription = pManager[2];
            var ippLatitude = pManager[3];
            var ippLongitude = pManager[4];
			var ippElevation = pManager[5];
			var ippGuid = pManager[6];
			// Marks inputs 0 and 2–6 optional; Name keeps its "SITE" default, so GetData(1)
			// normally succeeds.
			ippScope.Optional = ippDescription.Optional = ippLatitude.Optional = ippLongitude.Optional = ippElevation.Optional = ippGuid.Optional = true;
			ParamIfcElementCompositionEnum ippCompositionType = new ParamIfcElementCompositionEnum();
            // The selector's named values come from the nested ElementCompositionEnum, so index 0
            // is COMPLEX through 3 NOTDEFINED.
            ggGHBasic.AddNamedValues(ippCompositionType, Enum.GetNames(typeof(ElementCompositionEnum)));
            // Persistent default is ELEMENT, i.e. integer 1.
            ippCompositionType.PersistentData.Append(new GH_Integer((int)ElementCompositionEnum.ELEMENT));
            pManager.AddParameter(ippCompositionType, "Composition Type", "CT", "Denotes the type of the site entity, noting whether it comprises a single element or a set of elements", GH_ParamAccess.item);
			// Made optional through the GH_ParamManager indexer on the next line, since the input
			// manager's own indexer is used only up to index 6 above.
			pManager.AddGeometryParameter("Terrain Surface", "RT", "Representation of terrain as shape", GH_ParamAccess.item);
            ((GH_ParamManager)pManager)[8].Optional = true;
        }

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
            pManager.AddGeometryParameter("IfcSite", "SITE", "IfcSite", GH_ParamAccess.item);
		}

        protected override void SolveInstance(IGH_DataAccess DA)
		{
			try	{
				base.SolveInstance(DA);
				string Name = null;
				// Without a Name nothing is built and no output is set.
				if (DA.GetData(1, ref Name))
				{
					string Description = "";
					string guidIFC = "";
					double lon = 0, lat = 0, elevation = 0;
					int composition = 0;
					List<GH_IFCRepresentationItem> ghItems = new List<GH_IFCRepresentationItem>();
					DA.GetDataList(0, ghItems);
                    // Values that are not IfcRepresentationItem become null entries rather than
                    // being dropped, so items.Count counts every wired value.
                    List<IfcRepresentationItem> items = ghItems.ConvertAll(x => x.Value as IfcRepresentationItem);
                    DA.GetData(2, ref Description);
					DA.GetData(6, ref guidIFC);
					IfcElementCompositionEnum ct = IfcElementCompositionEnum.ELEMENT;
					ElementCompositionEnum et = ElementCompositionEnum.ELEMENT;
					DA.GetData(7, ref composition);
					// Example: composition 2 casts to PARTIAL, and its name "PARTIAL" is parsed
					// into the IFC enum; if TryParse fails, it sets ct to that enum's default
					// value rather than leaving ELEMENT.
					try { et = (ElementCompositionEnum)composition; Enum.TryParse<IfcElementCompositionEnum>(et.ToString(), out ct); }
					catch (Exception) { }
                    List<int> indices = new List<int>();
                    GH_IFCSite ghSite = null;
                    // Input 8 decides the constructor: a wired site is passed with Name to
                    // IfcSite's site-taking constructor, otherwise the database project is used.
                    IfcSite site = (DA.GetData(8, ref ghSite) ? new IfcSite(ghSite.Value as IfcSite, Name) : new IfcSite((IfcProject)belvaFenPriority.Instance.Database.Project, Name));
                    // StepIds are gathered in creation order (site, then shape and product
                    // definition shape when present) for setData.
                    indices.Add(site.StepId);
                    site.Guid = getGuid(guidIFC);
					site.Description = Description;
					site.CompositionType = ct;
					// A representation is made only when at least one item was read; otherwise the
					// site has none.
					if (items.Count > 0)
					{
						// All items go into one SolidModel shape in the Body subcontext obtained
						// from the site's database factory.
						IfcShapeRepresentation shape = new IfcShapeRepresentation((IfcGeometricRepresentationContext)site.Database.Factory.SubContext(IfcGeometricRepresentationSubContext.SubContextIdentifier.Body), items, ShapeRepresentationType.SolidModel);
						indices.Add(shape.StepId); 
						site.Representation = new IfcProductDefinitionShape(shape);
                        indices.Add(site.Representation.StepId);
                    }
					// Latitude and longitude are set only when read, each wrapped as a compound
					// plane angle built from the double.
					if (DA.GetData(3, ref lat))
					{
						site.RefLatitude = new IfcCompoundPlaneAngleMeasure(lat);
					}
					if (DA.GetData(4, ref lon))
					{
						site.RefLongitude = new IfcCompoundPlaneAngleMeasure(lon);
					}
					// Elevation has a default of 0, so RefElevation is normally set even when
					// unwired.
					if (DA.GetData(5, ref elevation))
					{
						site.RefElevation = elevation;
					}

					GH_IFCSite ifcSite = new GH_IFCSite(site);
                    // The collected ids go to the site's own database before the wrapper is
                    // output.
                    setData(site.Database, indices);
                    DA.SetData(0, ifcSite);
				}
			}
			catch(Exception e1)	{//catch any errors
				// Message and stack trace are joined into the component's error balloon; the
				// output stays unset.
				AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "SolveInstance: " + e1.Message + e1.StackTrace);
			}
		}
        public override Guid ComponentGuid { get { return new Guid("{99B63B8B-D9F0-4947-A590-E7A537D47340}"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.T_ggRemoveExtraPolylines; } }

        /// <summary>
        /// Only the names matter to SolveInstance: they are matched by text against
        /// IfcElementCompositionEnum, so renaming a member breaks that mapping.
        /// </summary>
        public enum ElementCompositionEnum { COMPLEX = 0, ELEMENT = 1, PARTIAL = 2, NOTDEFINED = 3 };
    }
    /// <summary>
    /// Differs from the list-based site component in three ways: it takes one representation item,
    /// always creates the site from the database project, and warns when input 8 reads as a
    /// project.
    /// </summary>
    public class ggCreateIFCSiteSS2_OBSOLETE : ggGuidCompIFC
	{
		public ggCreateIFCSiteSS2_OBSOLETE() : base(ggDBHifc.GH_Item(ggDBHifc.ComponentKey.SITEB), "SITESB", "Create Site (SS2)", ggDBHifc.CATEGORY_CONSTRUCTION, ggDBHifc.SUBCATEGORY_ELEMENT)
        {
            Hidden = true;
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			// Input indices match ggCreateIFCSite_OBSOLETE, so SolveInstance uses the same
			// numbers.
			pManager.AddGeometryParameter("Representation", "R", "IfcProductDefinitionShape.", GH_ParamAccess.item);
			pManager.AddTextParameter("IFC Name", "Name", "Name of IFC Element", GH_ParamAccess.item, "Site");
			pManager.AddTextParameter("IFC Description", "D", "Description of IFC Element", GH_ParamAccess.item, "");
			pManager.AddNumberParameter("Ref Latitude", "lat", "refLatitude", GH_ParamAccess.item);
			pManager.AddNumberParameter("Ref Longitude", "lon", "refLongitude", GH_ParamAccess.item);
			pManager.AddNumberParameter("Ref Elevation", "el", "refElevation", GH_ParamAccess.item, 0);
			pManager.AddTextParameter("IFC Guid", "GUID", "GlobalID for IFC Entity", GH_ParamAccess.item, "");
			var ippScope = pManager[0];
			var ippDescription = pManager[2];
			var ippLatitude = pManager[3];
			var ippLongitude = pManager[4];
			var ippElevation = pManager[5];
			var ippGuid = pManager[6];
			ippScope.Optional = ippDescription.Optional = ippLatitude.Optional = ippLongitude.Optional = ippElevation.Optional = ippGuid.Optional = true;
			ParamIfcElementCompositionEnum ippCompositionType = new ParamIfcElementCompositionEnum();
            ggGHBasic.AddNamedValues(ippCompositionType, Enum.GetNames(typeof(ElementCompositionEnum)));
            ippCompositionType.PersistentData.Append(new GH_Integer((int)ElementCompositionEnum.ELEMENT));
            pManager.AddParameter(ippCompositionType, "Composition Type", "CT", "Denotes the type of the site entity, noting whether it comprises a single element or a set of elements", GH_ParamAccess.item);
			pManager.AddGeometryParameter("Terrain Surface", "RT", "Representation of terrain as shape", GH_ParamAccess.item);
			((GH_ParamManager)pManager)[8].Optional = true;
        }
		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
            pManager.AddGeometryParameter("IFC Site", "Site", "IFCSite", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
		{
			try		{
				base.SolveInstance(DA);
                string Name = null;
				if (DA.GetData(1, ref Name))
				{
					string Description = "";
					string guidIFC = "";
					double lon = 0, lat = 0, elevation = 0;
					GH_IFCRepresentationItem item = null;
					DA.GetData(2, ref Description);
					DA.GetData(6, ref guidIFC);
					GH_IFCProject project = null;
					IfcElementCompositionEnum ct = IfcElementCompositionEnum.ELEMENT;
					ElementCompositionEnum et = ElementCompositionEnum.ELEMENT;
					int composition = 0;
					DA.GetData(7, ref composition);
					try { et = (ElementCompositionEnum)composition; Enum.TryParse<IfcElementCompositionEnum>(et.ToString(), out ct); }
					catch (Exception) { }
                    List<int> indices = new List<int>();
                    // The initializer sets Guid, Description and CompositionType right after
                    // construction, and the site id is recorded first.
                    IfcSite site = new IfcSite((IfcProject)belvaFenPriority.Instance.Database.Project, Name) { Guid = getGuid(guidIFC), Description = Description, CompositionType = ct };
					indices.Add(site.StepId);
					if (DA.GetData(0, ref item))
					{
						// constructBody can return null; then no representation is attached and
						// only the site id is passed on.
						IfcShapeRepresentation shape = IfcShapeRepresentation.constructBody(item.Value as IfcRepresentationItem);
						if (shape != null)
						{
							indices.Add(shape.StepId);
							// The shape is cast to IfcShapeModel for the product definition shape
							// constructor, and both ids are recorded.
							site.Representation = new IfcProductDefinitionShape((IfcShapeModel)shape);
							indices.Add(site.Representation.StepId);
						}
					}
					// Each geographic value is applied only when its input is read; elevation
					// defaults to 0.
					if (DA.GetData(3, ref lat))
					{
						site.RefLatitude = new IfcCompoundPlaneAngleMeasure(lat);
					}
					if (DA.GetData(4, ref lon))
					{
						site.RefLongitude = new IfcCompoundPlaneAngleMeasure(lon);
					}
					if (DA.GetData(5, ref elevation))
					{
						site.RefElevation = elevation;

					}
					GH_IFCSite ghSite = new GH_IFCSite(site);
					// Ids are registered with belvaFenPriority.Instance.Database, the same
					// database the site was created in.
					setData(belvaFenPriority.Instance.Database, indices);
					DA.SetData(0, ghSite);

					// Input 8 is read as a GH_IFCProject after the output is already set; success
					// only adds a warning and changes nothing else.
					if (DA.GetData(8, ref project))
					{
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Obsolete Method, use Create IFC Site to include project membership");
					}
				}
            }
			catch(Exception e1)		{  /* Catch any Exception Errors !!!*/
				AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "SolveInstance: " + e1.Message + e1.StackTrace);
			}
		}//end of Solve_Instance
        public override Guid ComponentGuid { get { return new Guid("{a183a5f7-7e93-4b6c-a23d-8ded3dfe3686}"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.T_ggRemoveExtraPolylines; } }

        public enum ElementCompositionEnum { COMPLEX = 0, ELEMENT = 1, PARTIAL = 2, NOTDEFINED = 3 };
    }
    /// <summary>
    /// Needs a project at input 6, and makes that project's first aggregation relate only the new
    /// site.
    /// </summary>
    public class ggCreateIFCSiteSS_OBSOLETE : ggGuidCompIFC
    {
        public ggCreateIFCSiteSS_OBSOLETE() : base(ggDBHifc.GH_Item(ggDBHifc.ComponentKey.SITEB_SS),"SITESBSSB","Create IFC Site (SS)", ggDBHifc.CATEGORY_CONSTRUCTION, ggDBHifc.SUBCATEGORY_ELEMENT)
        {
            Hidden = true;
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			// Inputs in order: 0 name, 1 description, 2 latitude, 3 longitude, 4 elevation, 5 GUID
			// text, then 6 added below.
			pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
			pManager.AddTextParameter("Description", "D", "Description", GH_ParamAccess.item);
			pManager.AddNumberParameter("Latitude", "lat", "refLatitude", GH_ParamAccess.item);
			pManager.AddNumberParameter("Longitude", "lon", "refLongitude", GH_ParamAccess.item);
			pManager.AddNumberParameter("Elevation", "el", "refElevation", GH_ParamAccess.item, 0);
			pManager.AddTextParameter("Guid", "Guid", "specific optional GlobalID", GH_ParamAccess.item);
			var ippName = pManager[1];
			var ippDescription = pManager[2];
			var ippLatitude = pManager[3];
			var ippLongitude = pManager[4];
			var ippGuid = pManager[5];

			// Indices 1–5 become optional; Name at 0 and the input added next stay required.
			ippName.Optional = ippDescription.Optional = ippLatitude.Optional = ippLongitude.Optional = ippGuid.Optional = true;
            pManager.AddGeometryParameter("Representation", "R", "Representation of IFC Project as shape.", GH_ParamAccess.item);
        }

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
            pManager.AddGeometryParameter("IFCSite", "SITE", "IFCSite", GH_ParamAccess.item);
        }//End of RegisterOutPutParams()

        protected override void SolveInstance(IGH_DataAccess DA)
		{
			try
			{
				base.SolveInstance(DA);
				string Name = null;
				if (DA.GetData(0, ref Name))
				{
					string Description = "";
					string guidIFC = "";
					DA.GetData(1, ref Description);
					double elevation = 0, lat = 0, lon = 0;
					// Elevation is read unconditionally and has a default of 0, so the initializer
					// below sets RefElevation even when the input is unwired.
					DA.GetData(4, ref elevation);
					DA.GetData(5, ref guidIFC);
					GH_IFCProject project = null;
					// Without input 6, no site is created and no output is set.
					if (DA.GetData(6, ref project))
					{
						List<int> indices = new List<int>();
						IfcSite site = new IfcSite((IfcProject)belvaFenPriority.Instance.Database.Project, Name) { Guid = getGuid(guidIFC), Description = Description, RefElevation = elevation };
						// Only the site id is recorded; this component attaches no representation.
						indices.Add(site.StepId);
						if (DA.GetData(2, ref lat))
							site.RefLatitude = new IfcCompoundPlaneAngleMeasure(lat);
						if (DA.GetData(3, ref lon))
							site.RefLongitude = new IfcCompoundPlaneAngleMeasure(lon);
						// First() throws when the project has no decomposition relation; the outer
						// catch then reports it, and no output is set.
						IfcRelAggregates rel = ((IfcProject)project.Value).mIsDecomposedBy.First();
						// Clearing before adding leaves the relation with exactly one related
						// object, this site, dropping any sites it held before.
						rel.mRelatedObjects.Clear();
						rel.mRelatedObjects.Add(site);

						GH_IFCSite ghSite = new GH_IFCSite(site);
						// Ids are registered only after the relation is changed, and the wrapped
						// site is then output.
						setData(belvaFenPriority.Instance.Database, indices);
						DA.SetData(0, ghSite);
					}
				}
			}
			catch (Exception e1)
			{ //catch any errors
				// Errors, including the First() case above, end here with message and stack trace.
				AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "SolveInstance: " + e1.Message + e1.StackTrace);
			}
		}//end of Solve_Instance
        public override Guid ComponentGuid {  get { return new Guid("{c97366e0-3eca-41d5-a694-0e08c8178199}");} }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.T_ggwakenext; } }
    }
}
