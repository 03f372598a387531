using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection.Emit;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Geometry;
using Grasshopper.Kernel.Geometry.SpatialTrees;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Types.Transforms;
using Rhino;
using Rhino.Geometry;
using Rhino.IO;
using ZenviNia.Ifc;

/// <summary>
/// Hands out GUIDs in a fixed order so that repeated solutions reuse the same ids. Reset clears the
/// stored list; Trim drops the unused tail.
/// </summary>
internal class ggGuidSequence
{
    internal int mIndex;
    internal int mLastIndex;
    internal int mCount;
    internal string mKey = "";
    internal List<string> mGuids = new List<string>();

    public ggGuidSequence() { }

    internal Guid NextGuid(string globalId)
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
        // are returned again after mIndex is rewound.
        if (mIndex == mGuids.Count)
            mGuids.Add(ParserIfc.EncodeGuid(Guid.NewGuid()));
        return ParserIfc.DecodeGlobalID(mGuids[mIndex++]);
    }
    internal void Reset()
    {
        mCount = mLastIndex = mIndex = 0;
        mGuids.Clear();
        mKey = "";
    }
    internal void Trim()
    {
        // Everything after mIndex is removed, so the list keeps only the GUIDs issued in this
        // pass. For example, with 5 stored and mIndex 3, two entries are removed.
        mGuids.RemoveRange(mIndex, mGuids.Count - mIndex);
        mLastIndex = mIndex;
        mCount = 0;
    }
}

namespace ZenviNia.GH
{
    public abstract class ggGuidCompIFC : ggGuidComp
    {
        public ggGuidCompIFC(string sName, string sAbbreviation, string sDescription, string sCategory, string sSubCategory) : base(sName, sAbbreviation, sDescription, sCategory, sSubCategory)
        {
        }
    }
    public abstract class ggGuidCompBCF : ggGuidComp
    {
        public ggGuidCompBCF(string sName, string sAbbreviation, string sDescription, string sCategory, string sSubCategory) : base(sName, sAbbreviation, sDescription, sCategory, sSubCategory)
        {
        }
    }
}
