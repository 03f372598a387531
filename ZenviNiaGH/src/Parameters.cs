/*
 * Declares five Grasshopper parameter types, each binding ggEnumParam to one unit enum from Units
 * (area, force, moment, force per length and stress) and giving it its own fixed component Guid.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using GH_IO.Serialization;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH
{
    public class ParameterAreaUnit : ggEnumParam<Units.Area>
    {
        public ParameterAreaUnit() { }
        /// <summary>
        /// Grasshopper uses this Guid to recreate the parameter from saved documents, so it must
        /// stay unique and unchanged; the same holds for the Guids of the sibling classes below.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("8ec81085-634c-48f4-af66-a36010467c47"); } }
    }
    public class ParameterForceUnit : ggEnumParam<Units.Force>
    {
        public ParameterForceUnit() { }
        public override Guid ComponentGuid { get { return new Guid("24c06878-91b4-4c67-a03a-f2f74ac07d90"); } }
    }
    public class ParameterMomentUnit : ggEnumParam<Units.Moment>
    {
        public ParameterMomentUnit() { }
        public override Guid ComponentGuid { get { return new Guid("57647118-6437-42ed-8dfe-972757460107"); } }
    }
    public class ParameterForcePerLength : ggEnumParam<Units.ForcePerLength>
    {
        public ParameterForcePerLength() { }
        public override Guid ComponentGuid { get { return new Guid("debb53d2-80ef-44dc-b55f-4b96c55158f4"); } }
    }
    public class ParameterStress : ggEnumParam<Units.Stress>
    {
        public ParameterStress() { }
        public override Guid ComponentGuid { get { return new Guid("44c88c1c-8966-463a-90f1-8b4397220b61"); } }
    }
}
