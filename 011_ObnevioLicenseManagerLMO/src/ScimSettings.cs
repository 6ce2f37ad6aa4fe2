/*
 * Holds SCIM settings as plain settable properties, with no validation or behavior of its own.
 */
namespace Obnevio.LicenseManager.LMO
{
  using System;

  public class ScimSettings
  {
    public int ProviderID { get; set; }

    public bool ScimEnabled { get; set; }

    public int OrganizationID { get; set; }

    public string ServiceAccountSid { get; set; }

    public Guid LicenseTypeUuid { get; set; }

    public string BaseUrl { get; set; }

    public string Username { get; set; }
  }
}
