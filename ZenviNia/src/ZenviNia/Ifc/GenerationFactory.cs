/*
 * Caches the IFC entities made from Rhino document data so each is created once per factory: layer
 * assignments keyed by layer Id, materials by upper-cased name, surface styles by colour, material
 * Id or layer Id, and representation maps by Guid. Each Get method returns the cached entity when
 * its key was seen and otherwise builds, stores and returns a new one. For IFC2x3 and earlier,
 * styles are wrapped in an IfcPresentationStyleAssignment; later releases store the surface style
 * itself. CollectEntities then hands every cached entity to the caller's list.
 */
namespace ZenviNia.Ifc
{
    public class GenerationFactory
    {
        /// <summary>
        /// Fixed at construction: when true, GetStyleAssignment takes styles only from materials,
        /// otherwise only from object or layer colours.
        /// </summary>
        private bool styleFromMaterial;

        /// <summary>
        /// Appends maps, materials, colour styles, material styles, layer styles and then layer
        /// assignments; the style casts hold because every stored style is an IfcSurfaceStyle or
        /// IfcPresentationStyleAssignment built in this class.
        /// </summary>
        internal void CollectEntities(System.Collections.Generic.List<BaseClassIfc> entities)
        {
            foreach (IfcRepresentationMap map in mapsByGuid.Values)
            {
                entities.Add(map);
            }
            foreach (IfcMaterial material in materialsByName.Values)
            {
                entities.Add(material);
            }
            foreach (IfcStyleAssignmentSelect style in stylesByColour.Values)
            {
                entities.Add((BaseClassIfc)style);
            }
            foreach (IfcStyleAssignmentSelect style in stylesByMaterial.Values)
            {
                entities.Add((BaseClassIfc)style);
            }
            foreach (IfcStyleAssignmentSelect style in stylesByLayer.Values)
            {
                entities.Add((BaseClassIfc)style);
            }
            foreach (IfcPresentationLayerAssignment layerAssignment in layerAssignments.Values)
            {
                entities.Add(layerAssignment);
            }
        }

        private System.Collections.Generic.Dictionary<System.Guid, IfcRepresentationMap> mapsByGuid = new System.Collections.Generic.Dictionary<System.Guid, IfcRepresentationMap>();
        internal System.Collections.Generic.Dictionary<string, IfcMaterial> materialsByName = new System.Collections.Generic.Dictionary<string, IfcMaterial>();
        private System.Collections.Generic.Dictionary<System.Drawing.Color, IfcStyleAssignmentSelect> stylesByColour = new System.Collections.Generic.Dictionary<System.Drawing.Color, IfcStyleAssignmentSelect>();
        private System.Collections.Generic.Dictionary<System.Guid, IfcStyleAssignmentSelect> stylesByMaterial = new System.Collections.Generic.Dictionary<System.Guid, IfcStyleAssignmentSelect>();
        private System.Collections.Generic.Dictionary<System.Guid, IfcStyleAssignmentSelect> stylesByLayer = new System.Collections.Generic.Dictionary<System.Guid, IfcStyleAssignmentSelect>();
        private System.Collections.Generic.Dictionary<System.Guid, IfcPresentationLayerAssignment> layerAssignments = new System.Collections.Generic.Dictionary<System.Guid, IfcPresentationLayerAssignment>();

        internal System.Collections.Generic.HashSet<int> usedItemIds = new System.Collections.Generic.HashSet<int>();
        internal System.Collections.Generic.List<IfcPropertySetTemplate> propertySetTemplates = new System.Collections.Generic.List<IfcPropertySetTemplate>();

        internal GenerationFactory(bool styleFromMaterial)
        {
            this.styleFromMaterial = styleFromMaterial;
        }

        /// <summary>
        /// Keyed by layer Id, so the name of the first layer seen with that Id is kept; the
        /// Identifier is the Id's string form.
        /// </summary>
        internal IfcPresentationLayerAssignment GetLayerAssignment(DatabaseIfc db, Rhino.DocObjects.Layer layer)
        {
            IfcPresentationLayerAssignment layerAssignment;
            if (!layerAssignments.TryGetValue(layer.Id, out layerAssignment))
            {
                layerAssignment = new IfcPresentationLayerAssignment(db, layer.Name) { Identifier = layer.Id.ToString() };
                layerAssignments[layer.Id] = layerAssignment;
            }
            return layerAssignment;
        }

        /// <summary>
        /// A null material gives null, and an unnamed one takes a string-table name. Names are
        /// compared upper-cased, so Steel then STEEL return one material that keeps the spelling
        /// Steel.
        /// </summary>
        internal IfcMaterial GetMaterial(DatabaseIfc db, Rhino.DocObjects.Material rhinoMaterial)
        {
            if (rhinoMaterial == null)
            {
                return null;
            }
            string name;
            if (!string.IsNullOrEmpty(rhinoMaterial.Name))
            {
                name = rhinoMaterial.Name;
            }
            else
            {
                name = StringTable.DecodeString(99861);
            }
            string key = name.ToUpper();
            IfcMaterial material = null;
            if (materialsByName.TryGetValue(key, out material))
            {
                return material;
            }
            material = new IfcMaterial(db, name);
            materialsByName[key] = material;
            System.Drawing.Color colour = rhinoMaterial.DiffuseColor;
            // An empty diffuse colour gives no shading; the surface style is then built with null
            // shading.
            IfcSurfaceStyleShading shading = colour != System.Drawing.Color.Empty ? new IfcSurfaceStyleShading(new IfcColourRgb(db, colour)) : null;
            IfcMaterialDefinitionRepresentation definitionRepresentation = new IfcMaterialDefinitionRepresentation(new IfcStyledRepresentation(new IfcStyledItem(new IfcSurfaceStyle(name, IfcSurfaceSide.BOTH, shading)) { Name = name }), material);
            definitionRepresentation.Name = name;
            return material;
        }

        internal IfcStyleAssignmentSelect GetStyleAssignment(DatabaseIfc db, Rhino.DocObjects.RhinoObject rhinoObject, Rhino.DocObjects.ObjectAttributes attributes, Rhino.RhinoDoc doc)
        {
            IfcStyleAssignmentSelect existing;
            // In material mode with attributes, a layer-sourced material comes from the layer's
            // render material, otherwise from the document table when MaterialIndex is zero or
            // more; without attributes the object's own material is used. No material found
            // returns null.
            if (styleFromMaterial)
            {
                Rhino.DocObjects.Material material = null;
                if (attributes != null)
                {
                    if (attributes.MaterialSource == Rhino.DocObjects.ObjectMaterialSource.MaterialFromLayer)
                    {
                        Rhino.DocObjects.Layer layer = doc.Layers[attributes.LayerIndex];
                        if (layer != null)
                        {
                            Rhino.Render.RenderMaterial renderMaterial = layer.RenderMaterial;
                            if (renderMaterial != null)
                            {
                                material = renderMaterial.SimulatedMaterial(Rhino.Render.RenderTexture.TextureGeneration.Allow);
                            }
                        }
                    }
                    else if (attributes.MaterialIndex >= 0)
                    {
                        material = doc.Materials[attributes.MaterialIndex];
                    }
                }
                else if (rhinoObject != null)
                {
                    material = rhinoObject.GetMaterial(true);
                }
                if (material == null)
                {
                    return null;
                }
                if (stylesByMaterial.TryGetValue(material.Id, out existing))
                {
                    return existing;
                }
                IfcSurfaceStyle materialStyle = new IfcSurfaceStyle(new IfcSurfaceStyleShading(new IfcColourRgb(db, material.DiffuseColor))) { Name = material.Name };
                if (db.Release <= ReleaseVersion.IFC2x3)
                {
                    IfcPresentationStyleAssignment materialAssignment = new IfcPresentationStyleAssignment(materialStyle);
                    stylesByMaterial[material.Id] = materialAssignment;
                    return materialAssignment;
                }
                stylesByMaterial[material.Id] = materialStyle;
                return materialStyle;
            }
            // In colour mode, attributes are required and only object or layer colour sources
            // produce a style; any other source returns null.
            if (attributes == null)
            {
                return null;
            }
            if (attributes.ColorSource == Rhino.DocObjects.ObjectColorSource.ColorFromObject)
            {
                // Styles for object colours are keyed by the colour value, so objects with equal
                // colours share one style.
                if (stylesByColour.TryGetValue(attributes.ObjectColor, out existing))
                {
                    return existing;
                }
                IfcSurfaceStyle colourStyle = new IfcSurfaceStyle(new IfcSurfaceStyleShading(new IfcColourRgb(db, attributes.ObjectColor)));
                colourStyle.Name = attributes.ObjectColor.Name;
                if (db.Release <= ReleaseVersion.IFC2x3)
                {
                    IfcPresentationStyleAssignment colourAssignment = new IfcPresentationStyleAssignment(colourStyle);
                    stylesByColour[attributes.ObjectColor] = colourAssignment;
                    return colourAssignment;
                }
                stylesByColour[attributes.ObjectColor] = colourStyle;
                return colourStyle;
            }
            if (attributes.ColorSource != Rhino.DocObjects.ObjectColorSource.ColorFromLayer)
            {
                return null;
            }
            Rhino.DocObjects.Layer colourLayer = null;
            // An exception from the layer lookup is swallowed, leaving colourLayer null so the
            // method returns null.
            try
            {
                colourLayer = doc.Layers[attributes.LayerIndex];
            }
            catch
            {
            }
            if (colourLayer == null)
            {
                return null;
            }
            if (stylesByLayer.TryGetValue(colourLayer.Id, out existing))
            {
                return existing;
            }
            IfcSurfaceStyle layerStyle = new IfcSurfaceStyle(new IfcSurfaceStyleShading(new IfcColourRgb(db, colourLayer.Color)));
            layerStyle.Name = colourLayer.Color.Name;
            if (db.Release <= ReleaseVersion.IFC2x3)
            {
                IfcPresentationStyleAssignment layerAssignment = new IfcPresentationStyleAssignment(layerStyle);
                stylesByLayer[colourLayer.Id] = layerAssignment;
                return layerAssignment;
            }
            stylesByLayer[colourLayer.Id] = layerStyle;
            return layerStyle;
        }

        /// <summary>
        /// An empty Guid is ignored, and registering the same Guid again replaces the earlier map.
        /// </summary>
        internal void RegisterMap(IfcRepresentationMap map, System.Guid id)
        {
            if (id != System.Guid.Empty)
            {
                mapsByGuid[id] = map;
            }
        }

        /// <summary>
        /// Returns null for an empty or unregistered Guid.
        /// </summary>
        internal IfcRepresentationMap FindMap(System.Guid id)
        {
            if (id != System.Guid.Empty)
            {
                IfcRepresentationMap map;
                if (mapsByGuid.TryGetValue(id, out map))
                {
                    return map;
                }
            }
            return null;
        }
    }
}
