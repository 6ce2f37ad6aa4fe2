/*
 * Maps stored location records to and from the web-facing WebLocation shape, and imports and
 * exports them as XML. Every repository access goes through the session of the WARepository given
 * to the constructor. The CRUD methods each fetch or build one record, copy fields across, and
 * call Save. AddXMLItems reads location elements and, depending on the ConflictResolution value,
 * creates a new record under a unique name, updates the record that has the same name, or reuses
 * it. BuildLocationXMLString writes the export format that AddXMLItems reads back, with per-export
 * sequential "id" attributes that the importer uses as keys into the caller's dictionary.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Diagnostics;
using System.Reflection;
using Obnevio.RepositoryAccess;
using LegacyRecordsJunction = Obnevio.RepositoryAccess.Records.Location;
using LegacyRecord = Obnevio.RepositoryAccess.Records.LocationInfo;
using Field = Obnevio.RepositoryAccess.Field;

namespace Obnevio.WebAccess.Common.Management
{
    /// <summary>
    /// Implements ILocation on top of the session held by a WARepository; keeps no state of its own
    /// beyond that reference.
    /// </summary>
    internal class LocationHandler : ILocation
    {
        WARepository m_repo;
        internal LocationHandler(WARepository repo)
        {
            m_repo = repo;
        }

        /// <summary>
        /// Builds a summary list: only ID, Name and Description are copied, and ContactInformation
        /// is set as a flag instead of copying the contact fields.
        /// </summary>
        public WebLocation[] GetLocations()
        {
            List<WebLocation> webLoacations = new List<WebLocation>();
            using (var locations = LegacyRecordsJunction.EnumAll(m_repo.Session))
            {

                foreach (var legacyLocaion in locations)
                {
                    // The enumerated items are cast with "as", so the loop relies on EnumAll
                    // yielding LegacyRecord instances.
                    var locationInfo = legacyLocaion as LegacyRecord;
                    // Records that are not fully loaded are refreshed first, so the contact fields
                    // read below reflect stored values before the flag is computed.
                    if (!locationInfo.IsComplete)
                    {
                        locationInfo.Refresh(false);
                    }
                    WebLocation weblocation = new WebLocation();
                    weblocation.ID = locationInfo.Id;
                    weblocation.Name = locationInfo.Name;
                    weblocation.Description = locationInfo.Description;

                    // ContactInformation is true if any one of the eight contact, phone, email,
                    // fax or address fields is non-empty; for example, a record with only Fax set
                    // is flagged true.
                    if ((locationInfo.Contact1.Length != 0) || (locationInfo.Contact2.Length != 0) || (locationInfo.Email1.Length != 0) || (locationInfo.Email2.Length != 0) ||
                        (locationInfo.Phone1.Length != 0) || (locationInfo.Phone2.Length != 0) || (locationInfo.Fax.Length != 0) || (locationInfo.Address.Length != 0))
                        weblocation.ContactInformation = true;
                    else
                        weblocation.ContactInformation = false;

                    webLoacations.Add(weblocation);
                }

            }

            return webLoacations.ToArray();
        }

        /// <summary>
        /// Each id is fetched, marked deleted and saved in turn; if a lookup or save throws, the
        /// ids handled before it stay deleted and the rest are not processed.
        /// </summary>
        public void DeleteLocations(int[] ids)
        {
            foreach (int id in ids)
            {
                var legacyLoacation = LegacyRecordsJunction.GetInfo(id, m_repo.Session);
                legacyLoacation.Delete();
                legacyLoacation.Save();
            }
        }
        /// <summary>
        /// Returns every editable field; only Description is turned from null into an empty string,
        /// and the other fields are passed on as read.
        /// </summary>
        public WebLocation GetLocationById(int id)
        {
            var legacyLoacation = LegacyRecordsJunction.GetInfo(id, m_repo.Session);
            return new WebLocation
            {
                ID = legacyLoacation.Id,
                Name = legacyLoacation.Name,
                Description = legacyLoacation.Description ?? string.Empty,
                Contact1 = legacyLoacation.Contact1,
                Contact2 = legacyLoacation.Contact2,
                Phone1 = legacyLoacation.Phone1,
                Phone2 = legacyLoacation.Phone2,
                Email1 = legacyLoacation.Email1,
                Email2 = legacyLoacation.Email2,
                Fax = legacyLoacation.Fax,
                Address = legacyLoacation.Address
            };
        }
        /// <summary>
        /// Overwrites all fields of the stored record; null input fields are written as empty
        /// strings, while Name is copied as given. Returns the record's Id after Save.
        /// </summary>
        public int EditLocationById(int id, WebLocation webLocation)
        {
            var legacyLoacation = LegacyRecordsJunction.GetInfo(id, m_repo.Session);
            legacyLoacation.Name = webLocation.Name;
            legacyLoacation.Description = webLocation.Description ?? "";
            legacyLoacation.Contact1 = webLocation.Contact1 ?? "";
            legacyLoacation.Contact2 = webLocation.Contact2 ?? "";
            legacyLoacation.Phone1 = webLocation.Phone1 ?? "";
            legacyLoacation.Phone2 = webLocation.Phone2 ?? "";
            legacyLoacation.Email1 = webLocation.Email1 ?? "";
            legacyLoacation.Email2 = webLocation.Email2 ?? "";
            legacyLoacation.Fax = webLocation.Fax ?? "";
            legacyLoacation.Address = webLocation.Address ?? "";
            legacyLoacation.Save();
            return legacyLoacation.Id;
        }
        /// <summary>
        /// Builds a new record bound to the session, fills it like EditLocationById does, saves it,
        /// and returns its Id as read after Save.
        /// </summary>
        public int CreateLocation(WebLocation webLocation)
        {
            var legacyLoacation = new LegacyRecord(m_repo.Session) { Name = webLocation.Name };
            legacyLoacation.Description = webLocation.Description ?? "";
            legacyLoacation.Contact1 = webLocation.Contact1 ?? "";
            legacyLoacation.Contact2 = webLocation.Contact2 ?? "";
            legacyLoacation.Phone1 = webLocation.Phone1 ?? "";
            legacyLoacation.Phone2 = webLocation.Phone2 ?? "";
            legacyLoacation.Email1 = webLocation.Email1 ?? "";
            legacyLoacation.Email2 = webLocation.Email2 ?? "";
            legacyLoacation.Fax = webLocation.Fax ?? "";
            legacyLoacation.Address = webLocation.Address ?? "";
            legacyLoacation.Save();

            return legacyLoacation.Id;
        }

        /// <summary>
        /// Imports location elements. inputedLocations is filled with the element's "id" attribute
        /// mapped to the created, updated or reused record. The return value is the Id of the first
        /// record created or updated, or an empty string if there was none.
        /// </summary>
        public string AddXMLItems(XmlNodeList nodeList, ConflictResolution conflict, Dictionary<string, object> inputedLocations)
        {
            // Stays empty until the first created or updated record; records reused through the
            // final else branch never set it.
            string strNewIDs = "";

            foreach (XmlElement elementLocation in nodeList)
            {
                // GetAttribute returns an empty string when the attribute is absent, so elements
                // with a missing or empty name are skipped.
                if (!(elementLocation.GetAttribute("name").Equals(String.Empty)))
                {
                    String description = "";
                    String contact1 = "";
                    String phone1 = "";
                    String email1 = "";
                    String contact2 = "";
                    String phone2 = "";
                    String email2 = "";
                    String fax = "";
                    String address = "";

                    XmlAttribute elementAttribute = null;

                    // Absent or empty attributes leave the matching local as "", so they compare
                    // equal to a stored empty field in the match test below.
                    if ((elementAttribute = elementLocation.GetAttributeNode("descrip")) != null && elementAttribute.Value.Length > 0)
                        description = elementAttribute.Value;

                    if ((elementAttribute = elementLocation.GetAttributeNode("contact1")) != null && elementAttribute.Value.Length > 0)
                        contact1 = elementAttribute.Value;

                    if ((elementAttribute = elementLocation.GetAttributeNode("phone1")) != null && elementAttribute.Value.Length > 0)
                        phone1 = elementAttribute.Value;

                    if ((elementAttribute = elementLocation.GetAttributeNode("email1")) != null && elementAttribute.Value.Length > 0)
                        email1 = elementAttribute.Value;

                    if ((elementAttribute = elementLocation.GetAttributeNode("contact2")) != null && elementAttribute.Value.Length > 0)
                        contact2 = elementAttribute.Value;

                    if ((elementAttribute = elementLocation.GetAttributeNode("phone2")) != null && elementAttribute.Value.Length > 0)
                        phone2 = elementAttribute.Value;

                    if ((elementAttribute = elementLocation.GetAttributeNode("email2")) != null && elementAttribute.Value.Length > 0)
                        email2 = elementAttribute.Value;

                    if ((elementAttribute = elementLocation.GetAttributeNode("fax")) != null && elementAttribute.Value.Length > 0)
                        fax = elementAttribute.Value;

                    if ((elementAttribute = elementLocation.GetAttributeNode("address")) != null && elementAttribute.Value.Length > 0)
                        address = elementAttribute.Value;



                    // This is the name as given in the XML; GetValidName may change it before a
                    // record is created.
                    string strItemName = elementLocation.GetAttribute("name");
                    LegacyRecord newLegacyLocation = null;
                    bool allInputsMatchExisting = false;

                    try
                    {
                        // A failed lookup by name, whatever the exception, is treated as "no
                        // existing record", which leaves newLegacyLocation null and
                        // allInputsMatchExisting false.
                        newLegacyLocation = LegacyRecordsJunction.GetInfo(strItemName, m_repo.Session);

                        // All nine non-name fields must match for the import to count as a
                        // duplicate of the stored record.
                        if ((description == newLegacyLocation.Description)
                            && (contact1 == newLegacyLocation.Contact1)
                            && (phone1 == newLegacyLocation.Phone1)
                            && (email1 == newLegacyLocation.Email1)
                            && (contact2 == newLegacyLocation.Contact2)
                            && (phone2 == newLegacyLocation.Phone2)
                            && (email2 == newLegacyLocation.Email2)
                            && (fax == newLegacyLocation.Fax)
                            && (address == newLegacyLocation.Address))
                            {
                            allInputsMatchExisting = true;
                        }
                    }
                    catch (System.Exception)
                    {
                    }


                    // Chooses creation. AlwaysCreate always creates. Create creates unless every
                    // field matches an existing record. UpdateCreate creates only when no record
                    // has this name. Because a missing record leaves the match flag false, Create
                    // also creates in that case.
                    if (
                        ((!allInputsMatchExisting) && (conflict == ConflictResolution.AlwaysCreate || conflict == ConflictResolution.Create)) 
                        || 
                        (conflict == ConflictResolution.AlwaysCreate 
                        || (conflict == ConflictResolution.UpdateCreate && (null == newLegacyLocation)))
                        )
                    {
                        //Always Create
                        strItemName = GetValidName(strItemName);

                        // The created record is built detached and handed to Create, whose return
                        // value replaces this reference, so the Id used below comes from the
                        // returned record.
                        newLegacyLocation = new LegacyRecord();
                        newLegacyLocation.Name = strItemName;
                        newLegacyLocation.Description = description;
                        newLegacyLocation.Contact1 = contact1;
                        newLegacyLocation.Contact2 = contact2;
                        newLegacyLocation.Phone1 = phone1;
                        newLegacyLocation.Phone2 = phone2;
                        newLegacyLocation.Email1 = email1;
                        newLegacyLocation.Email2 = email2;
                        newLegacyLocation.Fax = fax;
                        newLegacyLocation.Address = address;

                        newLegacyLocation = LegacyRecordsJunction.Create(newLegacyLocation, true, m_repo.Session);
                    }
                    else if (conflict == ConflictResolution.UpdateCreate || conflict == ConflictResolution.Update)
                    {
                        // With Update and no record of that name, nothing is written, and the id
                        // mapping below is skipped because the reference is null.
                        if (null != newLegacyLocation)
                        {
                            // Only attributes present on the element are applied, so an absent
                            // "fax" keeps the stored fax, while fax="" clears it.
                            if ((elementAttribute = elementLocation.GetAttributeNode("descrip")) != null)
                                newLegacyLocation.Description = description;

                            if ((elementAttribute = elementLocation.GetAttributeNode("contact1")) != null)
                                newLegacyLocation.Contact1 = contact1;

                            if ((elementAttribute = elementLocation.GetAttributeNode("phone1")) != null)
                                newLegacyLocation.Phone1 = phone1;

                            if ((elementAttribute = elementLocation.GetAttributeNode("email1")) != null)
                                newLegacyLocation.Email1 = email1;

                            if ((elementAttribute = elementLocation.GetAttributeNode("contact2")) != null)
                                newLegacyLocation.Contact2 = contact2;

                            if ((elementAttribute = elementLocation.GetAttributeNode("phone2")) != null)
                                newLegacyLocation.Phone2 = phone2;

                            if ((elementAttribute = elementLocation.GetAttributeNode("email2")) != null)
                                newLegacyLocation.Email2 = email2;

                            if ((elementAttribute = elementLocation.GetAttributeNode("fax")) != null)
                                newLegacyLocation.Fax = fax;

                            if ((elementAttribute = elementLocation.GetAttributeNode("address")) != null)
                                newLegacyLocation.Address = address;

                            newLegacyLocation.Save();                        
                        }
                    }
                    else
                    {
                        // Here no record was created or updated, for example with Create and every
                        // field matching. The existing record is still mapped under the element's
                        // id so later references resolve to it.
                        if ((((elementAttribute = elementLocation.GetAttributeNode("id")) != null)
                                && (null != newLegacyLocation)
                                && conflict != ConflictResolution.Update))
                        {
                            inputedLocations[elementAttribute.Value] = newLegacyLocation;
                        }
                        // Skips the mapping and strNewIDs steps below, so a reused record never
                        // becomes the returned Id.
                        continue;
                    }

                    // Keys come from the element's "id" attribute; a repeated key overwrites the
                    // earlier entry.
                    if (((elementAttribute = elementLocation.GetAttributeNode("id")) != null)
                            && (null != newLegacyLocation))
                    {
                        inputedLocations[elementAttribute.Value] = newLegacyLocation;
                    }

                    // Only the first record that reaches this point is reported; later ones are
                    // ignored.
                    if (strNewIDs.Length == 0 && null != newLegacyLocation)
                        strNewIDs = newLegacyLocation.Id.ToString();
                }
            }
            return strNewIDs;
        }

        /// <summary>
        /// A name counts as free when looking it up by name throws, so any lookup failure counts as
        /// "name not in use".
        /// </summary>
        private bool IsValidItemName(string strItemName)
        {
            bool isValid = true;
            try
            {
                var nilledLocation = LegacyRecordsJunction.GetInfo(strItemName, m_repo.Session);
                isValid = false;
            }
            catch (System.Exception)
            {
            }
            return isValid;
        }
        /// <summary>
        /// Repeats until the name is free. A trailing "(n)" with n greater than 1 becomes "(n+1)",
        /// and any other name gets " (2)" appended. The result is kept within 200 characters by
        /// cutting the base name.
        /// </summary>
        private string GetValidName(string strTestName)
        {
            while (!IsValidItemName(strTestName))
            {
                bool fooBool = false;
                // For "Office (3)", paren is 7, the text between the brackets is "3", and the loop
                // produces "Office (4)".
                if (strTestName.EndsWith(")"))
                {
                    int paren = strTestName.LastIndexOf('(');
                    if (paren > -1)
                    {
                        int nCount;
                        // The parsed count must be greater than 1, so "Office (1)" or "Office (x)"
                        // falls through to the " (2)" path and becomes "Office (1) (2)".
                        if (int.TryParse(strTestName.Substring(paren + 1, strTestName.Length - paren - 2), out nCount) && (nCount) > 1)
                        {
                            nCount++;
                            string strCount = "(" + nCount.ToString() + ")";
                            // Normally the old "(n)" is cut at the bracket; if the new suffix
                            // would reach 200 characters, the name is cut to 200 minus the suffix
                            // length instead.
                            strTestName = strTestName.Substring(0, (200 > (paren + strCount.Length)) ? paren : (200 - strCount.Length)) + strCount;
                            fooBool = true;
                        }
                    }
                }
                // Reached for plain names and for bracket text that is not a count above 1.
                if (!fooBool)
                {
                    string strCount = " (2)";
                    // A 198-character name has 4 added to make 202, which is not under 200, so it
                    // is cut to 196 characters before " (2)" is appended, giving exactly 200.
                    strTestName = strTestName.Substring(0, (200 > strTestName.Length + strCount.Length) ? (strTestName.Length) : (200 - strCount.Length)) + strCount;
                }
            }
            return strTestName;
        }

        /// <summary>
        /// ids are the element IDs we want to pull xml for
        /// </summary>
        public String BuildLocationXMLString(String[] ids)
        {
            XmlDocument retDoc = new XmlDocument(); // we are going to be adding quite a number of elements to this tree, so might as well use XmlDocument instead of XmlTextWriter

            //Create the XML Declaration, and append it to XML document
            XmlNode docNode = retDoc.CreateNode(XmlNodeType.XmlDeclaration, "", "");
            retDoc.AppendChild(docNode);

            // The file version of the executing assembly is written into the "app" attribute of
            // both the repository and locations elements.
            string strAppVersion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
            //Create the first element and add it to the XmlDocument
            XmlElement repoNode = retDoc.CreateElement("repository");
            repoNode.SetAttribute("xmlns", "http://records.example/namespaces/cr/");
            repoNode.SetAttribute("version", "1.1");
            repoNode.SetAttribute("app", strAppVersion);
            retDoc.AppendChild(repoNode);

            XmlElement locationsNode = retDoc.CreateElement("locations");
            locationsNode.SetAttribute("xmlns", "http://records.example/namespaces/cr/");
            locationsNode.SetAttribute("version", "1.1");
            locationsNode.SetAttribute("app", strAppVersion);
            repoNode.AppendChild(locationsNode);

            // Export ids are sequential from 1 and are not the stored record ids. AddXMLItems uses
            // them only as keys into inputedLocations.
            int idIterator = 1;

            foreach (String id in ids)
            {
                //Create the child element.
                var legacyLoacation = LegacyRecordsJunction.GetInfo(Int32.Parse(id), m_repo.Session);

                XmlElement locationNode = retDoc.CreateElement("location");
                // Each id string goes through Int32.Parse, which throws on non-numeric input, and
                // then through GetInfo.
                locationNode.SetAttribute("id", (idIterator++).ToString());
                locationNode.SetAttribute("name", legacyLoacation.Name);
                locationNode.SetAttribute("address", legacyLoacation.Address);
                locationNode.SetAttribute("email1", legacyLoacation.Email1);
                locationNode.SetAttribute("email2", legacyLoacation.Email2);
                locationNode.SetAttribute("phone1", legacyLoacation.Phone1);
                locationNode.SetAttribute("phone2", legacyLoacation.Phone2);
                locationNode.SetAttribute("fax", legacyLoacation.Fax);
                locationNode.SetAttribute("contact1", legacyLoacation.Contact1);
                locationNode.SetAttribute("contact2", legacyLoacation.Contact2);

                // To keep in parity with other export functionality, write an empty string if there is no description
                locationNode.SetAttribute("descrip", legacyLoacation.Description == null ? "" : legacyLoacation.Description);
                locationsNode.AppendChild(locationNode);
            }
            // OuterXml returns the whole document as one string, declaration included.
            return retDoc.OuterXml;
        }

    }
}
