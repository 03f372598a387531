/*
 * Turns property sets attached to an element into IFC classification references under one of two
 * classifications owned by the resolver. FindPrimaryReference reads the first "Project"/"SS_ID"
 * set and FindSecondaryReference the first "rxf"/"rxf" set. Each takes the reference identifier
 * from one property and, for a newly built reference, the description from another. Both
 * classifications are created lazily on first use and associated with the project, so every lookup
 * through one resolver shares the same two classifications.
 */
using System.Collections.Generic;
using System.Linq;
using ZenviNia.Ifc;
using Rhino.Geometry;
using Rhino.UI;

internal class ClassificationResolver
{
    internal ClassificationResolver(IfcProject project)
    {
        m_Project = project;
    }
    /// <summary>
    /// Project whose database holds both classifications and to which each is associated.
    /// </summary>
    private IfcProject m_Project;
    /// <summary>
    /// Holds the primary references; null until NewClassification first runs.
    /// </summary>
    private IfcClassification Classification;
    /// <summary>
    /// Separate classification for secondary references, created by NewClassificationOld.
    /// </summary>
    private IfcClassification ClassificationOld;
    internal IfcClassificationReference FindPrimaryReference(List<PropertySetNode> coords)
    {
        // Set and description names match case-insensitively, and only the first matching set is
        // used.
        PropertySetNode coord = coords.Where(x => string.Compare(x.SetName, "Project", true) == 0 && string.Compare(x.Description, "SS_ID", true) == 0).FirstOrDefault();
        // The while loops here act as if-statements: each body ends in return or break, so it runs
        // at most once.
        while (coord != null)
        {
            SingleValueProperty aa = coord.Properties.Where(x => string.Compare(x.Name, "ATTR", true) == 0).FirstOrDefault();
            while (aa != null)
            {
                string id = aa.Value;
                IfcClassification classification = NewClassification();
                // When FindItem returns a reference it is returned as-is; otherwise a new one is
                // built with this id and takes its description from SOBJECTTYPE when that property
                // exists.
                IfcClassificationReference r = classification.FindItem(id, false);
                if (r == null)
                {
                    r = new IfcClassificationReference(classification) { Identification = id };
                    aa = coord.Properties.Where(x => string.Compare(x.Name, "SOBJECTTYPE", true) == 0).FirstOrDefault();
                    while (aa != null)
                    {
                        r.Description = aa.Value;
                        break;
                    }
                }
                return r;
            }
            break;
        }
        return null;
    }
    internal IfcClassificationReference FindSecondaryReference(List<PropertySetNode> coords)
    {
        PropertySetNode coord = coords.Where(x => string.Compare(x.SetName, "rxf", true) == 0 && string.Compare(x.Description, "rxf", true) == 0).FirstOrDefault();
        while (coord != null)
        {
            SingleValueProperty aa = coord.Properties.Where(x => string.Compare(x.Name, "rxfInfo", true) == 0).FirstOrDefault();
            while (aa != null)
            {
                string id = aa.Value;
                IfcClassification classification = NewClassificationOld();
                IfcClassificationReference r = classification.FindItem(id, false);
                if (r == null)
                {
                    r = new IfcClassificationReference(classification) { Identification = id };
                    aa = coord.Properties.Where(x => string.Compare(x.Name, "rxfTitleSlide", true) == 0).FirstOrDefault();
                    while (aa != null)
                    {
                        r.Description = aa.Value;
                        break;
                    }
                }
                return r;
            }
            break;
        }
        return null;
    }
    IfcClassification NewClassification()
    {
        if (Classification == null)
        {
            Classification = new IfcClassification(m_Project.Database, "");
            Classification.Associate(m_Project);
        }
        return Classification;
    }
    IfcClassification NewClassificationOld()
    {
        if (ClassificationOld == null)
        {
            ClassificationOld = new IfcClassification(m_Project.Database, "");
            ClassificationOld.Associate(m_Project);
        }
        return ClassificationOld;
    }
}
