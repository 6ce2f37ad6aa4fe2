/*
 * Maps names of hash and signature algorithms to their dotted-decimal object identifier strings.
 * These are const fields, so their values are copied into each caller's build at compile time, and
 * changing one means rebuilding every assembly that uses it.
 */
namespace Obnevio.WebAccess.Common.Util
{
	using System;
	

	/// <summary>
	/// Object identifiers of hash and signature algorithms.
	/// </summary>
	public static class HashAlgorithmOID {
		/** signatureAlgorithm */
		public const String sha1RSA = "1.2.840.113549.1.1.5";
		public const String md5RSA = "1.2.840.113549.1.1.4";
		public const String sha1DSA = "1.2.840.10040.4.3";
		/// <summary>
		/// A name that ends in one or more underscores gives another identifier under the same name
		/// stem. One algorithm can therefore match several strings: md4RSA, md4RSA_ and md4RSA__
		/// are three of them.
		/// </summary>
		public const String sha1RSA_ = "1.3.14.3.2.29";
		/**    /* Microsoft */
		public const String shaRSA = "1.3.14.3.2.15";
		public const String md5RSA_ = "1.3.14.3.2.3";
		/* RFC 3370 S.2.2 & 3.1 false 12-12-2002 */
		public const String md2RSA = "1.2.840.113549.1.1.2";
		public const String md4RSA = "1.2.840.113549.1.1.3";
		public const String md4RSA_ = "1.3.14.3.2.2";
		public const String md4RSA__ = "1.3.14.3.2.4";
		public const String md2RSA_ = "1.3.14.7.2.3.1";
		public const String sha1DSA_ = "1.3.14.3.2.13";
		public const String dsaSHA1 = "1.3.14.3.2.27";
		public const String mosaicUpdatedSig = "2.16.840.1.101.2.1.1.19";

		/**    /* NIST Sigalg */
		public const String sha1NoSign = "1.3.14.3.2.26";
		public const String md5NoSign = "1.2.840.113549.2.5";
		public const String sha256NoSign = "2.16.840.1.101.3.4.2.1";
		public const String sha384NoSign = "2.16.840.1.101.3.4.2.2";
		public const String sha512NoSign = "2.16.840.1.101.3.4.2.3";

		/** signature type algorithm */
		public const String sha256RSA = "1.2.840.113549.1.1.11";
		public const String sha384RSA = "1.2.840.113549.1.1.12";
		public const String sha512RSA = "1.2.840.113549.1.1.13";

		public const String RSASSAPSS = "1.2.840.113549.1.1.10";

		public const String sha1ECDSA = "1.2.840.10045.4.1";
		public const String sha256ECDSA = "1.2.840.10045.4.3.2";
		public const String sha384ECDSA = "1.2.840.10045.4.3.3";
		public const String sha512ECDSA = "1.2.840.10045.4.3.4";
		/// <summary>
		/// This value is itself the leading part of sha256ECDSA, sha384ECDSA and sha512ECDSA. A
		/// prefix test against it would match all three, so only an exact string comparison tells
		/// them apart.
		/// </summary>
		public const String specifiedECDSA = "1.2.840.10045.4.3";

	}
}
