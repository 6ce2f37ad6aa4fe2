using System;
using System.Web.Hosting;
using Torrivel.LicenseManagerObjects;

namespace Obnevio.LicenseManager.LMO
{
    /// <summary>
    /// Provides machine fingerprint functionality for use with machine-specific Master Licenses.
    /// </summary>
    public class HardwareFingerprint
    {
        /// <summary>
        /// Every property reads from this one fingerprint, which is computed once in the
        /// constructor, so all three stay consistent for the instance.
        /// </summary>
        private Fingerprint m_fingerprint;

        #region Properties and constructor

        /// <summary>
        /// Gets the unique hardware fingerprint.  Immutable.  Byte representation of HexData.
        /// </summary>
        public byte[] Data
        {
            get { return m_fingerprint.Data; }
        }

        /// <summary>
        /// Gets the unique hardware fingerprint.  Immutable.
        /// </summary>
        public string HexData
        {
            get { return m_fingerprint.HexData; }
        }

        /// <summary>
        /// Gets an unique ID that identifies the machine represented by this fingerprint.  Immutable.
        /// </summary>
        public string HostID
        {
            get { return m_fingerprint.HostID; }
        }

        /// <summary>
        /// Constructor. Instances should be created via factory method.  Constructor is for internal use only.
        /// <see cref="GetFingerprint()"/>.
        /// </summary>
        /// <param name="computerName">Machine's fully qualified domain name, can be null.</param>
        /// <param name="version">
        /// The fingerprint algorithm version to be used. 
        /// Version 1 is the original fingerprint algorithm and version 2 is the updated fingerprint algorithm.
        /// Master Licenses upon sealing selects the appropriate fingerprint version for the product and version specified.
        /// </param>
        private HardwareFingerprint(string computerName, int version)
        {
            // The whole computation happens during construction, so any failure to read the local
            // or remote hardware surfaces from the factory call.
            m_fingerprint = Fingerprint.GetFingerprint(computerName, version);
        }

        #endregion

        #region API methods


        /// <summary>
        /// Returns the representation of a fingerprint of the executing machine.  Uses version 2 of the fingerprint encoding.
        /// </summary>
        /// <returns>HardwareFingerprint object for the executing machine.</returns>
        public static HardwareFingerprint GetFingerprint()
        {
            // A null computer name selects the executing machine; version 2 is the default for
            // every overload that omits a version.
            return new HardwareFingerprint(null, 2);
        }

        /// <summary>
        /// Returns the representation of a fingerprint of the executing machine using the specified fingerprint encoding version.
        /// </summary>
        /// <param name="version">
        /// The fingerprint algorithm version to be used. 
        /// Version 1 is the original fingerprint algorithm and version 2 is the updated fingerprint algorithm.
        /// Master Licenses upon sealing selects the appropriate fingerprint version for the product and version specified.
        /// </param>
        /// <returns>HardwareFingerprint object for the executing machine.</returns>
        public static HardwareFingerprint GetFingerprint(int version)
        {
            // The version is not validated here. Use GetFingerprintVersion to pick one that
            // matches the product the license is sealed for.
            return new HardwareFingerprint(null, version);
        }

        /// <summary>
        /// Returns the representation of a fingerprint of a remote machine.  
        /// Uses version 2 of the fingerprint encoding.
        /// </summary>
        /// <remarks>
        /// It is expected that Windows will load the SMBIOS table information from the remote machine and access the registry
        /// to load the installation GUID.  The process that is executing must have network and registry access privileges
        /// for this operation to succeed.
        /// </remarks>
        /// <param name="computerName">Machine's fully qualified domain name or IP address. Cannot be null.</param>
        /// <returns>The fingerprint of the named computer.</returns>
        public static HardwareFingerprint GetFingerprint(string computerName)
        {
            // Passing null here silently fingerprints the local machine, because null is the
            // local-machine marker.
            return new HardwareFingerprint(computerName, 2);
        }

        /// <summary>
        /// Returns the representation of a fingerprint of a remote machine.        
        /// </summary>
        /// <remarks>
        /// It is expected that Windows will load the SMBIOS table information from the remote machine and access the registry
        /// to load the installation GUID.  The process that is executing must have network and registry access privileges
        /// for this operation to succeed.
        /// </remarks>
        /// <param name="computerName">Machine's fully qualified domain name or IP address.  Cannot be null.</param>
        /// <param name="version">
        /// The fingerprint algorithm version to be used. 
        /// Version 1 is the original fingerprint algorithm and version 2 is the updated fingerprint algorithm.
        /// Master Licenses upon sealing selects the appropriate fingerprint version for the product and version specified.
        /// </param>
        /// <returns>The fingerprint of the named computer.</returns>
        public static HardwareFingerprint GetFingerprint(string computerName, int version)
        {
            // The only overload taking both arguments; all the others forward through the same
            // private constructor.
            return new HardwareFingerprint(computerName, version);
        }


        /// <summary>
        /// Gets the hardware fingerprint version for the specified product and version composition.
        /// </summary>
        /// <remarks>
        /// Given that the hardware fingerprint is an algorithmic procedure to produce a unique
        /// identifier for a specified type of hardware configuration, however the number of
        /// Distinct hardware configurations fingerprinted may be large but still limited
        /// due to the kinds of hardware available in the market which is presumed constant
        /// manufacturing standards at the time the algorithm was produced.
        /// 
        /// When new product are produced that are able to utilize a hardware fingerprint
        /// they will require an updated hardware fingerprint algorithm that is able to
        /// produce a unique fingerprint from the kinds of available hardware at the time
        /// of product release.  To the degree that other similar new products are released
        /// in the future, over the course of time no two similar product versions would
        /// use the same hardware fingerprint unless to do so proved impractical.
        /// 
        /// Once a hardware fingerprint algorithm version is selected and a master license is
        /// sealed with a hardware fingerprint of that same version, then other copies of that
        /// product using that master license will produce the same fingerprint.  
        /// In this way an updated fingerprint strength is required as manufacturing hardware
        /// gets more sophisticated without unfairly locking out any prior releases or
        /// versions of the product.  The distribution of hardware that existed at the
        /// time of a prior product release remains suitable for using the hardware
        /// fingerprint version that was selected at that time.
        /// </remarks>
        /// <param name="product">
        /// The Obnevio product for which the hardware fingerprint version is found.
        /// </param>
        /// <param name="version">
        /// The version of the Obnevio product for which the hardware fingerprint version is found.
        /// </param>
        /// <returns>
        /// The label of hardware fingerprint version that should be used
        /// to access license that require a hardware fingerprint to be available
        /// for the product and version specified in this parameters.
        /// The returned version is suitable for use in GetFingerprint() and
        /// is guaranteed valid throughout that method call.
        /// </returns>
        public static int GetFingerprintVersion(ObnevioProduct product, Version version)
        {
            // Delegates entirely. The value returned is the one to pass to GetFingerprint so the
            // result matches a license sealed for this product and version.
            return Fingerprint.GetFingerprintVersion(product, version);
        }


        /// <summary>
        /// Gets the hardware fingerprint version for the specified product and version composition.
        /// </summary>
        /// <remarks>
        /// Given that the hardware fingerprint is an algorithmic procedure to produce a unique
        /// identifier for a specified type of hardware configuration, however the number of
        /// Distinct hardware configurations fingerprinted may be large but still limited
        /// due to the kinds of hardware available in the market which is presumed constant
        /// manufacturing standards at the time the algorithm was produced.
        /// 
        /// When new product are produced that are able to utilize a hardware fingerprint
        /// they will require an updated hardware fingerprint algorithm that is able to
        /// produce a unique fingerprint from the kinds of available hardware at the time
        /// of product release.  To the degree that other similar new products are released
        /// in the future, over the course of time no two similar product versions would
        /// use the same hardware fingerprint unless to do so proved impractical.
        /// 
        /// Once a hardware fingerprint algorithm version is selected and a master license is
        /// sealed with a hardware fingerprint of that same version, then other copies of that
        /// product using that master license will produce the same fingerprint.  
        /// In this way an updated fingerprint strength is required as manufacturing hardware
        /// gets more sophisticated without unfairly locking out any prior releases or
        /// versions of the product.  The distribution of hardware that existed at the
        /// time of a prior product release remains suitable for using the hardware
        /// fingerprint version that was selected at that time.
        /// </remarks>
        /// <param name="productID">
        /// The Obnevio product identifier for which the hardware fingerprint version is found.
        /// </param>
        /// <param name="version">
        /// The version of the Obnevio product for which the hardware fingerprint version is found.
        /// </param>
        /// <returns>
        /// The label of hardware fingerprint version that should be used
        /// to access license that require a hardware fingerprint to be available
        /// for the product and version specified in this parameters.
        /// The returned version is suitable for use in GetFingerprint() and
        /// is guaranteed valid throughout that method call.
        /// </returns>
        public static int GetFingerprintVersion(int productID, Version version)
        {
            // The same lookup as the product overload, taking a numeric product identifier
            // instead.
            return Fingerprint.GetFingerprintVersion(productID, version);
        }


        /// <summary>
        /// Determines if the byte array passed in is a valid representation of a fingerprint.
        /// </summary>
        /// <remarks>
        /// This function only checks that the fingerprint is a correct length and
        /// the format is as expected.  It does not check if the fingerprint is the most
        /// recent version, valid for a product/version, etc.  GetFingerprintVersion
        /// can be used to get the recommended ID of the fingerprint.  Using
        /// GetFingerprint(computerName, version) for the computer and version that
        /// is being sealed to can create the recommended fingerprint.
        /// </remarks>
        /// <param name="fpBytes">A byte array representations of a fingerprint to check.</param>
        /// <returns>True is this is a recognized format, false if not.</returns>
        public static bool IsValidFingerprint(byte[] fpBytes)
        {
            // Checks format and length only. A true result does not mean the fingerprint matches
            // any machine or product version.
            return Fingerprint.IsValidFingerprint(fpBytes);
        }


        /// <summary>
        /// Determines if the string passed in is a valid representation of a fingerprint.
        /// </summary>
        /// <remarks>
        /// This function only checks that the fingerprint is a correct length and
        /// the format is as expected.  It does not check if the fingerprint is the most
        /// recent version, valid for a product/version, etc.  GetFingerprintVersion
        /// can be used to get the recommended ID of the fingerprint.  Using
        /// GetFingerprint(computerName, version) for the computer and version that
        /// is being sealed to can create the recommended fingerprint.
        /// </remarks>
        /// <param name="fpString">A string representation of a fingerprint to check.</param>
        /// <returns>True is this is a recognized format, false if not.</returns>
        public static bool IsValidFingerprint(string fpString)
        {
            // The string form is checked the same way as the byte form: format only.
            return Fingerprint.IsValidFingerprint(fpString);
        }

        #endregion
    }
}
