/*
 * Turns a Revit type and a point or polyline into an IFC element that can be baked in Revit.
 * SolveInstance reads the type and picks an IfcPlate, IfcBuildingElementProxy or IfcFurniture to
 * match the type's class. It places that element in the project's uppermost building and gives it
 * a shape representation described as "Adaptive", built from either the single point or the
 * polyline vertices. The step ids of the created objects are gathered in one list and handed to
 * the inherited setData with the shared database. Any failed read or cast ends with a null output.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System.Drawing;

using Rhino.Geometry;

using System.Linq;
using ZenviNia.Ifc;
using ZenviNia.GH.IFC;

namespace ZenviNia.GH.Revit
{
	public class ggCreateRevitAdaptiveComponent : ggCreateRevitElementGeneric
	{
		/// <summary>
		/// Hidden = true turns off this component's geometry preview in the Rhino viewport.
		/// </summary>
		public ggCreateRevitAdaptiveComponent() : base(PriorityAU + AssemblyInfoZenviNia.ggiVersion, "Create Adaptive Component", "ggAdaptive", "Create Revit Adaptive Component", ggHMGlobal.CategoryRvt, SubCategoryRAS) { Hidden = true; }
		public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			int p0 = pManager.AddGenericParameter("Type", "T", "Base Revit Adaptive Component in Rhino Model", GH_ParamAccess.item);
			int p1 = pManager.AddGeometryParameter("Geometry", "G", "Geometry for Revit Adaptive Component, either a point or NURBS curve", GH_ParamAccess.item);
			int p2 = pManager.AddTextParameter("Tag", "T","Tag for Revit Adaptive Component element ", GH_ParamAccess.item);
			int p3 = pManager.AddGenericParameter("Parameters", "P", "Parameters for Revit Adaptive Component", GH_ParamAccess.list);
			int p4 = pManager.AddGenericParameter("Attributes", "A", "Attributes for Revit Adaptive Component", GH_ParamAccess.item);
			// Type and Geometry stay required; Tag, Parameters and Attributes may be left
			// unconnected.
			pManager[p2].Optional = pManager[p3].Optional = pManager[p4].Optional = true;
		}
		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddGeometryParameter("Revit Adaptive Component", "RAC", "Adaptive Component element for Revit, send to a Bake component to create in the Revit Model", GH_ParamAccess.item);
		}
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			try
			{
				base.SolveInstance(DA);
				GH_RvtTypeProduct type = null;
				if(DA.GetData(0, ref type))
				{
					GH_ElementAttributes owner = null;
					// Attributes are optional, so owner stays null when none are supplied and is
					// then skipped.
					DA.GetData(4, ref owner);
					IGH_Goo geometry = null;
					if (DA.GetData(1, ref geometry))
					{
						Curve crv = null;
						Polyline pline = null;
						// point starts as Unset and is only overwritten in the point branch, so
						// point.IsValid later tells the two kinds apart: a curve input leaves it
						// Unset and selects the polyline representation.
						Point3d point = Point3d.Unset;
						// A curve is tried before a point, so geometry that casts to both is
						// treated as a curve.
						if (geometry.CastTo(out crv))
						{		
							crv = crv.DuplicateCurve();
							// Only curves that can be represented exactly as a polyline succeed
							// here; a smooth arc or spline returns false and stops the solve with
							// an error.
							if (!crv.TryGetPolyline(out pline))
							{
								DA.SetData(0, null);
								AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Could not create Polyline from input geometry");
								return;
							}
						}
						else if (!geometry.CastTo(out point))
						{
							DA.SetData(0, null);
							AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Could not cast input geometry to polyline or point");
							return;
						}
						string tag = "";
						DA.GetData(2, ref tag);
						
						// entities collects the step ids of the objects created below; it is
						// passed into several constructors and finally to setData.
						List<int> entities = new List<int>();
						IfcTypeProduct typeP = type.Value as IfcTypeProduct;
						if (typeP == null)
						{
							DA.SetData(0, null);
							AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Could not cast to IfcTypeProduct");
							return;
						}
						// The subclass is tested in the order plate, proxy, furniture, and the
						// first match decides the element class and its relating type.
						IfcPlateType pltype = typeP as IfcPlateType;
						IfcElement ele = null;
						IfcBuilding building = belvaFenPriority.Instance.Database.Project.UppermostBuilding();
						if (pltype != null)
						{
							ele = new IfcPlate(building, null, null);
							ele.setRelatingType(pltype);
						}
						else
						{
							IfcBuildingElementProxyType bt = typeP as IfcBuildingElementProxyType;
							if(bt != null)
							{
								ele = new IfcBuildingElementProxy(building, null, null);
								ele.setRelatingType(bt);
							}
							else
							{
								IfcFurnitureType ft = typeP as IfcFurnitureType;
								if (ft != null)
								{
									ele = new IfcFurniture(building, null, null);
									ele.setRelatingType(ft);
								}
								else
									AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Type supplied is not an IfcPlateType, IfcBuildingElementType or IfcFurnitureType (for creating an adaptive component");
							}
						}
						// ele is still null for an unsupported type; the error has already been
						// reported and control falls through to the null output.
						if (ele != null)
						{
							if (owner != null)
								owner.Value.applyAttributes(ele);
							entities.Add(ele.StepId);
							ele.Guid = getGuid("");
							ele.Tag = tag;
							if (point.IsValid)
							{
								IfcShapeRepresentation rep = new IfcShapeRepresentation(new IfcCartesianPoint(belvaFenPriority.Instance.Database, point, entities));
								entities.Add(rep.StepId);
								ele.Representation = new IfcProductDefinitionShape(rep) { Description = "Adaptive" };
								entities.Add(ele.Representation.StepId);
							}
							else
							{
								IfcShapeRepresentation rep = null;
								// When the database Release value is 2 or lower, the curve becomes
								// an IfcPolyline. Otherwise the vertices go into an
								// IfcCartesianPointList3D, whose step id is recorded, and an
								// IfcIndexedPolyCurve is built on that list.
								if ((int)belvaFenPriority.Instance.Database.Release <= 2)
									rep = new IfcShapeRepresentation(new IfcPolyline(belvaFenPriority.Instance.Database, pline, entities));
								else
								{
									IfcCartesianPointList3D pointList = new IfcCartesianPointList3D(belvaFenPriority.Instance.Database, pline);
									entities.Add(pointList.StepId);
									rep = new IfcShapeRepresentation(new IfcIndexedPolyCurve(pointList, entities));
								}
								entities.Add(rep.StepId);
								ele.Representation = new IfcProductDefinitionShape(rep) { Description = "Adaptive" };
								entities.Add(ele.Representation.StepId);
							}
							GH_RvtElement element = new GH_RvtElement(ele);
							// The output is set before the property set is built, but that
							// property set is still created before setData, so its ids land in the
							// same entities list.
							DA.SetData(0, element);

							List<GH_RvtParameter> parameters = new List<GH_RvtParameter>();
							if(DA.GetDataList(3, parameters))
							{
								// Null items and values that are not IfcProperty are dropped; if
								// none remain, no property set is created.
								List<IfcProperty> properties = parameters.Where(a => a != null).Select(a => a.Value).OfType<IfcProperty>().ToList();
								if (properties.Count > 0)
								{
									IfcPropertySet pset = new IfcPropertySet("Parameters", properties, entities);
									pset.RelateObjectDefinition(ele);
								}
							}							
							// setData receives every step id collected in this solve; returning
							// here skips the null output below.
							setData(belvaFenPriority.Instance.Database, entities);
							return;
						}
					}
				}
				// This is reached when the type or geometry cannot be read, or when the type
				// matched none of the three classes.
				DA.SetData(0, null);
			}
			catch (Exception ex)
			{
				DA.SetData(0, null);
				// Any exception clears the output and reports its message followed by the stack
				// trace.
				AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error encountered while executing: " + ex.Message + ex.StackTrace);
			}
		}
		public override Guid ComponentGuid
		{
			get { return new Guid("{BC45E402-36DB-434E-96CD-A3F98DE38172}"); }
		}
		protected override System.Drawing.Bitmap Icon
		{
			get
			{
				return Properties.Resources.GHIFC_ElementProxy;
			}
		}	
	}
}
