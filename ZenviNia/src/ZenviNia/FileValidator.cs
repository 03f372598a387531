using System;
using System.Security.Cryptography;
using System.Text;

namespace ZenviNia
{
    /// <summary>
    /// The licence check in front of the plug-in's jobs. No licence is found here: no key, licence file,
    /// setting or date is read, so every check refuses (NOTLICENSED), and the licence server is never
    /// reached, so updating a licence is refused too.
    /// </summary>
    public class FileValidator
    {
        public enum VALIDATE { VALID, NOTLICENSED, INUSE }

        public static FileValidator Validator { get; private set; }
        private VALIDATE mStatus = VALIDATE.NOTLICENSED;

        public FileValidator() { Validator = this; }

        /// <summary>
        /// The answer of this validator, set only by a test's own call (through InternalsVisibleTo), so that
        /// tests can follow the jobs behind the check.
        /// </summary>
        internal void SetStatusForTest(VALIDATE status) { mStatus = status; }

        public VALIDATE Validate() { string message = ""; return Validate(ref message); }
        public VALIDATE Validate(ref string message)
        {
            if (mStatus != VALIDATE.VALID)
                message = "No licence of " + LicenseConstants.ProductName + " " + LicenseConstants.tkm + " on this machine.";
            return mStatus;
        }
        /// <summary>The check of importing and of the file utilities.</summary>
        public VALIDATE azc() { return Validate(); }
        /// <summary>The check of generating Rhino geometry and of exporting.</summary>
        public VALIDATE azd() { return Validate(); }
        /// <summary>The check of comparing models.</summary>
        public VALIDATE azf() { return Validate(); }
        /// <summary>The check of importing alignments, with its warning.</summary>
        public VALIDATE azi(ref string warning) { return Validate(ref warning); }

        /// <summary>Fetches the licence from the licence server: none answers here, so nothing is fetched.</summary>
        public bool azx()
        {
            ggBasic.printMessage("The licence server did not grant a licence of " + LicenseConstants.ProductName + ".");
            return false;
        }
        public bool UpdateLicense(bool showMessage)
        {
            if (showMessage)
                return azx();
            return false;
        }
        /// <summary>Sends the licence request to the licence server: none answers here.</summary>
        public void ays() { azx(); }

        /// <summary>The fingerprint of this machine for a licence request of the product and version.</summary>
        public static string ayx(string product, string version)
        {
            using (SHA256 sha = SHA256.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "|" + product + "|" + version));
                return BitConverter.ToString(hash, 0, 10).Replace("-", "");
            }
        }
        /// <summary>Asks for a licence: shows the trial licence request.</summary>
        public static void aza() { new Forms.requestLicense().ShowModal(); }
    }
}
