/*
 * Describes the plugin assembly to Grasshopper through read-only property overrides. The icon
 * comes from the embedded resources, the name and version come from ab.ayn and ab.vcz, and the
 * description, author name and author contact are fixed strings.
 */
using Grasshopper.Kernel;
using System;
using System.Drawing;

namespace ZenviNia.GH
{

    public class GHBanner : GH_AssemblyInfo
    {
        public override Bitmap Icon
        {
            get
            {
                return Properties.Resources.vdx;
            }
        }
        public override string Description
        {
            get
            {
                return "Plugin for integrating Rhino3d and Grasshopper";
            }
        }
        public override string Name
        {
            get
            {
                // The same ab.ayn value is placed inside the message belvaFenPriority prints when
                // its signature check fails.
                return ab.ayn;
            }
        }
        public override string Version
        {
            get
            {
                return ab.vcz;
            }
        }

        public override string AuthorContact
        {
            get
            {
                return "www.zenvinia.example";
            }
        }

        public override string AuthorName
        {
            get
            {
                return "ZenviNia";
            }
        }
    }
}
