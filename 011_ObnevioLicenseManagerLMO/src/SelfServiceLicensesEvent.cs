/*
 * Turns a service-side self-service license audit record into a public audit event holding the new
 * license Guids as a set.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.LicenseManager.LMO
{
    public class SelfServiceLicensesEvent : AuditEvent
    {
        public HashSet<Guid> NewLicenses { get; set; }
        internal SelfServiceLicensesEvent(LicenseManagerService.SelfServiceLicensesEvent licenseEvent) : base(licenseEvent.AuditEvent)
        {
            // ToHashSet drops repeated Guids, so two equal entries count once.
            this.NewLicenses = licenseEvent.NewLicenses.ToHashSet();
        }
    }
}
