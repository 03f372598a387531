/*
 * Colors Rhino objects along a contour from the lowest to the highest numeric value of the IFC
 * property held in Property. runCommand scans every IfcProduct in that property's database and
 * reads the same-named single-value property from each. It tracks the minimum and maximum of the
 * values that convert to a number. Products whose Rhino object is found are then recolored with a
 * 0 to 1 fraction passed to ggBasic.contourColour.
 */
using System;
using System.Collections.Generic;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Collections;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using ZenviNia.Ifc;

namespace ZenviNia
{
  public static class ggContourByProperty
  {
    /// <summary>
    /// Must be set by the caller before runCommand, which fails while it is null.
    /// </summary>
    public static IfcPropertySingleValue Property;
    public const string EnglishName = "prireVikContourByProperty";

    public static Result runCommand(RhinoDoc doc)
    {
      if (Property == null)
      {
        ggBasic.printMessage("No property was selected for color coding. Cancelled"); return Result.Failure;
      }

      DatabaseIfc db = Property.Database;
      if (db == null)
      {
        ggBasic.printMessage("Unable to find data for property");
        return Result.Failure;
      }

      // The minimum and maximum include products that have no matching Rhino object, so the scale
      // covers the whole database.
      double dMin = double.MaxValue, dMax = double.MinValue;
      List<IfcProduct> products = db.Context.Extract<IfcProduct>();
      List<Tuple<RhinoObject, double>> listData = new List<Tuple<RhinoObject, double>>();
      foreach (IfcProduct dbIfc in products)
      {
        IfcPropertySingleValue single = dbIfc.FindProperty(Property.Name) as IfcPropertySingleValue;
        if(single != null)
        {
          IfcValue ifcv = single.NominalValue;
          if(ifcv != null)
          {
            double dv = double.NaN;
            // Values that cannot be converted stay NaN and are skipped.
            try { dv = Convert.ToDouble(ifcv.Value); } catch (Exception) { }
            if(!double.IsNaN(dv))
            {
              dMin = Math.Min(dv, dMin);
              dMax = Math.Max(dv, dMax);
              RhinoObject ro = IfcElement.FindRhinoObject(doc, dbIfc.GlobalId);
              if (ro != null)
                listData.Add(new Tuple<RhinoObject, double>(ro, dv));
            }
          }
        }
      }

      double range = dMax - dMin;
      foreach(Tuple<RhinoObject, double> tup in listData)
      {
        ObjectAttributes attr = tup.Item1.Attributes;
        attr.ColorSource = ObjectColorSource.ColorFromObject;
        // For example, values 2, 5 and 8 give a range of 6, so 5 maps to 0.5; when all values are
        // equal the range is 0 and every object gets fraction 0.
        attr.ObjectColor = ggBasic.contourColour(range > 0 ? (tup.Item2 - dMin) / range : 0);
        doc.Objects.ModifyAttributes(tup.Item1, attr, true);
      }
      return Result.Success;
    }
  }
}
