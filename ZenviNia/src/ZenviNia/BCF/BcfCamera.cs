/*
 * Converts camera views between Rhino viewports and BCF viewpoint XML, for a perspective and an
 * orthogonal camera that share a base holding the view-to-world scale. Each camera can be built
 * from raw values, read from an XML node with Parse, or captured from a RhinoViewport. It can then
 * write itself back with ToXml or push its position onto a viewport with ApplyToViewport. Points
 * and directions pass through GGRhino.mScaleFromCAD on capture and mScaleToCAD on apply, while up
 * vectors are copied unscaled.
 */
using System;
using System.Xml;
using Rhino.Display;
using ZenviNia;
using ZenviNia.BCF;
namespace ZenviNia.BCF
{
    /// <summary>
    /// Abstract base class for the types of camera that are permitted
    /// </summary>
    public abstract class BcfCamera : BcfEntity
    {
        /// <summary>
        /// Shared by both camera types. It stays 1.0 unless Parse finds its element, and ToXml
        /// writes it only when bcfVersion is 3 or more.
        /// </summary>
        internal double ViewToWorldScale = 1.0;
        internal BcfCamera() { }
    }
/// <summary>
/// Holds a viewpoint, a direction, an up vector and a field of view. Until a constructor or Parse
/// fills them, the vectors are all zero and the field of view is 1.0.
/// </summary>
internal class BcfPerspectiveCamera : BcfCamera
{
    public override string getKW { get { return PerspectiveCameraKeyword; } }
    /// <summary>
    /// Decoded once when the type is initialised; getKW and ToXml both use it as the element name.
    /// </summary>
    internal static string PerspectiveCameraKeyword = StringTable.DecodeString(8255);
    internal BcfPoint CameraViewPoint = new BcfPoint(0, 0, 0);
    internal DoubleVector3 CameraDirection = new DoubleVector3(0, 0, 0), CameraUpVector = new DoubleVector3(0, 0, 0);
    internal double FieldOfView = 1.0;
    internal BcfPerspectiveCamera() { }
    internal BcfPerspectiveCamera(BcfPoint pt, DoubleVector3 direction, DoubleVector3 up, double fieldOfView)
    {
        CameraViewPoint = pt;
        CameraDirection = direction;
        CameraUpVector = up;
        FieldOfView = fieldOfView;
    }
    /// <summary>
    /// Matches child names case-insensitively and in any order, and skips unknown children. A
    /// missing child leaves its field at the default, and a child that appears twice keeps its last
    /// value. A non-numeric field of view or scale makes double.Parse throw.
    /// </summary>
    internal static BcfPerspectiveCamera Parse(XmlNode n)
    {
        BcfPerspectiveCamera p = new BcfPerspectiveCamera();
        foreach (XmlNode m in n.ChildNodes)
        {
            if (string.Compare(m.Name, StringTable.DecodeString(10106), true) == 0)
                p.CameraViewPoint = BcfPoint.Parse(m);
            else if (string.Compare(m.Name, StringTable.DecodeString(10067), true) == 0)
                p.CameraDirection = DoubleVector3.Parse(m);
            else if (string.Compare(m.Name, StringTable.DecodeString(8355), true) == 0)
                p.CameraUpVector = DoubleVector3.Parse(m);
            else if (string.Compare(m.Name, StringTable.DecodeString(8370), true) == 0)
                p.FieldOfView = double.Parse(m.InnerText, ggBasic.niDOT);
            else if (string.Compare(m.Name, StringTable.DecodeString(8328), true) == 0)
                p.ViewToWorldScale = double.Parse(m.InnerText, ggBasic.niDOT);
        }
        return p;
    }
    /// <summary>
    /// Writes the children in a fixed order: viewpoint, direction, up vector, field of view, then
    /// the scale for version 3 and later. The field of view is written as stored, with no clamping
    /// here, using the same ggBasic.niDOT provider that Parse reads with.
    /// </summary>
    internal override XmlElement ToXml(XmlDocument xmlDoc, double bcfVersion)
    {
        XmlElement element = xmlDoc.CreateElement(PerspectiveCameraKeyword);
        XmlElement child = xmlDoc.CreateElement(StringTable.DecodeString(8349));
        element.AppendChild(child);
        CameraViewPoint.WriteXml(xmlDoc, child);
        child = xmlDoc.CreateElement(StringTable.DecodeString(8429));
        element.AppendChild(child);
        CameraDirection.AppendTo(xmlDoc, child);
        child = xmlDoc.CreateElement(StringTable.DecodeString(8445));
        element.AppendChild(child);
        CameraUpVector.AppendTo(xmlDoc, child);
        child = xmlDoc.CreateElement(StringTable.DecodeString(8405));
        element.AppendChild(child);
        child.InnerText = FieldOfView.ToString(ggBasic.niDOT);
        if (bcfVersion >= 3)
        {
            child = xmlDoc.CreateElement(StringTable.DecodeString(8234));
            element.AppendChild(child);
            child.InnerText = ViewToWorldScale.ToString(ggBasic.niDOT);
        }
        return element;
    }
    /// <summary>
    /// The direction is the full target-minus-location vector, scaled like the location, not a unit
    /// vector. FieldOfView is the viewport's vertical lens angle in degrees, kept within 45 to 60.
    /// </summary>
    internal BcfPerspectiveCamera(RhinoViewport rhVP)
    {
        // Example: with a factor of 0.001, a camera at (5000, 0, 0) aiming at (5000, 2000, 0)
        // stores viewpoint (5, 0, 0) and direction (0, 2, 0).
        double scale = ZenviNia.SolviFen.GGRhino.mScaleFromCAD;
        CameraViewPoint = new BcfPoint(rhVP.CameraLocation * scale);
        CameraDirection = new DoubleVector3((rhVP.CameraTarget - rhVP.CameraLocation) * scale);
        // The up vector only gives orientation, so it is copied without the scale factor.
        CameraUpVector = new DoubleVector3(rhVP.CameraUp.X, rhVP.CameraUp.Y, rhVP.CameraUp.Z);
        double halfDiagonal, halfVertical, halfHorizontal;
        // GetCameraAngle reports half-angles in radians, which is why the next line doubles the
        // value and converts it.
        rhVP.GetCameraAngle(out halfDiagonal, out halfVertical, out halfHorizontal);
        // Example: a half-angle of 0.3927 rad gives 45.0. A half-angle of 0.6 rad gives about
        // 68.75, which is cut to 60, and 0.2 rad gives about 22.9, which is raised to 45.
        FieldOfView = Math.Max(45.0, Math.Min(60.0, 2.0 * halfVertical * 180.0 / Math.PI));
    }
    /// <summary>
    /// Undoes the capture scaling with mScaleToCAD. The location is set first, with the target
    /// carried along. The target is then placed at location plus the scaled direction without
    /// moving the camera, and the up vector is set last. The viewport ends at the stored point,
    /// looking along the stored direction.
    /// </summary>
    internal void ApplyToViewport(RhinoViewport view)
    {
        Rhino.Geometry.Point3d location = new Rhino.Geometry.Point3d(CameraViewPoint.X, CameraViewPoint.Y, CameraViewPoint.Z) * ZenviNia.SolviFen.GGRhino.mScaleToCAD;
        view.SetCameraLocation(location, true);
        view.SetCameraTarget(location + new Rhino.Geometry.Vector3d(CameraDirection.X, CameraDirection.Y, CameraDirection.Z) * ZenviNia.SolviFen.GGRhino.mScaleToCAD, false);
        view.CameraUp = new Rhino.Geometry.Vector3d(CameraUpVector.X, CameraUpVector.Y, CameraUpVector.Z);
    }
}
/// <summary>
/// Same layout and XML handling as the perspective camera. Its FieldOfView defaults to 45 and is
/// clamped only when written.
/// </summary>
internal class OrthogonalCamera : BcfCamera
{
    public override string getKW { get { return OrthogonalCameraKeyword; } }
    internal static string OrthogonalCameraKeyword = StringTable.DecodeString(8651);
    internal BcfPoint CameraViewPoint = new BcfPoint(0, 0, 0);
    internal DoubleVector3 CameraDirection = new DoubleVector3(0, 0, 0), CameraUpVector = new DoubleVector3(0, 0, 0);
    internal double FieldOfView = 45.0;
    internal OrthogonalCamera() { }
    internal OrthogonalCamera(BcfPoint pt, DoubleVector3 direction, DoubleVector3 up, double fieldOfView)
    {
        CameraViewPoint = pt;
        CameraDirection = direction;
        CameraUpVector = up;
        FieldOfView = fieldOfView;
    }
    /// <summary>
    /// Reads like the perspective Parse, with its own decoded child names.
    /// </summary>
    internal static OrthogonalCamera Parse(XmlNode n)
    {
        OrthogonalCamera o = new OrthogonalCamera();
        foreach (XmlNode m in n.ChildNodes)
        {
            if (string.Compare(m.Name, StringTable.DecodeString(8204), true) == 0)
                o.CameraViewPoint = BcfPoint.Parse(m);
            else if (string.Compare(m.Name, StringTable.DecodeString(8293), true) == 0)
                o.CameraDirection = DoubleVector3.Parse(m);
            else if (string.Compare(m.Name, StringTable.DecodeString(8309), true) == 0)
                o.CameraUpVector = DoubleVector3.Parse(m);
            else if (string.Compare(m.Name, StringTable.DecodeString(8260), true) == 0)
                o.FieldOfView = double.Parse(m.InnerText, ggBasic.niDOT);
            else if (string.Compare(m.Name, StringTable.DecodeString(8281), true) == 0)
                o.ViewToWorldScale = double.Parse(m.InnerText, ggBasic.niDOT);
        }
        return o;
    }
    internal override XmlElement ToXml(XmlDocument xmlDoc, double bcfVersion)
    {
        XmlElement element = xmlDoc.CreateElement(OrthogonalCameraKeyword);
        XmlElement child = xmlDoc.CreateElement(StringTable.DecodeString(8626));
        element.AppendChild(child);
        CameraViewPoint.WriteXml(xmlDoc, child);
        child = xmlDoc.CreateElement(StringTable.DecodeString(8578));
        element.AppendChild(child);
        CameraDirection.AppendTo(xmlDoc, child);
        child = xmlDoc.CreateElement(StringTable.DecodeString(8594));
        element.AppendChild(child);
        CameraUpVector.AppendTo(xmlDoc, child);
        child = xmlDoc.CreateElement(StringTable.DecodeString(8682));
        element.AppendChild(child);
        // Clamps to 45..60 on output only: a stored 30 is written as 45 and a stored 75 as 60,
        // while the field itself keeps its value.
        child.InnerText = Math.Max(45.0, Math.Min(60.0, FieldOfView)).ToString(ggBasic.niDOT);
        if (bcfVersion >= 3)
        {
            child = xmlDoc.CreateElement(StringTable.DecodeString(8694));
            element.AppendChild(child);
            child.InnerText = ViewToWorldScale.ToString(ggBasic.niDOT);
        }
        return element;
    }
    /// <summary>
    /// Scales position and direction as the perspective camera does. FieldOfView keeps its default
    /// of 45, because no angle is read from the viewport.
    /// </summary>
    internal OrthogonalCamera(RhinoViewport rhVP)
    {
        double scale = ZenviNia.SolviFen.GGRhino.mScaleFromCAD;
        CameraViewPoint = new BcfPoint(rhVP.CameraLocation * scale);
        CameraDirection = new DoubleVector3((rhVP.CameraTarget - rhVP.CameraLocation) * scale);
        CameraUpVector = new DoubleVector3(rhVP.CameraUp.X, rhVP.CameraUp.Y, rhVP.CameraUp.Z);
    }
    internal void ApplyToViewport(RhinoViewport view)
    {
        Rhino.Geometry.Point3d location = new Rhino.Geometry.Point3d(CameraViewPoint.X, CameraViewPoint.Y, CameraViewPoint.Z) * ZenviNia.SolviFen.GGRhino.mScaleToCAD;
        view.SetCameraLocation(location, true);
        view.SetCameraTarget(location + new Rhino.Geometry.Vector3d(CameraDirection.X, CameraDirection.Y, CameraDirection.Z) * ZenviNia.SolviFen.GGRhino.mScaleToCAD, false);
        view.CameraUp = new Rhino.Geometry.Vector3d(CameraUpVector.X, CameraUpVector.Y, CameraUpVector.Z);
    }
}
}
