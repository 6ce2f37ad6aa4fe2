/*
 * Holds a list of named column profiles and converts it to and from an XML string through internal
 * serializable state types. SetProfile keeps names unique by replacing. Lookup hands back a new
 * profile object built from the stored one. FromUserAttributeString never throws: bad input yields
 * an empty profile set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obnevio.WebAccess.Common.Util.ColumnDisplaySerialization;

namespace Obnevio.WebAccess.Common.Util
{
    public class XmlAllColumnProfiles
    {
        public List<XmlProfileDefinition> Profiles;

        public XmlAllColumnProfiles()
        {
            Profiles = new List<XmlProfileDefinition>();
        }

        public List<string> GetAvailableColumnProfileNames()
        {
            return Profiles.Select(x => x.Name).ToList();
        }

        public bool SetProfile(XmlProfileDefinition profile)
        {
            // Removing every profile with the same case-sensitive name first keeps names unique.
            // The replacement moves to the end of the list.
            Profiles.RemoveAll(x => string.Equals(x.Name, profile.Name));
            Profiles.Add(profile);
            return true;
        }

        public XmlProfileDefinition GetProfileByName(string profileName)
        {
            var profile = Profiles.Find(x => string.Equals(x.Name, profileName)) ?? null;
            // Returns a profile constructed from the stored one, or null when no name matches.
            return profile != null ? new XmlProfileDefinition(profile) : null;
        }

        public bool RemoveProfileByName(string profileName)
        {
            var count = Profiles.RemoveAll(x => string.Equals(x.Name, profileName));
            // False means no profile had that name.
            return count > 0;
        }

        public string ToUserAttributeString()
        {
            var columnProfilesState = new InternalColumnProfilesXML
            {
                profiles = GetInternalColumnProfileStates(Profiles)
            };
            return columnProfilesState.Serialize();
        }

        public static XmlAllColumnProfiles FromUserAttributeString(string xml)
        {
            var newProfileSettings = new XmlAllColumnProfiles();
            // If deserializing or converting fails, Profiles is never reassigned and stays the
            // empty list from the constructor.
            try
            {
                var columnProfilesState = InternalColumnProfilesXML.DeserializeFromString(xml);
                newProfileSettings.Profiles = GetXmlColumnProfilesStates(columnProfilesState.profiles);
            }
            catch (Exception)
            {

            }
            return newProfileSettings;
        }

        private static InternalColumnProfileState[] GetInternalColumnProfileStates(List<XmlProfileDefinition> profiles)
        {
            var profileStates = new List<InternalColumnProfileState>();
            for (var i = 0; i < profiles.Count; i++)
            {
                // Each profile keeps its name and column order; every column is converted to its
                // internal state one by one.
                var profileState = new InternalColumnProfileState(profiles[i].Name, profiles[i].Columns.Select(x => new InternalColumnState(x)).ToArray());
                profileStates.Add(profileState);
            }
            return profileStates.ToArray();
        }

        private static List<XmlProfileDefinition> GetXmlColumnProfilesStates(InternalColumnProfileState[] profiles)
        {
            var profileStates = new List<XmlProfileDefinition>();
            for (var i = 0; i < profiles.Length; i++)
            {
                // Mirrors GetInternalColumnProfileStates, rebuilding each column info from its
                // stored state in the same order.
                var profileState = new XmlProfileDefinition(profiles[i].Name, profiles[i].ColumnDisplay.Select(x => new XmlSingleColumnInfo(x)).ToList());
                profileStates.Add(profileState);
            }
            return profileStates;
        }
    }
}
