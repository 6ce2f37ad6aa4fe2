/*
 * Converts between the repository's calendar cycle records and the serializable WebCycle shape,
 * and imports or exports cycles as XML. Every operation goes through the Session of the
 * WARepository passed to the constructor. Records are found with CalendarCycle.GetInfo by id or by
 * code, changed, and then written with Save or Create. Cycle items are either DayOfWeek values for
 * weekly cycles or MonthOfYear values otherwise, and both travel as an int ordinal, in
 * WebCycleDefinition.Name or in the 'ordinal' attribute of 'cm' elements. BuildCycleXMLString
 * writes the attribute and child-element names that AddXMLItems reads, with 'M' or 'D' for the
 * type.
 */
using Obnevio.RepositoryAccess;
using Obnevio.RepositoryAccess.Common;
using Obnevio.RepositoryAccess.Records;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Xml;
using Records = Obnevio.RepositoryAccess.Records;

namespace Obnevio.WebAccess.Common.Management
{
    internal class CycleHandler : ICycle
    {
        #region Data Member Declaration
        private WARepository m_repo;

        #endregion Data Member Declaration

        #region Constructor Declaration
        /// <summary>
        /// Stores the given repository without checking it, so a null repo fails on the first call
        /// that reads its Session.
        /// </summary>
        internal CycleHandler(WARepository repo)
        {
            m_repo = repo;
        }
        #endregion Constructor Declaration

        #region Public Functions
        /// <summary>
        /// Builds a summary list holding only ID, Code and Description for each cycle that
        /// CalendarCycle.EnumAll returns for the session. Type keeps its default and Definitions
        /// stays null, so callers that need the items must use GetCycleById. If there are no
        /// cycles, the result is an empty array.
        /// </summary>
        public WebCycle[] GetCycles()
        {
            List<WebCycle> webCycles = new List<WebCycle>();
            foreach (CalendarCycleInfo cycle in CalendarCycle.EnumAll(m_repo.Session))
            {
                if (!cycle.IsComplete)
                {
                    // Entries that the enumeration marks as incomplete are refreshed before Code
                    // and Description are read from them.
                    cycle.Refresh(true);
                }
                WebCycle webCycle = new WebCycle();
                webCycle.ID = cycle.Id;
                webCycle.Code = cycle.Code;
                webCycle.Description = cycle.Description;
                webCycles.Add(webCycle);
            }

            return webCycles.ToArray();
        }

        /// <summary>
        /// Deletes cycles one id at a time: each is loaded by id, marked with Delete and then
        /// written with Save. An exception on one id leaves the loop, so the ids before it are
        /// already deleted and the later ones are untouched. A null array throws before anything is
        /// deleted.
        /// </summary>
        public void DeleteCycles(int[] ids)
        {
            foreach (int id in ids)
            {
                Records.CalendarCycleInfo cycleInfo = Records.CalendarCycle.GetInfo(id, m_repo.Session);
                cycleInfo.Delete();
                cycleInfo.Save();
            }
        }

        /// <summary>
        /// Reads one cycle by id into a full WebCycle, including its items in stored order. A null
        /// cycle Description comes back as an empty string, but item descriptions are copied
        /// without that null check. With zero items, Definitions is an empty array.
        /// </summary>
        public WebCycle GetCycleById(int id)
        {
            WebCycle webCycle = new WebCycle();
            List<WebCycleDefinition> definitions = new List<WebCycleDefinition>();
            CalendarCycleInfo cycle = CalendarCycle.GetInfo(id, m_repo.Session);
            webCycle.ID = cycle.Id;
            webCycle.Code = cycle.Code;
            webCycle.Description = cycle.Description != null ? cycle.Description : "";
            // This is a plain numeric cast, so it depends on WebCycleType and CalendarCycleType
            // sharing underlying values.
            webCycle.Type = (WebCycleType)cycle.CalendarCycleType;
            for (int defIndex = 0; defIndex != cycle.ItemCount; defIndex++)
            {
                WebCycleDefinition definition = new WebCycleDefinition();
                // The stored type decides which item property becomes the ordinal: Weekly reads
                // DayOfWeek and every other type reads Month. For example, an item whose Month
                // value is 3 yields Name 3.
                if (cycle.CalendarCycleType == CalendarCycleType.Weekly)
                {
                    definition.Name = (int)cycle[defIndex].DayOfWeek;
                }
                else
                {
                    definition.Name = (int)cycle[defIndex].Month;
                }
                definition.Description = cycle[defIndex].Description;
                definitions.Add(definition);
            }
            webCycle.Definitions = definitions.ToArray();

            return webCycle;
        }

        /// <summary>
        /// Overwrites the code, description, type and whole item list of the cycle chosen by the id
        /// parameter (webCycle.ID is not used), then saves. Definitions are read as MonthOfYear
        /// under Annual and as DayOfWeek under Weekly. Under any other type they are skipped, so
        /// the cycle is saved with no items. A null Definitions array throws after the old items
        /// are cleared but before Save.
        /// </summary>
        public string EditCycleById(int id, WebCycle webCycle)
        {
            CalendarCycleInfo cycle = CalendarCycle.GetInfo(id, m_repo.Session);
            cycle.Code = webCycle.Code;
            cycle.Description = webCycle.Description != null ? webCycle.Description : "";
            cycle.CalendarCycleType = (CalendarCycleType)webCycle.Type;
            // Items are replaced, not merged: because the list is cleared first, any definition
            // left out of webCycle.Definitions is gone after Save.
            cycle.ClearItems();
            foreach (WebCycleDefinition definition in webCycle.Definitions)
            {
                if ((int)webCycle.Type == (int)WebCycleType.Annual)
                {
                    cycle.Add((MonthOfYear)definition.Name, definition.Description);
                }
                else if ((int)webCycle.Type == (int)WebCycleType.Weekly)
                {
                    cycle.Add((DayOfWeek)definition.Name, definition.Description);
                }
            }
            cycle.Save();
            return PrimitiveTypes.ConvertToString(cycle.Id);
        }

        /// <summary>
        /// Builds a new cycle bound to the session, using the same mapping rules as EditCycleById,
        /// and ignores webCycle.ID. It then saves and returns the Id read from the record after
        /// Save.
        /// </summary>
        public int CreateCycle(WebCycle webCycle)
        {
            Records.CalendarCycleInfo cycleInfo = new CalendarCycleInfo(m_repo.Session);

            cycleInfo.Code = webCycle.Code;
            cycleInfo.Description = webCycle.Description != null ? webCycle.Description : "";
            cycleInfo.CalendarCycleType = (CalendarCycleType)webCycle.Type;

            cycleInfo.ClearItems();
            foreach (WebCycleDefinition def in webCycle.Definitions)
            {
                if ((int)webCycle.Type == (int)WebCycleType.Annual)
                {
                    cycleInfo.Add((MonthOfYear)def.Name, def.Description);
                }
                else if ((int)webCycle.Type == (int)WebCycleType.Weekly)
                {
                    cycleInfo.Add((DayOfWeek)def.Name, def.Description);
                }
            }
            cycleInfo.Save();
            return cycleInfo.Id;
        }

        /// <summary>
        /// Imports cycle elements from nodeList. Each node's name (the cycle code), descrip,
        /// cycletype and 'cm' children are read, an existing cycle with that code is looked up, and
        /// the conflict setting decides whether to create, update or skip. inputedCycles belongs to
        /// the caller and receives, under the node's 'id' attribute, the record used for that node.
        /// The result is the Id of the first node that was not skipped, or an empty string if every
        /// node was skipped. Each item of nodeList must be an XmlElement, because the foreach casts
        /// every one.
        /// </summary>
        public string AddXMLItems(XmlNodeList nodeList, ConflictResolution conflict, Dictionary<string, object> inputedCycles)
        {
            string retStr = "";

            //Loop through each cycle nodes
            foreach (XmlElement node in nodeList)
            {
                //check name and cycle type of the node, if both are empty or one of them is empty, ignore this node
                if (node.GetAttribute("name").Equals(string.Empty) == false && node.GetAttribute("cycletype").Equals(string.Empty) == false)
                {
                    //Get the cycle info from XML node
                    string descrip = string.Empty;
                    // The name attribute is the cycle's Code, the key used both for the lookup and
                    // for a newly created record.
                    string code = node.GetAttribute("name");
                    XmlAttribute nodeAttribute = null;
                    if ((nodeAttribute = node.GetAttributeNode("descrip")) != null && nodeAttribute.Value.Length > 0)
                    {
                        descrip = nodeAttribute.Value;
                    }

                    // The check above already ensures this attribute is present and non-empty. The
                    // comparison ignores case, so 'd' and 'm' are accepted too.
                    String cycleType = node.GetAttributeNode("cycletype").Value;
                    Records.CalendarCycleType type;

                    //If cycle Type is not recognized, ignore current node
                    if (cycleType.Equals("D", StringComparison.InvariantCultureIgnoreCase))
                    {
                        type = Records.CalendarCycleType.Weekly;
                    }
                    else if (cycleType.Equals("M", StringComparison.InvariantCultureIgnoreCase))
                    {
                        type = Records.CalendarCycleType.Monthly;
                    }
                    else
                    {
                        continue;
                    }

                    //Get the contained nodes
                    Dictionary<int, string> defNodes = new Dictionary<int, string>();
                    // Gathers ordinal-to-description pairs only to compare against a stored cycle.
                    // A 'cm' child without an ordinal is ignored, a missing descrip counts as
                    // empty, and a repeated ordinal keeps the last description. For example,
                    // children with ordinals 1, 1 and 2 give two entries, so they match a stored
                    // cycle of two items.
                    foreach (XmlNode child in node.ChildNodes)
                    {
                        if (child.Name.Equals("cm", StringComparison.InvariantCultureIgnoreCase))
                        {
                            string description = string.Empty;
                            int ordinal = -1;
                            if ((nodeAttribute = child.Attributes["ordinal"]) != null)
                            {
                                // A non-numeric ordinal makes int.Parse throw out of the whole
                                // method, and nodes handled before it stay stored. An explicit
                                // ordinal of -1 is treated the same as a missing one.
                                ordinal = int.Parse(nodeAttribute.Value);
                            }
                            if ((nodeAttribute = child.Attributes["descrip"]) != null)
                            {
                                description = nodeAttribute.Value;
                            }
                            if (ordinal != -1)
                            {
                                defNodes[ordinal] = description;
                            }
                        }
                    }

                    //Start processing according to the nodeConflict setting
                    CalendarCycleInfo cycle = null;

                    //check if the cycle already exists and description and cycle type is identical
                    bool isIdentical = false;
                    try
                    {
                        // Any exception from this lookup or from the comparison below is
                        // swallowed. A failed lookup leaves cycle null, which the rules below
                        // treat as no existing cycle.
                        cycle = Records.CalendarCycle.GetInfo(code, m_repo.Session);
                        // A stored cycle counts as identical when the description, type and item
                        // count match and no ordinal found on both sides has different
                        // descriptions. A null stored description never equals descrip, because
                        // descrip is at least an empty string.
                        if (descrip == cycle.Description && cycle.CalendarCycleType == type && cycle.ItemCount == defNodes.Count)
                        {
                            //cycle is identical, if its not process according to the defined conflict resolution
                            isIdentical = true;
                            if (cycle.CalendarCycleType == Records.CalendarCycleType.Weekly)
                            {
                                for (int defIndex = 0; defIndex != cycle.ItemCount; defIndex++)
                                {
                                    CalendarCycleItem item = cycle[defIndex];
                                    if (defNodes.Keys.Contains((int)item.DayOfWeek))
                                    {
                                        if (defNodes[(int)item.DayOfWeek] != item.Description)
                                        {
                                            isIdentical = false;
                                        }
                                    }

                                }
                            }
                            else  //monthly cycle type
                            {
                                for (int defIndex = 0; defIndex != cycle.ItemCount; defIndex++)
                                {
                                    CalendarCycleItem item = cycle[defIndex];
                                    if (defNodes.Keys.Contains((int)item.Month))
                                    {
                                        if (defNodes[(int)item.Month] != item.Description)
                                        {
                                            isIdentical = false;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }

                    bool createNewObj = false; //flag is set to true, when the backend record doesn't exist and we need to create a new backend record for this node
                    // AlwaysCreate always takes the create path. NotExistCreate creates unless the
                    // stored cycle is identical. UpdateCreate creates only when no cycle was
                    // found, and otherwise updates the found cycle whether or not it is identical.
                    // Update changes a found cycle and skips the node when none exists. Any other
                    // setting skips the node, and skipped nodes whose cycle was found still map
                    // their id to it.
                    if ((isIdentical == false) && (conflict == ConflictResolution.NotExistCreate || conflict == ConflictResolution.AlwaysCreate)
                        || (conflict == ConflictResolution.AlwaysCreate)
                        || (conflict == ConflictResolution.UpdateCreate && cycle == null))
                    {
                        // Unlike CreateCycle, this record is built without the session; the
                        // session is supplied later when the record is passed to
                        // CalendarCycle.Create.
                        cycle = new CalendarCycleInfo();
                        createNewObj = true;
                    }
                    else
                    {
                        if ((conflict == ConflictResolution.UpdateCreate || conflict == ConflictResolution.Update) && cycle != null)
                        {
                            createNewObj = false;
                        }
                        else
                        {
                            if ((nodeAttribute = node.GetAttributeNode("id")) != null && cycle != null && conflict != ConflictResolution.Update)
                            {
                                inputedCycles[nodeAttribute.Value] = cycle;
                            }
                            continue;
                        }
                    }

                    //Get cycle attributes
                    if ((nodeAttribute = node.GetAttributeNode("cycletype")) != null && nodeAttribute.Value.Length > 0)
                    {
                        // On the create path this gives the new record the parsed type; on the
                        // update path it overwrites the stored type.
                        cycle.CalendarCycleType = type;
                    }

                    // The description changes only when the node has a descrip attribute. Without
                    // one, an updated cycle keeps its stored description and a new record keeps
                    // its initial value.
                    if ((nodeAttribute = node.GetAttributeNode("descrip")) != null)
                    {
                        cycle.Description = descrip;
                    }

                    //Get the contained nodes
                    cycle.ClearItems();
                    // After ClearItems, items are rebuilt from the children a second time and
                    // added in document order. Unlike in defNodes, a repeated ordinal is passed to
                    // Add each time, and a node with no 'cm' children leaves the cycle with no
                    // items.
                    foreach (XmlNode child in node.ChildNodes)
                    {
                        if (child.Name.Equals("cm", StringComparison.InvariantCultureIgnoreCase))
                        {
                            string description = string.Empty;
                            int ordinal = -1;
                            if ((nodeAttribute = child.Attributes["ordinal"]) != null)
                            {
                                ordinal = int.Parse(nodeAttribute.Value);
                            }
                            if ((nodeAttribute = child.Attributes["descrip"]) != null)
                            {
                                description = nodeAttribute.Value;
                            }
                            if (ordinal != -1)
                            {
                                // Branches on the type assigned just above, so a stored weekly
                                // cycle imported as 'M' receives MonthOfYear items.
                                if (cycle.CalendarCycleType == Records.CalendarCycleType.Monthly)
                                {
                                    cycle.Add((MonthOfYear)ordinal, description);
                                }
                                else
                                {
                                    cycle.Add((DayOfWeek)ordinal, description);
                                }
                            }
                        }
                    }

                    //Store the cycle
                    if (createNewObj)
                    {
                        // On the create path the code is looked up once more. If a cycle with this
                        // code exists at this point, that stored record replaces the one just
                        // built, and the built record is not written. Only when the lookup throws
                        // is the code set and the built record passed to CalendarCycle.Create,
                        // whose result becomes cycle.
                        try
                        {
                            cycle = CalendarCycle.GetInfo(code, m_repo.Session);
                        }
                        catch (Exception)
                        {
                            cycle.Code = code;
                            cycle = CalendarCycle.Create(cycle, m_repo.Session);
                        }
                    }
                    else
                    {
                        // On the update path, the found record was changed in place and is written
                        // here with Save.
                        cycle.Save();
                    }

                    // Maps the node's id attribute to the record actually used, replacing any
                    // earlier entry under the same key.
                    if ((nodeAttribute = node.GetAttributeNode("id")) != null && cycle != null)
                    {
                        inputedCycles[nodeAttribute.Value] = cycle;
                    }
                    // Only the first stored node sets the result; later nodes leave it unchanged.
                    if (retStr.Length == 0)
                    {
                        retStr = cycle.Id.ToString();
                    }
                }
            }
            return retStr;
        }

        /// <summary>
        /// Exports the cycles named by ids as one XML string. ids must be numeric strings,
        /// otherwise int.Parse throws. The output is a declaration, a 'repository' root with a
        /// nested 'cycles' element, and one 'cycle' element per id in the given order, each with
        /// one 'cm' child per item. An empty array yields only the two wrapper elements.
        /// </summary>
        public string BuildCycleXMLString(string[] ids)
        {
            XmlDocument doc = new XmlDocument();
            XmlNode xmlHeader = doc.CreateNode(XmlNodeType.XmlDeclaration, string.Empty, string.Empty);
            doc.AppendChild(xmlHeader);

            // The app attribute on both wrappers holds the file version of the assembly running
            // this code, read from its file on disk.
            string ver = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
            XmlElement repositoryElement = doc.CreateElement("repository");
            repositoryElement.SetAttribute("xmlns", "http://vendor.example/namespaces/cr/");
            repositoryElement.SetAttribute("version", "1.1");
            repositoryElement.SetAttribute("app", ver);
            doc.AppendChild(repositoryElement);

            XmlElement cyclesElement = doc.CreateElement("cycles");
            cyclesElement.SetAttribute("xmlns", "http://vendor.example/namespaces/cr/");
            cyclesElement.SetAttribute("version", "1.1");
            cyclesElement.SetAttribute("app", ver);
            repositoryElement.AppendChild(cyclesElement);

            int nodeId = 1;

            //Build XML nodes for each cycle
            foreach (string id in ids)
            {
                Records.CalendarCycleInfo cycle = Records.CalendarCycle.GetInfo(int.Parse(id), m_repo.Session);

                XmlElement cycleNode = doc.CreateElement("cycle");
                // Node ids count 1, 2, 3 in output order and are not repository Ids; on import
                // AddXMLItems uses them only as keys into inputedCycles.
                cycleNode.SetAttribute("id", nodeId++.ToString());
                cycleNode.SetAttribute("name", cycle.Code);
                cycleNode.SetAttribute("descrip", cycle.Description != null ? cycle.Description : string.Empty);
                // Monthly is written as 'M' and any other type as 'D', the two letters AddXMLItems
                // accepts.
                cycleNode.SetAttribute("cycletype", cycle.CalendarCycleType == Records.CalendarCycleType.Monthly ? "M" : "D");

                for (int defIndex = 0; defIndex != cycle.ItemCount; defIndex++)
                {
                    XmlElement definitionNode = doc.CreateElement("cm");
                    // The ordinal source follows the same Monthly test, so the numbers agree with
                    // the type letter written above.
                    if (cycle.CalendarCycleType == Records.CalendarCycleType.Monthly)
                    {
                        definitionNode.SetAttribute("ordinal", ((int)cycle[defIndex].Month).ToString());
                    }
                    else
                    {
                        definitionNode.SetAttribute("ordinal", ((int)cycle[defIndex].DayOfWeek).ToString());
                    }
                    definitionNode.SetAttribute("descrip", cycle[defIndex].Description);
                    cycleNode.AppendChild(definitionNode);
                }

                cyclesElement.AppendChild(cycleNode);
            }

            return doc.OuterXml;
        }
        #endregion Public Functions
    }
}
