using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection.Emit;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using Rhino.IO;
using ZenviNia.Ifc;

/// <summary>
/// Hands out GUIDs in a fixed order so that repeated solutions reuse the same ids. ClearData clears the
/// stored list; Minimize drops the unused tail.
/// </summary>
internal class ggFileGuid
{
    internal int uniqueIdNumber;
    internal int numPrint;
    internal int uiNumberPrint;
    internal string serializedUids = "";
    internal List<string> uids = new List<string>();

    public ggFileGuid() { }

    internal Guid getGuid(string globalId)
    {
        // A supplied id wins. It is tried first as an IFC-encoded GlobalId and then as a normal
        // GUID string. If neither parses to a non-empty GUID, the next stored GUID is used
        // instead.
        if (!string.IsNullOrEmpty(globalId))
        {
            Guid guid = ParserIfc.DecodeGlobalID(globalId);
            if (guid != Guid.Empty)
                return guid;
            try
            {
                guid = new Guid(globalId);
                if (guid != Guid.Empty)
                    return guid;
            }
            catch (Exception) { }
        }
        // A new GUID is created only when the index has run past the stored list. Stored entries
        // are returned again after uniqueIdNumber is rewound.
        if (uniqueIdNumber == uids.Count)
            uids.Add(ParserIfc.EncodeGuid(Guid.NewGuid()));
        return ParserIfc.DecodeGlobalID(uids[uniqueIdNumber++]);
    }
    internal void ClearData()
    {
        uiNumberPrint = numPrint = uniqueIdNumber = 0;
        uids.Clear();
        serializedUids = "";
    }
    internal void Minimize()
    {
        // Everything after uniqueIdNumber is removed, so the list keeps only the GUIDs issued in this
        // pass. For example, with 5 stored and uniqueIdNumber 3, two entries are removed.
        uids.RemoveRange(uniqueIdNumber, uids.Count - uniqueIdNumber);
        numPrint = uniqueIdNumber;
        uiNumberPrint = 0;
    }
}

namespace ZenviNia.GH
{
    public abstract class ggGuidCompIFC : ggGuidComp
    {
        public ggGuidCompIFC(string sName, string sAbbreviation, string sDescription, string sCategory, string sSubCategory) : base(sName, sAbbreviation, sDescription, sCategory, sSubCategory)
        {
        }
        public ggGuidCompIFC(string sName, int iAbbreviation, int iDescription, string sCategory, string sSubCategory) : this(sName, GetDescriptor(iAbbreviation), GetDescriptor(iDescription), sCategory, sSubCategory) { }
        /// <summary>
        /// The categories and parameter labels of the IFC components read by their bare name: each stands
        /// for its own name.
        /// </summary>
        protected const string _default = nameof(_default);
        protected const string ifc = nameof(ifc);
        protected const string IFC4 = nameof(IFC4);
        protected const string Internal_External = nameof(Internal_External);
        protected const string Internal_ExternalDesc = nameof(Internal_ExternalDesc);
        protected const string ParamsName = nameof(ParamsName);
        protected const string Physical_Virtual = nameof(Physical_Virtual);
        protected const string Physical_VirtualDesc = nameof(Physical_VirtualDesc);
        protected const string subFolderGeometry = nameof(subFolderGeometry);
        protected const string subIfcSpatial = nameof(subIfcSpatial);
        protected const string SurfaceParamsName = nameof(SurfaceParamsName);
        /// <summary>
        /// The pool of the GlobalID Pool component: this many ids of the active file are made up front.
        /// </summary>
        internal void SetPoolSize(int size)
        {
            while (ifcFile.uids.Count < size)
                ifcFile.uids.Add(ParserIfc.EncodeGuid(Guid.NewGuid()));
        }
    }
    public abstract class ggGuidCompBCF : ggGuidComp
    {
        public ggGuidCompBCF(string sName, string sAbbreviation, string sDescription, string sCategory, string sSubCategory) : base(sName, sAbbreviation, sDescription, sCategory, sSubCategory)
        {
        }
        /// <summary>
        /// The file types of a topic's files that the BCF format holds: snapshots are PNG images, a BIM
        /// snippet is an IFC file.
        /// </summary>
        protected const string BCF_IMAGESUFFIX = "png";
        protected const string BCF_SNIPPETSUFFIX = "ifc";
    }
}
