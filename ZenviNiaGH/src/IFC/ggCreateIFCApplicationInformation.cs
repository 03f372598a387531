/*
 * Parameter holders for creating IFC root entities. They add an owner-history name, and a message
 * that is cleaned before use.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Adds the owner-history name to the GUID, name and description taken by RootParams. It
    /// defaults to an empty string.
    /// </summary>
    internal class OwnedRootParams : RootParams
    {
        public string OwnerHistoryName = "";
        public OwnedRootParams() { }
        public OwnedRootParams(Guid guid, string name, string description, string ownerHistoryName) : base(guid, name, description)
        {
            OwnerHistoryName = ownerHistoryName;
        }
    }

    internal class MessageRootParams : OwnedRootParams
    {
        internal string Message = "";
        internal MessageRootParams() { }
        internal MessageRootParams(Guid guid, string name, string description, string ownerHistoryName, string message) : base(guid, name, description, ownerHistoryName)
        {
            // Null or empty input leaves Message as "". Other text is trimmed, has its double
            // quotes removed, then is passed through STEP.ParserSTEP.Encode. For example, `  say
            // "hi" ` becomes the encoded form of `say hi`.
            if (!string.IsNullOrEmpty(message))
                Message = STEP.ParserSTEP.Encode(message.Trim().Replace("\"", ""));
        }

        public override string ToString()
        {
            // Shows "Root" when there is no message. Otherwise it shows the message in quotes, for
            // example "abc" becomes "\"abc\"".
            return string.IsNullOrEmpty(Message) ? "Root" : "\"" + Message + "\"";
        }
    }
}
