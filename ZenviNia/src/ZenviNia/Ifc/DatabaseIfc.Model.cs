using System.Collections.Generic;
using System.Linq;

using Rhino.DocObjects;
using Rhino.Geometry;

namespace ZenviNia.Ifc
{
	public partial class DatabaseIfc
	{
		internal IfcContext mContext = null;
		internal bool mIsUpdating = false, mHasParameterOperations = false;
		/// <summary>
		/// The project (or project library) of the model.
		/// </summary>
		public IfcContext Context { get { return mContext; } }
		public IfcProject Project { get { return mContext as IfcProject; } set { mContext = value; } }
		/// <summary>
		/// True while entities are changed in bulk, when the back-links of relationships are not kept
		/// up by their handlers.
		/// </summary>
		internal bool IsUpdating() { return mIsUpdating; }
		internal bool HasParameterOperations() { return mHasParameterOperations; }
		/// <summary>
		/// The IFC file to read: chosen in the open dialog, else typed at the command line.
		/// </summary>
		internal static string AskFileToRead(bool showDialogs)
		{
			if (showDialogs)
				return UtilityIFC.SeekOpenPath();
			Rhino.Input.Custom.GetString getString = new Rhino.Input.Custom.GetString();
			getString.SetCommandPrompt("IFC file");
			return getString.Get() == Rhino.Input.GetResult.String ? getString.StringResult() : "";
		}
		/// <summary>
		/// Writes to the path a model of the products whose GlobalId is in globalIds, each with its
		/// hosts but without what it holds.
		/// </summary>
		internal bool WriteProductsWithHosts(string filePath, HashSet<string> globalIds)
		{
			DatabaseIfc db = new DatabaseIfc(this);
			DuplicateOptions options = new DuplicateOptions(db.Tolerance) { DuplicateDownstream = false, DuplicateHost = true };
			foreach (IfcProduct product in this.OfType<IfcProduct>().Where(x => globalIds.Contains(x.GlobalId)).ToList())
				db.Factory.Duplicate(product, options);
			return db.WriteFile(filePath);
		}
		/// <summary>
		/// Prints the file's size and the sizes of its spatial elements of type T that pass the
		/// filter.
		/// </summary>
		internal static void kbl<T>(string filePath, System.Func<T, bool> filter) where T : IfcSpatialElement
		{
			DatabaseIfc db = new DatabaseIfc(filePath);
			ggBasic.printMessage(filePath + " " + (new System.IO.FileInfo(filePath).Length / 1024.0).ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + " kB");
			if (db.Context != null)
				ggBasic.printMessage(db.Context.SpatialSizeSummary(x => x is T t && filter(t)));
		}
		/// <summary>
		/// Optimizes the geometry of every shape, then gives a copy of the model as it is reached
		/// from its context.
		/// </summary>
		internal DatabaseIfc OptimizedCopy(IfcRepresentationItem.GeometryOptimizeOptions options, DuplicateOptions duplicateOptions)
		{
			foreach (IfcProductDefinitionShape shape in this.OfType<IfcProductDefinitionShape>().ToList())
				shape.OptimizeGeometry(options);
			return mContext.DuplicateContext(mModelView, duplicateOptions, new DatabaseIfc(this)).Database;
		}
		/// <summary>
		/// The fields (m and the schema's attribute name) of the attributes the schema gives as
		/// lengths.
		/// </summary>
		private static readonly HashSet<string> mLengthFields = new HashSet<string>() { "mDepth", "mRadius", "mInnerRadius", "mXDim", "mYDim", "mZDim",
			"mOverallDepth", "mOverallWidth", "mOverallHeight", "mWebThickness", "mFlangeThickness", "mFilletRadius", "mEdgeRadius", "mFlangeEdgeRadius",
			"mFlangeWidth", "mWallThickness", "mThickness", "mLayerThickness", "mWidth", "mHeight", "mElevation", "mRefElevation", "mElevationOfRefHeight",
			"mElevationOfTerrain", "mElevationWithFlooring", "mBottomFlangeEdgeRadius", "mBottomFlangeFilletRadius", "mBottomFlangeThickness",
			"mBottomFlangeWidth", "mTopFlangeEdgeRadius", "mTopFlangeFilletRadius", "mTopFlangeThickness", "mTopFlangeWidth", "mGirth",
			"mInternalFilletRadius", "mInnerFilletRadius", "mOuterFilletRadius", "mWebEdgeRadius", "mRoundingRadius", "mSemiAxis1", "mSemiAxis2",
			"mMajorRadius", "mMinorRadius", "mStartRadius", "mEndRadius", "mRadiusOfCurvature", "mStartRadiusOfCurvature", "mEndRadiusOfCurvature",
			"mSegmentLength", "mStartDistAlong", "mHorizontalLength", "mStartHeight", "mStartCantLeft", "mStartCantRight", "mEndCantLeft", "mEndCantRight",
			"mDistanceAlong", "mOffsetLateral", "mOffsetVertical", "mOffsetLongitudinal", "mNominalDiameter", "mNominalLength", "mBarLength",
			"mCasingDepth", "mCasingThickness", "mFrameDepth", "mFrameThickness", "mLiningDepth", "mLiningOffset", "mLiningThickness",
			"mLiningToPanelOffsetX", "mLiningToPanelOffsetY", "mMullionThickness", "mTransomThickness", "mPanelDepth", "mThresholdDepth",
			"mThresholdOffset", "mThresholdThickness", "mRiserHeight", "mTreadLength", "mRailHeadDistance", "mCentreOfGravityInX", "mCentreOfGravityInY",
			"mClothoidConstant", "mSizeInX", "mSizeInY", "mMagnitude", "mPrecision" };
		/// <summary>
		/// The model takes the length unit: every length it holds is converted (point coordinates,
		/// the length attributes of its entities, length measures of properties and length
		/// quantities) and its context's units are set; area and volume stay in square and cubic
		/// metres, so their quantities keep their values. Coordinate operations keep the
		/// values of their map unit.
		/// </summary>
		internal void ChangeLengthUnit(IfcUnitAssignment.Length length)
		{
			double factor = ScaleSI / IfcUnitAssignment.SiFactorLength(length);
			foreach (BaseClassIfc entity in this)
			{
				if (entity is IfcCartesianPoint point)
					point.mLocation = new Point3d(point.mLocation.X * factor, point.mLocation.Y * factor, point.mLocation.Z * factor);
				else if (entity is IfcCartesianPointList2D list2D)
					list2D.mCoordList = list2D.mCoordList.Select(x => System.Tuple.Create(x.Item1 * factor, x.Item2 * factor)).ToList();
				else if (entity is IfcCartesianPointList3D list3D)
					list3D.mCoordList = list3D.mCoordList.Select(x => System.Tuple.Create(x.Item1 * factor, x.Item2 * factor, x.Item3 * factor)).ToList();
				else if (entity is IfcQuantityLength quantity)
					quantity.mValue *= factor;
				else if (entity is IfcPropertySingleValue property && property.mNominalValue is IfcLengthMeasure measure)
					property.mNominalValue = new IfcLengthMeasure(measure.Measure * factor);
				else if (!(entity is IfcCoordinateOperation))
				{
					foreach (System.Reflection.FieldInfo field in entity.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
					{
						if (field.FieldType == typeof(double) && mLengthFields.Contains(field.Name))
							field.SetValue(entity, (double)field.GetValue(entity) * factor);
					}
				}
			}
			Tolerance = Tolerance * factor;
			if (mContext != null && mContext.UnitsInContext != null)
				mContext.UnitsInContext.SetUnits(length);
		}
		/// <summary>
		/// Adds the model to the document: the products below its context are baked on a layer
		/// named after the source file (else the context).
		/// </summary>
		internal bool AddToDocument(Rhino.RhinoDoc doc, IfcObjectDefinition.RhinoGenerateOptions options)
		{
			if (mContext == null)
				return false;
			string name = string.IsNullOrEmpty(options.SourceFileName) ? mContext.Name : options.SourceFileName;
			Layer layer = doc.Layers.FirstOrDefault(x => !x.IsDeleted && x.ParentLayerId == System.Guid.Empty && string.Compare(x.Name, name, true) == 0);
			if (layer == null)
				layer = doc.Layers[doc.Layers.Add(new Layer() { Name = name })];
			IfcObjectDefinition.RhinoFactory factory = new IfcObjectDefinition.RhinoFactory(doc, layer);
			IfcProduct.TransformAndScale wm = new IfcProduct.SyncObjectLayer(this, doc);
			int count = 0;
			foreach (IfcProduct product in mContext.IsDecomposedBy.SelectMany(x => x.RelatedObjects).OfType<IfcProduct>())
				product.BakeGeometry(factory, layer, wm, options, ref count);
			doc.Views.Redraw();
			return true;
		}
		/// <summary>
		/// Adds the model to the document; with dialogs the options are first chosen in the options
		/// dialog, and nothing is added when it is cancelled.
		/// </summary>
		public bool ImportModel(Rhino.RhinoDoc doc, bool showDialogs, IfcObjectDefinition.RhinoGenerateOptions options)
		{
			if (showDialogs && !chooseImportOptions(doc, options))
				return false;
			return AddToDocument(doc, options);
		}
		/// <summary>
		/// The options dialog, filled from the options, gives them the choices made (tolerance in
		/// document units); false when it is cancelled. A filter the dialog locks is kept.
		/// </summary>
		private bool chooseImportOptions(Rhino.RhinoDoc doc, IfcObjectDefinition.RhinoGenerateOptions options)
		{
			RhinoGenerateOptionsDialog dialog = new RhinoGenerateOptionsDialog(doc, this, new global::ExportOptions(), options);
			dialog.ShowModal(Rhino.UI.RhinoEtoApp.MainWindow);
			if (dialog.result != Rhino.Commands.Result.Success)
				return false;
			IfcRepresentationItem.GeometryGenerateOptions geometry = options.GeometryOptions;
			ZenviNia.GGRhinoUtil.Instance.docOptions.bFileDeviationTolerance = dialog.ToleranceMode.SelectedIndex == 0;
			geometry.DeviationTolerance = (double)dialog.ToleranceValue.Value;
			geometry.FixAndImproveGeometry = dialog.FixAndImproveGeometry.Checked == true;
			geometry.IgnoreUnsuccessfulBooleanDifference = dialog.IgnoreUnsuccessfulBooleanDifference.Checked == true;
			geometry.ConnectedFaceSetsAsMesh = dialog.ConnectedFaceSetsAsMesh.Checked == true;
			geometry.ProfileFillets = dialog.ProfileFillets.Checked == true;
			geometry.MaxFacesFacetedAsBrep = dialog.MaxFacesFacetedAsBrep.Value;
			geometry.MeshUnweldAngleRadians = dialog.MeshUnweldAngle.Value * System.Math.PI / 180;
			options.LayerMode = (IfcObjectDefinition.RhinoGenerateOptions.LayerGeneration)((Eto.Forms.ListControl)dialog.LayerGeneration).SelectedIndex;
			options.RepresentationMapsAsBlocks = (IfcObjectDefinition.RhinoGenerateOptions.RepMapsAsBlocks)((Eto.Forms.ListControl)dialog.RepMapsAsBlocks).SelectedIndex;
			options.AssemblyCreationMode = (IfcObjectDefinition.RhinoGenerateOptions.AssemblyMode)((Eto.Forms.ListControl)dialog.AssemblyMode).SelectedIndex;
			options.LayersForSpaces = dialog.LayersForSpaces.Checked == true;
			options.SaveGlobalIdToLayer = dialog.SaveGlobalIdToLayer.Checked == true;
			options.MaterialsFromPresentationStyle = dialog.MaterialsFromPresentationStyle.Checked == true;
			options.GroupAggregatedElements = dialog.GroupAggregatedElements.Checked == true;
			options.MechanicalFastenersAsPoints = dialog.MechanicalFastenersAsPoints.Checked == true;
			if (dialog.IncludedFilterText.Enabled)
				options.IncludedFilter = string.IsNullOrEmpty(dialog.IncludedFilterText.Text) ? null : new ApplicableFilter(dialog.IncludedFilterText.Text);
			if (dialog.ExcludedFilterText.Enabled)
				options.ExcludedFilter = string.IsNullOrEmpty(dialog.ExcludedFilterText.Text) ? null : new ApplicableFilter(dialog.ExcludedFilterText.Text);
			return true;
		}
		/// <summary>
		/// The layer becomes, below host, an object of the class its IFCEntity user string names
		/// (a spatial element contains what follows) and takes the layer's attributes. Each object
		/// on the layer becomes an element of that class (a proxy when the layer names no element
		/// class; none when proxies are hidden) in the container, its geometry in the coordinates
		/// of plane. Child layers follow when recursive.
		/// </summary>
		internal void ExportLayer(IfcObjectDefinition host, Plane plane, Layer layer, bool recursive, ExportOptions options, GenerationFactory factory, IfcSpatialElement container)
		{
			string entity = layer.GetUserString("IFCEntity");
			BaseClassIfc constructed = string.IsNullOrEmpty(entity) ? null : Construct(entity);
			if (constructed is IfcObjectDefinition layerObject && !(constructed is IfcElement))
			{
				AddEntity(layerObject);
				layerObject.Name = layer.Name;
				layerObject.Guid = layer.Id;
				if (layerObject is IfcProduct product)
					product.ObjectPlacement = placementBelow(host);
				ApplyLayerAttributes(layerObject, host, new AttributeLayer(layer), options.mFormatProvider, factory);
				host = layerObject;
				if (layerObject is IfcSpatialElement spatial)
					container = spatial;
			}
			foreach (RhinoObject rhinoObject in Rhino.RhinoDoc.ActiveDoc.Objects.FindByLayer(layer))
			{
				List<IfcRepresentationItem> items = add(rhinoObject, plane, options.GeometryOptions, true, factory);
				if (items.Count == 0 || (!(constructed is IfcElement) && options.HideProxies))
					continue;
				IfcElement element = constructed is IfcElement ? Construct(entity) as IfcElement : new IfcBuildingElementProxy(this);
				if (element.Database != this)
					AddEntity(element);
				element.Name = rhinoObject.Attributes.Name;
				element.Guid = rhinoObject.Id;
				element.ObjectPlacement = placementBelow(container == null ? host : container);
				element.Representation = new IfcProductDefinitionShape(new IfcShapeRepresentation(items));
				if (container == null)
					host.AddAggregated(element);
				else
					container.AddElement(element);
			}
			if (recursive && layer.GetChildren() != null)
			{
				foreach (Layer child in layer.GetChildren())
					ExportLayer(host, plane, child, true, options, factory, container);
			}
		}
		/// <summary>
		/// Each block instance on the layer (and its child layers when recursive) becomes, in host,
		/// an element of the class the layer's IFCEntity user string names (else a proxy) with the
		/// instance's geometry in the coordinates of plane; it takes the type of its block's name.
		/// The elements are returned; they and their placements and shapes are added to generated.
		/// </summary>
		internal List<IfcObjectDefinition> ExportLayerBlocks(IfcProduct host, Plane plane, Layer layer, bool recursive, ExportOptions options, GenerationFactory factory, List<BaseClassIfc> generated)
		{
			List<IfcObjectDefinition> result = new List<IfcObjectDefinition>();
			string entity = layer.GetUserString("IFCEntity");
			foreach (InstanceObject instance in Rhino.RhinoDoc.ActiveDoc.Objects.FindByLayer(layer).OfType<InstanceObject>())
			{
				List<IfcRepresentationItem> items = add(instance, plane, options.GeometryOptions, true, factory);
				if (items.Count == 0)
					continue;
				IfcElement element = (string.IsNullOrEmpty(entity) ? null : Construct(entity)) as IfcElement ?? new IfcBuildingElementProxy(this);
				if (element.Database != this)
					AddEntity(element);
				element.Name = instance.Attributes.Name;
				element.Guid = instance.Id;
				element.ObjectPlacement = placementBelow(host);
				IfcShapeRepresentation shape = new IfcShapeRepresentation(items);
				element.Representation = new IfcProductDefinitionShape(shape);
				host.AddElement(element);
				IfcTypeProduct type;
				if (options.TypesByBlockName.TryGetValue(instance.InstanceDefinition.Name, out type))
					element.setRelatingType(type);
				result.Add(element);
				generated.AddRange(new BaseClassIfc[] { element, element.ObjectPlacement, shape, element.Representation });
			}
			if (recursive && layer.GetChildren() != null)
			{
				foreach (Layer child in layer.GetChildren())
					result.AddRange(ExportLayerBlocks(host, plane, child, true, options, factory, generated));
			}
			return result;
		}
		private IfcLocalPlacement placementBelow(IfcObjectDefinition host)
		{
			IfcProduct product = host as IfcProduct;
			if (product == null || product.ObjectPlacement == null)
				return new IfcLocalPlacement(Factory.XYPlanePlacement);
			return new IfcLocalPlacement(product.ObjectPlacement, Factory.XYPlanePlacement);
		}
		/// <summary>
		/// obj, aggregated by host when one is given, takes the attributes in the user strings of
		/// its layer: one naming a writable text or number property of obj's class sets it (numbers
		/// read in format); one naming a property of a template of the factory applicable to obj
		/// goes into obj's property set of the template's name.
		/// </summary>
		internal void ApplyLayerAttributes(IfcObjectDefinition obj, IfcObjectDefinition host, AttributeLayer layer, System.IFormatProvider format, GenerationFactory factory)
		{
			if (host != null)
				host.AddAggregated(obj);
			System.Collections.Specialized.NameValueCollection userStrings = layer.mLayer.GetUserStrings();
			foreach (string key in userStrings.AllKeys)
			{
				string value = userStrings[key];
				System.Reflection.PropertyInfo property = obj.GetType().GetProperty(key);
				double number;
				if (property != null && property.CanWrite && property.PropertyType == typeof(string))
					property.SetValue(obj, value);
				else if (property != null && property.CanWrite && property.PropertyType == typeof(double) && double.TryParse(value, System.Globalization.NumberStyles.Float, format, out number))
					property.SetValue(obj, number);
				else
				{
					foreach (IfcPropertySetTemplate template in factory.propertySetTemplates.Where(x => x.HasPropertyTemplates.ContainsKey(key) && x.IsApplicable(obj)))
					{
						IfcPropertySet pset = obj.FindPropertySet(template.Name) as IfcPropertySet;
						if (pset == null)
							pset = new IfcPropertySet(obj, template.Name);
						pset[key] = new IfcPropertySingleValue(this, key, new IfcLabel(value));
					}
				}
			}
		}

		/// <summary>
		/// The geometry of the Rhino object as representation items, in the coordinates of plane:
		/// a block instance as the objects of its definition placed by the instance. Styled, each
		/// item takes the style of its object and joins the layer assignment of its layer.
		/// </summary>
		internal List<IfcRepresentationItem> add(RhinoObject rhinoObject, Plane plane, IfcRepresentationItem.GeometryToIfcOptions options, bool styled, GenerationFactory factory)
		{
			List<IfcRepresentationItem> result = new List<IfcRepresentationItem>();
			addItems(rhinoObject, Transform.ChangeBasis(Plane.WorldXY, plane), options, styled, null, new List<int>(), null, factory, result);
			return result;
		}
		/// <summary>
		/// The geometry of the Rhino object as representation items in the coordinates of plane,
		/// each of the style given (none where null); the instance numbers made are added to ids,
		/// the entities made to generated.
		/// </summary>
		internal List<IfcRepresentationItem> getIFC(RhinoObject rhinoObject, Plane plane, IfcRepresentationItem.GeometryToIfcOptions options, IfcStyleAssignmentSelect style, List<int> ids, List<BaseClassIfc> generated, GenerationFactory factory)
		{
			List<IfcRepresentationItem> result = new List<IfcRepresentationItem>();
			addItems(rhinoObject, Transform.ChangeBasis(Plane.WorldXY, plane), options, false, style, ids, generated, factory, result);
			return result;
		}
		private void addItems(RhinoObject rhinoObject, Transform transform, IfcRepresentationItem.GeometryToIfcOptions options, bool styled, IfcStyleAssignmentSelect givenStyle, List<int> ids, List<BaseClassIfc> generated, GenerationFactory factory, List<IfcRepresentationItem> items)
		{
			InstanceObject instance = rhinoObject as InstanceObject;
			if (instance != null)
			{
				foreach (RhinoObject o in instance.InstanceDefinition.GetObjects())
					addItems(o, transform * instance.InstanceXform, options, styled, givenStyle, ids, generated, factory, items);
				return;
			}
			if (rhinoObject.Geometry == null)
				return;
			GeometryBase geometry = rhinoObject.Geometry.Duplicate();
			geometry.Transform(transform);
			ObjectAttributes attributes = rhinoObject.Attributes;
			IfcStyleAssignmentSelect style = styled ? factory.GetStyleAssignment(this, rhinoObject, attributes, rhinoObject.Document) : givenStyle;
			IfcRepresentationItem item = IfcGeometricRepresentationItem.ConvertStyledGeometry(this, geometry, options, style, System.Guid.Empty, ids, generated, factory);
			if (item == null)
				return;
			if (styled)
			{
				IfcPresentationLayerAssignment layerAssignment = factory.GetLayerAssignment(this, rhinoObject.Document.Layers[attributes.LayerIndex]);
				if (layerAssignment != null)
					layerAssignment.AssignedItems.Add(item);
			}
			items.Add(item);
		}
	}
}
