/*
 * Moves disposition (retention) schedules between the repository session and the web layer: it
 * reads them into web objects, writes edited or new web objects back, deletes them, and exports
 * and imports them as XML. Every call goes through the one repository given at construction and
 * its Session. Export walks the chosen schedules and, recursively, their alternate schedules. It
 * numbers schedules, locations and events from one shared counter, and it writes location and
 * event groups ahead of the schedule groups that refer to them. Import reads the root's children
 * in document order. It passes location and event groups to their handlers and resolves schedule
 * references through maps that fill as it goes, so the export's ordering is what lets references
 * resolve.
 */
using Obnevio.RepositoryAccess;
using Obnevio.RepositoryAccess.Records;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using EventInfo = Obnevio.RepositoryAccess.Records.EventInfo;

namespace Obnevio.WebAccess.Common.Management
{
    /// <summary>
    /// Handles retention schedule requests for one repository; apart from that repository
    /// reference, no state is kept between calls.
    /// </summary>
    public class RetScheduleHandler : IRetSchedule
    {
        private WARepository m_repo;

        internal RetScheduleHandler(WARepository repo)
        {
            m_repo = repo;
        }

        /// <summary>
        /// Get the retention schedule name based on the schedule Id
        /// </summary>
        /// <param name="Id">Id of the retention schedule</param>
        /// <returns>Name of the schedule</returns>
        public string GetRetScheduleNameById(string id)
        {
            // The id is parsed with Int32.Parse before any lookup, so a non-numeric string throws
            // FormatException and an out-of-range one throws OverflowException.
            return (DispositionSchedule.GetInfo(Int32.Parse(id), m_repo.Session)).Name;
        }

        /// <summary>
        /// get all schedules
        /// </summary>
        /// <returns>an array of retention schedules</returns>
        public WebRetSchedule[] GetRetSchedules()
        {
            // Only the summary fields are copied here; final disposition, transfers and the
            // alternate schedule stay unset, and GetRetScheduleById is the call that fills them.
            return DispositionSchedule.EnumAll(m_repo.Session).Select(scheduleInfo =>
            {
                // An enumerated info can come back partly loaded, so it is refreshed before its
                // fields are read, asking the refresh to requery for errors as well.
                if (!scheduleInfo.IsComplete)
                {
                    scheduleInfo.Refresh(true /* requeryForErrors */);
                }
                return new WebRetSchedule
                {
                    ID = scheduleInfo.Id,
                    Name = scheduleInfo.Name,
                    Description = scheduleInfo.Description,
                    RetentionMonths = scheduleInfo.RetentionMonths
                };
            }).ToArray();
        }

        /// <summary>
        /// Get all locations in the repository based on the session.
        /// </summary>
        /// <returns>A web locations array containing the locations in the server.</returns>
        private WebLocation[] GetLocations()
        {
            // Returns every location as an id and name pair, in the order the repository
            // enumerates them.
            return Obnevio.RepositoryAccess.Records.Location.EnumAll(m_repo.Session).Select(x => new WebLocation()
            {
                ID = x.Id,
                Name = x.Name
            }).ToArray();
        }

        /// <summary>
        /// Get all events in the repository based on the session.
        /// </summary>
        /// <returns>An event array containing the event info.</returns>
        private string[] GetEvents()
        {
            // Only names are returned, which matches the save paths: EditRetScheduleById and
            // CreateRetSchedule look the alternate trigger event up by name, not by id.
            return Obnevio.RepositoryAccess.Records.Event.EnumAll(m_repo.Session).Select(x => x.Name).ToArray();
        }

        /// <summary>
        /// Get all the dispositions schedules in the repository based on the session except
        /// the specified schedule.
        /// </summary>
        /// <param name="id">The schedule id to not include in the list.</param>
        /// <returns>An array of web schedules.</returns>
        private WebRetSchedule[] GetAltSchedules(int id)
        {
            // Filtering by id keeps a schedule out of its own list of possible alternates; only ID
            // and Name are filled in the results.
            return DispositionSchedule.EnumAll(m_repo.Session).Where(schedule => schedule.Id != id).Select(schedule => new WebRetSchedule
            {
                ID = schedule.Id,
                Name = schedule.Name
            }).ToArray();
        }

        /// <summary>
        /// Get a retention schedule base on the schedule id.
        /// which will include the following:
        /// schedule details information
        /// the list of events that can trigger it.
        /// the list of transfers.
        /// the list of location associated with the transfers.
        /// the list of schedules that can be switched to.
        /// </summary>
        /// <param name="id">The id of the schedule</param>
        /// <returns>The retentin schedule in weboject format</returns>
        public WebRetSchedule GetRetScheduleById(int id)
        {
            //Get the schedule information
            WebRetSchedule webRetSchedule = new WebRetSchedule();
            // The id is echoed even when it is -1, so the caller gets back the id it asked for.
            webRetSchedule.ID = id;
            List<WebTransfer> webTransfers = new List<WebTransfer>();

            // An id of -1 skips every lookup of the schedule itself and yields an empty schedule,
            // which still carries the location, schedule and event lists set after this block.
            if (id != -1)
            {
                DispositionScheduleInfo schedule = DispositionSchedule.GetInfo(id, m_repo.Session);
                webRetSchedule.Name = schedule.Name;
                webRetSchedule.Description = schedule.Description;
                webRetSchedule.RetentionMonths = schedule.RetentionMonths;
                // The repository and web enums are converted by numeric value, so both must keep
                // the same value for each member; the same holds for the instruction cast below
                // and for the reverse casts in the edit and create methods.
                webRetSchedule.FinalDisposition = (WebDispositionType)schedule.FinalDisposition;

                for (int i = 0; i != schedule.TransferCount; ++i)
                {
                    // Transfers are fetched by 1-based position: i runs from 0 to TransferCount -
                    // 1 and i + 1 is requested, so a schedule with 3 transfers reads positions 1,
                    // 2 and 3.
                    TransferInfo transferInfo = schedule.GetTransfer(i + 1);
                    WebTransfer webTransfer = new WebTransfer();
                    // The transfer's Index fills both ID and Index, and EditRetScheduleById passes
                    // Index back to InsertTransfer.
                    webTransfer.ID = transferInfo.Index;
                    webTransfer.Index = transferInfo.Index;
                    webTransfer.LocationId = transferInfo.LocationId;
                    // Each transfer costs one extra location lookup, which resolves the display
                    // name from the stored LocationId.
                    webTransfer.LocationName = Obnevio.RepositoryAccess.Records.Location.GetInfo(transferInfo.LocationId, m_repo.Session).Name;
                    webTransfer.Description = transferInfo.Description;
                    webTransfer.RetentionMonths = transferInfo.RetentionMonths;
                    webTransfer.Instruction = (WebRetentionInstructions)transferInfo.Instructions;
                    webTransfers.Add(webTransfer);
                }

                // Set final disposition
                if (schedule.FinalDisposition == DispositionType.Accession)
                {
                    // Only an accession schedule reports a final location; for the other
                    // dispositions FinalLocationId and FinalLocationName stay unset.
                    webRetSchedule.FinalLocationId = schedule.FinalLocationId;
                    webRetSchedule.FinalLocationName = Obnevio.RepositoryAccess.Records.Location.GetInfo(schedule.FinalLocationId, m_repo.Session).Name;
                    // RetainMetadata is derived from the stored action: Destroy means the metadata
                    // is not kept, and any other action counts as kept. This is the inverse of the
                    // save paths, which write Keep for true and Destroy for false.
                    if (schedule.DispositionAction == RetentionInstructions.Destroy)
                    {
                        webRetSchedule.RetainMetadata = false;
                    }
                    else
                    {
                        webRetSchedule.RetainMetadata = true;
                    }
                }
                else if (schedule.FinalDisposition == DispositionType.Destroy)
                {
                    // The same rule applies as for accession: only a Destroy action clears
                    // RetainMetadata.
                    if (schedule.DispositionAction == RetentionInstructions.Destroy)
                    {
                        webRetSchedule.RetainMetadata = false;
                    }
                    else
                    {
                        webRetSchedule.RetainMetadata = true;
                    }
                }
                else  // keep
                {
                    // A Keep disposition reports no retained metadata whatever the stored action,
                    // matching the save paths, which write NotApplicable for Keep and ignore
                    // RetainMetadata.
                    webRetSchedule.RetainMetadata = false;
                }

                // Set Alternate schedule
                if (schedule.HasAlternateSchedule)
                {
                    webRetSchedule.HasAlternateSchedule = true;
                    // The trigger event is reported by name because the save paths resolve it by
                    // name; the alternate schedule is reported by both id and name.
                    webRetSchedule.AltEvent = Obnevio.RepositoryAccess.Records.Event.GetInfo(schedule.AlternateScheduleTriggerEventId, m_repo.Session).Name;
                    webRetSchedule.AltScheduleID = schedule.AlternateScheduleId;
                    webRetSchedule.AltScheduleName = Obnevio.RepositoryAccess.Records.DispositionSchedule.GetInfo(schedule.AlternateScheduleId, m_repo.Session).Name;
                }
                else
                {
                    webRetSchedule.HasAlternateSchedule = false;
                }

                // Set alternate schedules
                webRetSchedule.Schedules = GetAltSchedules(schedule.Id);
            }

            // Transfers is set in every case, as an empty array when id is -1, so callers need no
            // null check on it.
            webRetSchedule.Transfers = webTransfers.ToArray();
            // Locations and events are listed for every request, including -1.
            webRetSchedule.Locations = GetLocations();
            // This fills Schedules with every schedule except this one. For -1 that is every
            // schedule, because no schedule has the id -1.
            webRetSchedule.Schedules = GetAltSchedules(id);
            webRetSchedule.Events = GetEvents();

            return webRetSchedule;
        }

        /// <summary>
        /// Edit the schedule base on the schedule id.
        /// </summary>
        /// <param name="webRetSchedule">Web Schedule Object with information filled in.</param>
        /// <param name="id">The id of the schedule to be edited.</param>
        /// <returns>The info of the edited schedule.</returns>
        public int EditRetScheduleById(WebRetSchedule webRetSchedule, int id)
        {
            // get the schedule information
            DispositionScheduleInfo schedule = DispositionSchedule.GetInfo(id, m_repo.Session);
            // The record is found by id, so a changed name renames the same schedule.
            schedule.Name = webRetSchedule.Name;
            // A null description is stored as an empty string.
            schedule.Description = webRetSchedule.Description ?? "";
            schedule.RetentionMonths = webRetSchedule.RetentionMonths;

            // Set up transfers
            schedule.ClearTransfers();
            // ClearTransfers runs even when the request carries no transfers, so a null Transfers
            // array leaves the schedule with none rather than keeping the old ones.
            if (webRetSchedule.Transfers != null)
            {
                foreach (WebTransfer webTransfer in webRetSchedule.Transfers)
                {
                    // Each transfer is inserted at its own Index, and its web instruction is cast
                    // back to the repository enum by value.
                    schedule.InsertTransfer(webTransfer.Index, webTransfer.LocationId,
						webTransfer.RetentionMonths, (RetentionInstructions)webTransfer.Instruction, webTransfer.Description);
                }
            }

            //Set up final disposition
            if (webRetSchedule.FinalDisposition == WebDispositionType.Accession)
            {
                // The web flag maps onto the final instruction: RetainMetadata true becomes Keep
                // and false becomes Destroy; only this accession branch passes FinalLocationId.
                if (webRetSchedule.RetainMetadata)
                {
                    schedule.SetFinalDisposition(DispositionType.Accession, RetentionInstructions.Keep, webRetSchedule.FinalLocationId);
                }
                else
                {
                    schedule.SetFinalDisposition(DispositionType.Accession, RetentionInstructions.Destroy, webRetSchedule.FinalLocationId);
                }
            }
            else if (webRetSchedule.FinalDisposition == WebDispositionType.Destroy)
            {
                // A Destroy disposition takes no location, so any FinalLocationId on the request
                // is ignored here.
                if (webRetSchedule.RetainMetadata)
                {
                    schedule.SetFinalDisposition(DispositionType.Destroy, RetentionInstructions.Keep);
                }
                else // no metadata
                {
                    schedule.SetFinalDisposition(DispositionType.Destroy, RetentionInstructions.Destroy);
                }
            }
            else // Keep
            {
                // Any FinalDisposition other than Accession or Destroy lands here and is saved as
                // Keep with NotApplicable, ignoring RetainMetadata and FinalLocationId.
                schedule.SetFinalDisposition(DispositionType.Keep, RetentionInstructions.NotApplicable);
            }

            //Set up alternate schedule
            if (webRetSchedule.HasAlternateSchedule)
            {
                EventInfo evt = null;
                // The trigger event is resolved by name. Any exception from the lookup, not only a
                // missing event, is taken to mean the event does not exist, and a new event with
                // that name is created and saved so its id can be used.
                try
                {
                    evt = Obnevio.RepositoryAccess.Records.Event.GetInfo(webRetSchedule.AltEvent, m_repo.Session);
                }
                catch (System.Exception)
                {
                    evt = new EventInfo(m_repo.Session);
                    evt.Name = webRetSchedule.AltEvent;
                    evt.Save();
                }
                // evt is set on both paths unless the lookup itself returns null, and only then is
                // the alternate link skipped.
                if (evt != null)
                {
                    schedule.SetAlternateSchedule(evt.Id, webRetSchedule.AltScheduleID);
                }
            }
            else
            {
				// Passing 0 for both ids removes any alternate; elsewhere in this class an id of 0
				// is read as no event or no schedule.
				schedule.SetAlternateSchedule(0, 0);
			}

			// Name, transfers, final disposition and alternate changes are all written by this
			// Save; a trigger event created above was already saved on its own.
			schedule.Save();

            // Returns the stored schedule's id, which is the id that was passed in.
            return schedule.Id;
        }

        /// <summary>
        /// Create a schedule base on the schedule id.
        /// </summary>
        /// <param name="webRetSchedule">Web Schedule Object with information filled in.</param>
        /// <returns>id of the created schedule.</returns>
        public int CreateRetSchedule(WebRetSchedule webRetSchedule)
        {
            // get the schedule information
            DispositionScheduleInfo schedule = new DispositionScheduleInfo(m_repo.Session);
            // Mirrors EditRetScheduleById field for field, except that it starts from a new record
            // in the session instead of loading one by id.
            schedule.Name = webRetSchedule.Name;
            schedule.Description = webRetSchedule.Description ?? "";
            schedule.RetentionMonths = webRetSchedule.RetentionMonths;

            // Set up transfers
            if (webRetSchedule.Transfers != null)
            {
                foreach (WebTransfer webTransfer in webRetSchedule.Transfers)
                {
                    // Transfers are inserted in array order, each at its own Index value.
                    schedule.InsertTransfer(webTransfer.Index, webTransfer.LocationId, webTransfer.RetentionMonths, (RetentionInstructions)webTransfer.Instruction, webTransfer.Description);
                }
            }

            // Set up final disposition
            if (webRetSchedule.FinalDisposition == WebDispositionType.Accession)
            {
                // RetainMetadata true is stored as Keep and false as Destroy, and FinalLocationId
                // is passed only for accession.
                if (webRetSchedule.RetainMetadata)
                {
                    schedule.SetFinalDisposition(DispositionType.Accession, RetentionInstructions.Keep, webRetSchedule.FinalLocationId);
                }
                else
                {
                    schedule.SetFinalDisposition(DispositionType.Accession, RetentionInstructions.Destroy, webRetSchedule.FinalLocationId);
                }
            }
            else if (webRetSchedule.FinalDisposition == WebDispositionType.Destroy)
            {
                if (webRetSchedule.RetainMetadata)
                {
                    schedule.SetFinalDisposition(DispositionType.Destroy, RetentionInstructions.Keep);
                }
                else // no metadata
                {
                    schedule.SetFinalDisposition(DispositionType.Destroy, RetentionInstructions.Destroy);
                }
            }
            else // Keep
            {
                schedule.SetFinalDisposition(DispositionType.Keep, RetentionInstructions.NotApplicable);
            }

            //Set up alternate schedule
            if (webRetSchedule.HasAlternateSchedule)
            {
                EventInfo evt = null;
                try
                {
                    // As in the edit path, any lookup exception leads to a new event with the
                    // requested name being created and saved.
                    evt = Obnevio.RepositoryAccess.Records.Event.GetInfo(webRetSchedule.AltEvent, m_repo.Session);
                }
                catch (System.Exception)
                {
                    evt = new EventInfo(m_repo.Session);
                    evt.Name = webRetSchedule.AltEvent;
                    evt.Save();
                }
                if (evt != null)
                {
                    schedule.SetAlternateSchedule(evt.Id, webRetSchedule.AltScheduleID);
                }
            }
            else
            {
                // Passing 0 and 0 leaves the new schedule without an alternate.
                schedule.SetAlternateSchedule(0, 0);
            }

            schedule.Save();

            // Save runs first, and the record's Id is then returned to the caller as the new
            // schedule's id.
            return schedule.Id;
        }

        /// <summary>
        /// Delete the specified schedule.
        /// </summary>
        /// <param name="ids">The array of schedule ids to be deleted.</param>
        public void DeleteRetSchedules(int[] ids)
        {
            // A null array throws at the foreach. Schedules are handled one at a time, so an
            // exception partway leaves the earlier ones already deleted and saved.
            foreach (int id in ids)
            {
                DispositionScheduleInfo schedule = DispositionSchedule.GetInfo(id, m_repo.Session);
                schedule.Delete();
                // Each record's Delete is followed by its own Save before the next id is looked
                // up.
                schedule.Save();
            }
        }

        /// <summary>
        /// Construct an XML string that represents the specified schedules.
        /// </summary>
        /// <param name="ids">The array of schedules ids to be converted to xml.</param>
        /// <returns>A XML string that represents the specified schedules.</returns>
        public string BuildRetScheduleXMLString(string[] ids)
        {
            XmlDocument xmldoc = new XmlDocument();
            // An XML declaration node is added first, so OuterXml begins with a declaration.
            XmlNode xmldec = xmldoc.CreateNode(XmlNodeType.XmlDeclaration, "", "");
            xmldoc.AppendChild(xmldec);
            // The app attribute carries the file version of the assembly this code runs in, read
            // from its location on disk.
            string app = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
            // The root repository element receives every locations, events and dispscheds group
            // the builder appends, in that order; AddXMLItems later reads these children in the
            // same order.
            XmlElement reposEle = xmldoc.CreateElement("repository");
            reposEle.SetAttribute("xmlns", "http://recordsvendor.example/namespaces/cr/");
            reposEle.SetAttribute("version", "1.1");
            reposEle.SetAttribute("app", app);
            xmldoc.AppendChild(reposEle);

            // One counter numbers schedules, locations and events alike, starting at 1, so every
            // id in the output is unique across all three kinds and no exported id is 0.
            int count = 1;
            // These maps are keyed by name, not by repository id, and hold the exported id given
            // to each name. They keep a location, an event or an already-seen alternate schedule
            // from being written twice, and two records that share a name get one element.
            Dictionary<string, int> existLocationIDs = new Dictionary<string, int>();
            Dictionary<string, int> existEventIDs = new Dictionary<string, int>();
            Dictionary<string, int> existScheduleIDs = new Dictionary<string, int>();

            // count is passed by reference, so the recursion carries on numbering from where the
            // caller stopped.
            BuildRecursiveXMLString(xmldoc, reposEle, ids, ref count, existLocationIDs, existEventIDs, existScheduleIDs);

            return xmldoc.OuterXml;

        }

        /// <summary>
        /// Helper function for building an XML output of the schedules.
        /// </summary>
        /// <param name="xmldoc">The XML document object to be created.</param>
        /// <param name="reposEle">The element to have the child tags appended..</param>
        /// <param name="ids">the array of schedule ids.</param>
        /// <param name="count">the unique numbers that is given to the elements to identify them.</param>
        /// <param name="existLocationIDs">The dictionary of exisiting locations and their ids.</param>
        /// <param name="existEventIDs">The dictionary of the exisiting events and their ids.</param>
        /// <param name="existScheduleIDs">The dictionary of the exisiting schedules and their ids.</param>
        private void BuildRecursiveXMLString(XmlDocument xmldoc, XmlElement reposEle, string[] ids, ref int count, Dictionary<string, int> existLocationIDs, Dictionary<string, int> existEventIDs, Dictionary<string, int> existScheduleIDs)
        {
            string app = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;

            // Each call makes one dispscheds group and appends it to the root only at the end,
            // after any nested call has appended its own group, so a newly written alternate
            // schedule appears before the schedule that names it.
            XmlElement dispElements = xmldoc.CreateElement("dispscheds");
            dispElements.SetAttribute("xmlns", "http://recordsvendor.example/namespaces/cr/");
            dispElements.SetAttribute("version", "1.1");
            dispElements.SetAttribute("app", app);

            foreach (string id in ids)
            {
                // Ids arrive as strings and are parsed with Int32.Parse, so a non-numeric id
                // throws and stops the whole export.
                DispositionScheduleInfo schedule = DispositionSchedule.GetInfo(Int32.Parse(id), m_repo.Session);

                // create a disp schedule element
                XmlElement dispElement = xmldoc.CreateElement("dispsched");
                dispElement.SetAttribute("id", count.ToString());
                // The name is recorded before any recursion. If the alternate chain leads back to
                // this schedule, the nested call finds the name and reuses this id instead of
                // recursing again: with A as 1 and B's alternate being A, B's alttriggersched
                // becomes 1.
                existScheduleIDs[schedule.Name] = count++;
                dispElement.SetAttribute("name", schedule.Name);
                dispElement.SetAttribute("retention", schedule.RetentionMonths.ToString());
                // Final disposition is coded A for accession, D for destroy and K for anything
                // else; AddRetScheduleXMLItems reads the same letters back.
                dispElement.SetAttribute("finaldisp", schedule.FinalDisposition == DispositionType.Accession ? "A" : (schedule.FinalDisposition == DispositionType.Destroy ? "D" : "K"));
                dispElement.SetAttribute("descrip", schedule.Description);

                LocationInfo finalLocation = null;
                // finalLocationId stays empty unless the schedule is an accession.
                string finalLocationId = "";
                if (schedule.FinalDisposition == DispositionType.Accession)
                {
                    finalLocation = Obnevio.RepositoryAccess.Records.Location.GetInfo(schedule.FinalLocationId, m_repo.Session);
                }

                // creaet locations element
                XmlElement locationsElement = xmldoc.CreateElement("locations");
                // This group collects the final location and any new transfer locations of this
                // schedule; its onconflict value makes AddXMLItems route it to the location
                // handler with NotExistCreate.
                locationsElement.SetAttribute("xmlns", "http://recordsvendor.example/namespaces/cr/");
                locationsElement.SetAttribute("version", "1.1");
                locationsElement.SetAttribute("app", app);
                locationsElement.SetAttribute("onconflict", "CO");
                if (finalLocation != null)
                {
                    locationsElement.SetAttribute("onconflict", "CO");
                    // The reference is taken before the location is added: a new name gets the
                    // current counter value, which the location element below then receives as its
                    // id, while a known name reuses the id it already has.
                    if (!existLocationIDs.ContainsKey(finalLocation.Name))
                    {
                        finalLocationId = count.ToString();
                    }
                    else
                    {
                        finalLocationId = existLocationIDs[finalLocation.Name].ToString();
                    }
                    if (!existLocationIDs.ContainsKey(finalLocation.Name))
                    {
                        // The name is recorded before count++, which ties the map entry, the
                        // element id and the reference above to one number; with count at 2, all
                        // three are 2 and count moves to 3.
                        existLocationIDs[finalLocation.Name] = count;
                        XmlElement locationElement = xmldoc.CreateElement("location");
                        locationElement.SetAttribute("id", count++.ToString());
                        locationElement.SetAttribute("name", finalLocation.Name);
                        locationElement.SetAttribute("address", finalLocation.Address);
                        locationElement.SetAttribute("email1", finalLocation.Email1);
                        locationElement.SetAttribute("email2", finalLocation.Email2);
                        locationElement.SetAttribute("phone1", finalLocation.Phone1);
                        locationElement.SetAttribute("phone2", finalLocation.Phone2);
                        locationElement.SetAttribute("fax", finalLocation.Fax);
                        locationElement.SetAttribute("contact1", finalLocation.Contact1);
                        locationElement.SetAttribute("contact2", finalLocation.Contact2);
                        locationElement.SetAttribute("descrip", finalLocation.Description);
                        locationsElement.AppendChild(locationElement);
                    }

                    // The group is attached now, before this schedule's event and transfers are
                    // handled; transfer locations added to it later land in an element that is
                    // already in the document, so they still come before the schedule group.
                    reposEle.AppendChild(locationsElement);
                }
                dispElement.SetAttribute("finallocation", finalLocationId);

                // The final action is coded K for Keep, D for Destroy and N for anything else; the
                // import recognises only K and D and leaves any other value as NotApplicable.
                string finalKeep = (schedule.DispositionAction == RetentionInstructions.Keep)
                                   ? "K"
                                   : (schedule.DispositionAction == RetentionInstructions.Destroy)
                                     ? "D"
                                     : "N";
                dispElement.SetAttribute("finalkeep", finalKeep);
                // Without an alternate, both references stay "0"; since exported ids start at 1,
                // "0" names no element in the document.
                string altEvent = "0";
                string altSched = "0";
                if (schedule.HasAlternateSchedule)
                {
                    // The events group is attached even when the event is already known and the
                    // group stays empty.
                    XmlElement eventsElement = xmldoc.CreateElement("events");
                    eventsElement.SetAttribute("xmlns", "http://recordsvendor.example/namespaces/cr/");
                    eventsElement.SetAttribute("version", "1.1");
                    eventsElement.SetAttribute("app", app);
                    eventsElement.SetAttribute("onconflict", "CO");

                    EventInfo evt = Obnevio.RepositoryAccess.Records.Event.GetInfo(schedule.AlternateScheduleTriggerEventId, m_repo.Session);
                    // The same reference-then-add pattern as for locations applies: a new event
                    // name takes the current counter value as both its reference and its element
                    // id.
                    if (!existEventIDs.ContainsKey(evt.Name))
                    {
                        altEvent = count.ToString();
                    }
                    else
                    {
                        altEvent = existEventIDs[evt.Name].ToString();
                    }
                    if (!existEventIDs.ContainsKey(evt.Name))
                    {
                        existEventIDs[evt.Name] = count;
                        XmlElement eventElement = xmldoc.CreateElement("event");
                        eventElement.SetAttribute("id", count++.ToString());
                        eventElement.SetAttribute("name", evt.Name);
                        eventElement.SetAttribute("descrip", evt.Description);
                        eventsElement.AppendChild(eventElement);
                    }

                    reposEle.AppendChild(eventsElement);

                    DispositionScheduleInfo nestedSchedule = Obnevio.RepositoryAccess.Records.DispositionSchedule.GetInfo(schedule.AlternateScheduleId, m_repo.Session);
                    // The alternate is matched by name. An unseen one is exported by a nested call
                    // that gives it the current counter value as its id, which is why altSched is
                    // read from count just before the call; with A as 1, its final location as 2
                    // and its event as 3, the alternate gets 4.
                    if (!existScheduleIDs.ContainsKey(nestedSchedule.Name))
                    {
                        altSched = count.ToString();
                        string[] nestedSchedId = new string[1];
                        nestedSchedId[0] = schedule.AlternateScheduleId.ToString();
                        // The nested call appends its own locations, events and dispscheds groups
                        // to the root before this call appends its schedule group, and it moves
                        // count past every id it uses.
                        BuildRecursiveXMLString(xmldoc, reposEle, nestedSchedId, ref count, existLocationIDs, existEventIDs, existScheduleIDs);
                    }
                    else
                    {
                        altSched = existScheduleIDs[nestedSchedule.Name].ToString();
                    }
                }

                dispElement.SetAttribute("alttrigger", altEvent);
                dispElement.SetAttribute("alttriggersched", altSched);
                dispElements.AppendChild(dispElement);

                // for each trasnfer element
                foreach (TransferInfo transfer in schedule.Transfers)
                {
                    XmlElement transElem = xmldoc.CreateElement("transfer");
                    // Transfer actions are coded K and D, and every other instruction as A; the
                    // import turns A into Transfer.
                    transElem.SetAttribute("action", transfer.Instructions == RetentionInstructions.Keep ? "K" : (transfer.Instructions == RetentionInstructions.Destroy ? "D" : "A"));
                    transElem.SetAttribute("retention", transfer.RetentionMonths.ToString());

                    LocationInfo currTransLoc = Obnevio.RepositoryAccess.Records.Location.GetInfo(transfer.LocationId, m_repo.Session);

                    // create location element
                    if (!existLocationIDs.ContainsKey(currTransLoc.Name))
                    {
                        transElem.SetAttribute("locationid", count.ToString());
                    }
                    else
                    {
                        transElem.SetAttribute("locationid", existLocationIDs[currTransLoc.Name].ToString());
                    }
                    if (!existLocationIDs.ContainsKey(currTransLoc.Name))
                    {
                        existLocationIDs[currTransLoc.Name] = count;
                        XmlElement locationElement = xmldoc.CreateElement("location");
                        locationElement.SetAttribute("id", count++.ToString());
                        locationElement.SetAttribute("name", currTransLoc.Name);
                        locationElement.SetAttribute("address", currTransLoc.Address);
                        locationElement.SetAttribute("email1", currTransLoc.Email1);
                        locationElement.SetAttribute("email2", currTransLoc.Email2);
                        locationElement.SetAttribute("phone1", currTransLoc.Phone1);
                        locationElement.SetAttribute("phone2", currTransLoc.Phone2);
                        locationElement.SetAttribute("fax", currTransLoc.Fax);
                        locationElement.SetAttribute("contact1", currTransLoc.Contact1);
                        locationElement.SetAttribute("contact2", currTransLoc.Contact2);
                        locationElement.SetAttribute("descrip", currTransLoc.Description);
                        // New transfer locations go into this schedule's locations group, which
                        // may not be attached yet; the check after the loop attaches it.
                        locationsElement.AppendChild(locationElement);
                    }
                    //end of location element
                    transElem.SetAttribute("descrip", transfer.Description);
                    dispElement.AppendChild(transElem);
                }

                // append location only when this dispscheds element
                // is a final schedule and transfers exist in it.
                if (finalLocation == null &&
                   schedule.TransferCount > 0)
                {
                    // With a final location, the group was attached earlier; otherwise it is
                    // attached only if transfers exist, and a schedule with neither writes no
                    // locations group. Either way it precedes this call's schedule group.
                    reposEle.AppendChild(locationsElement);
                }
            }
            // Appending at the end of the call places this group after every group that nested
            // calls added.
            reposEle.AppendChild(dispElements);
        }

        /// <summary>
        /// Loop through the XML nodes in the list and add schedule items.
        /// </summary>
        /// <param name="nodeList">The list of elements on the same node level to be added to the database.</param>
        /// <param name="conflict">information on how to resolve conflicting schedule name.</param>
        /// <returns>The last id that was created or edited.</returns>
        public string AddXMLItems(XmlNodeList nodeList, ConflictResolution conflict)
        {
            // These maps are keyed by the id attribute values in the document. The location and
            // event handlers receive two of them, and AddRetScheduleXMLItems resolves its id
            // references through all three and records schedules in the third.
            Dictionary<string, object> inputedEvents = new Dictionary<string, object>();
            Dictionary<string, object> inputedLocations = new Dictionary<string, object>();
            Dictionary<string, object> inputedRetSchedules = new Dictionary<string, object>();

            // Determine if root conflictresolution node is present.
            XmlAttribute currresolatt = null;

            //Create handlers for processing database item creation.
            CutoffHandler cutoffHandler = new CutoffHandler(m_repo);
            // Each handler is created once per import from the same repository.
            LocationHandler locationHandler = new LocationHandler(m_repo);

            // firstSchedId keeps the first non-empty id returned by a schedule group; later groups
            // change only thisSchedId.
            string firstSchedId = "";
            string thisSchedId = "";
            //Scan down the tree adding discoverd nodes
            foreach (XmlElement element in nodeList)
            {
                // The foreach casts each child to XmlElement, so nodeList must hold only elements;
                // a comment or text node would throw InvalidCastException. An onconflict attribute
                // marks a location or event group, and any child without it is treated as a
                // schedule group.
                if ((currresolatt = element.GetAttributeNode("onconflict")) != null)
                {
                    ConflictResolution conflictresol = ConflictResolution.NotExistCreate;
                    // The codes map as CO to NotExistCreate, CN to AlwaysCreate, UO to Update and
                    // UC to UpdateCreate; an unknown code keeps NotExistCreate.
                    switch (currresolatt.Value)
                    {
                        case "CO":
                            conflictresol = ConflictResolution.NotExistCreate;
                            break;
                        case "CN":
                            conflictresol = ConflictResolution.AlwaysCreate;
                            break;
                        case "UO":
                            conflictresol = ConflictResolution.Update;
                            break;
                        case "UC":
                            conflictresol = ConflictResolution.UpdateCreate;
                            break;
                    }
                    switch (element.Name)
                    {
                        case "locations":
                            locationHandler.AddXMLItems(element.ChildNodes, conflictresol, inputedLocations);
                            break;
                        case "events":
                            cutoffHandler.AddEventXMLItems(element.ChildNodes, conflictresol, inputedEvents);
                            break;
                        // A group with onconflict but any other element name is skipped.
                        default:
                            break;
                    }
                }
                else
                {
                    // Schedule groups ignore onconflict and use the conflict argument. Because
                    // groups are handled in document order, a schedule can refer only to
                    // locations, events and schedules from earlier groups or from earlier in its
                    // own group.
                    thisSchedId = AddRetScheduleXMLItems(element.ChildNodes, conflict, inputedEvents, inputedLocations, inputedRetSchedules);
                    // An empty return from a group whose schedules were all skipped leaves
                    // firstSchedId open for a later group.
                    if (firstSchedId.Length == 0)
                        firstSchedId = thisSchedId;
                }
            }
            // Returns the first created or updated schedule id, or an empty string; reused or
            // skipped schedules do not count.
            return firstSchedId;
        }

        /// <summary>
        /// Adds the retention schedule and their related object from a List of Items.
        /// </summary>
        /// <param name="nodeList">The list of schedules to be added.</param>
        /// <param name="conflict">The conflict resolve property.</param>
        /// <param name="inputedEvents">Name ID pairs for handling cross linked events.</param>
        /// <param name="inputedLocations">Name ID pairs for handling cross linked locations.</param>
        /// <param name="inputedRetSchedules">Name ID pairs for handling cross linked schedules.</param>
        /// <returns>The id for the last element in the node list.</returns>
        private string AddRetScheduleXMLItems(XmlNodeList nodeList, ConflictResolution conflict, Dictionary<string, object> inputedEvents, Dictionary<string, object> inputedLocations, Dictionary<string, object> inputedRetSchedules)
        {
            // Only the first schedule that is created or updated sets createdId; schedules skipped
            // by the conflict rules never do.
            string createdId = "";
            //Process each node.
            foreach (XmlElement element in nodeList)
            {
                // Elements with a missing or empty name are skipped entirely, without touching the
                // maps.
                if (!element.GetAttribute("name").Equals(string.Empty))
                {
                    string name = element.GetAttribute("name");
                    string descrip = "";
                    // These defaults apply when an attribute is absent: no description, 0 months,
                    // a Keep disposition, no final location, a NotApplicable final action and no
                    // alternate.
                    int retentionMonths = 0;
                    DispositionType finDispType = DispositionType.Keep;
                    LocationInfo finalLocation = null;
                    RetentionInstructions finKeep = RetentionInstructions.NotApplicable;
                    EventInfo altTriggerEvent = null;
                    DispositionScheduleInfo altSchedule = null;


                    XmlAttribute tmpAtt;
                    if ((tmpAtt = element.GetAttributeNode("descrip")) != null)
                    {
                        descrip = tmpAtt.Value;
                    }

                    if ((tmpAtt = element.GetAttributeNode("retention")) != null)
                    {
                        // A retention value that is not an integer throws FormatException, which
                        // neither this method nor AddXMLItems catches, so it ends the whole
                        // import.
                        retentionMonths = Int32.Parse(tmpAtt.Value);
                    }

                    if ((tmpAtt = element.GetAttributeNode("finaldisp")) != null)
                    {
                        string val = tmpAtt.Value;
                        // Letters compare case-insensitively, and an unknown letter leaves Keep.
                        if (val.Equals("A", StringComparison.InvariantCultureIgnoreCase))
                        {
                            finDispType = DispositionType.Accession;
                        }
                        else if (val.Equals("D", StringComparison.InvariantCultureIgnoreCase))
                        {
                            finDispType = DispositionType.Destroy;
                        }
                        else if (val.Equals("K", StringComparison.InvariantCultureIgnoreCase))
                        {
                            finDispType = DispositionType.Keep;
                        }
                    }

                    if ((tmpAtt = element.GetAttributeNode("finallocation")) != null)
                    {
                        string val = tmpAtt.Value;
                        // The final location is found in the location map by the attribute value;
                        // an unknown value, a null entry or a failed cast all leave finalLocation
                        // null, and the empty catch absorbs the cast failure.
                        if (inputedLocations.ContainsKey(val))
                        {
                            try
                            {
                                LocationInfo location = (LocationInfo)inputedLocations[val];
                                if (location != null)
                                {
                                    finalLocation = location;
                                }
                            }
                            catch (Exception)
                            { }
                        }
                    }

                    if ((tmpAtt = element.GetAttributeNode("finalkeep")) != null)
                    {
                        string val = tmpAtt.Value;
                        // Only K and D are recognised; the N that export writes, and any other
                        // value, keep NotApplicable.
                        if (val.Equals("K", StringComparison.InvariantCultureIgnoreCase))
                        {
                            finKeep = RetentionInstructions.Keep;
                        }
                        else if (val.Equals("D", StringComparison.InvariantCultureIgnoreCase))
                        {
                            finKeep = RetentionInstructions.Destroy;
                        }
                    }

                    //Process Childare for transfers
                    List<WebTransfer> transfers = new List<WebTransfer>();
                    if (element.ChildNodes.Count > 0)
                    {
                        for (int i = 0; i != element.ChildNodes.Count; ++i)
                        {
                            // Only children named transfer are read, case-insensitively; any other
                            // child is ignored here but still counts as a child later, when
                            // transfers are replaced.
                            if (element.ChildNodes[i].Name.Equals("transfer", StringComparison.InvariantCultureIgnoreCase))
                            {
                                WebTransfer trans = new WebTransfer();
                                if (element.ChildNodes[i].Attributes["retention"] != null)
                                {
                                    // Transfer retention is parsed the same way and throws on a
                                    // non-integer value.
                                    trans.RetentionMonths = Int32.Parse(element.ChildNodes[i].Attributes["retention"].Value);
                                }
                                if (element.ChildNodes[i].Attributes["action"] != null)
                                {
                                    string val = element.ChildNodes[i].Attributes["action"].Value;
                                    // A maps to Transfer, D to Destroy and K to Keep; anything
                                    // else stays NotApplicable, and the result is stored in the
                                    // web enum by value.
                                    RetentionInstructions currInstructions = RetentionInstructions.NotApplicable;
                                    if (val.Equals("A", StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        currInstructions = RetentionInstructions.Transfer;
                                    }
                                    else if (val.Equals("D", StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        currInstructions = RetentionInstructions.Destroy;
                                    }
                                    else if (val.Equals("K", StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        currInstructions = RetentionInstructions.Keep;
                                    }
                                    trans.Instruction = (WebRetentionInstructions)currInstructions;
                                }
                                if (element.ChildNodes[i].Attributes["descrip"] != null)
                                {
                                    trans.Description = element.ChildNodes[i].Attributes["descrip"].Value;
                                }
                                if (element.ChildNodes[i].Attributes["locationid"] != null)
                                {
                                    string locationId = element.ChildNodes[i].Attributes["locationid"].Value;
                                    // A locationid missing from the map leaves the transfer's
                                    // LocationId unassigned.
                                    if (inputedLocations.ContainsKey(locationId))
                                    {
                                        LocationInfo location = (LocationInfo)inputedLocations[locationId];
                                        trans.LocationId = location.Id;
                                    }
                                }
                                transfers.Add(trans);
                            }
                        }
                    }

                    // Alternate Schedule
                    if ((tmpAtt = element.GetAttributeNode("alttrigger")) != null)
                    {
                        string currVal = tmpAtt.Value;
                        // The trigger event and alternate schedule resolve only through the maps,
                        // so the "0" that export writes and any id not yet seen leave them null.
                        if (inputedEvents.ContainsKey(currVal))
                        {
                            altTriggerEvent = (EventInfo)inputedEvents[currVal];
                        }
                    }

                    if ((tmpAtt = element.GetAttributeNode("alttriggersched")) != null)
                    {
                        string currVal = tmpAtt.Value;
                        // The alternate schedule must be handled before this element for the
                        // reference to resolve, which is why export writes an alternate ahead of
                        // the schedule that names it.
                        if (inputedRetSchedules.ContainsKey(currVal))
                        {
                            altSchedule = (DispositionScheduleInfo)inputedRetSchedules[currVal];
                        }
                    }

                    //Sees if already exits, if it does and acts appropriatly
                    //if exist_conflict is 0(don't create) break out of the loop
                    //if equal to first disposition, then loop into next dispositions to check if matches, if do, don't create then
                    //Disposition to insert into once conflicting is resolved.
                    DispositionScheduleInfo ret = null;
                    // noResolve becomes true only when a schedule with this name exists and
                    // matches the incoming one in every compared field and every transfer.
                    bool noResolve = false;

                    try
                    {
                        // The lookup is by name. If it throws, ret stays null and the empty catch
                        // treats the schedule as new; an exception from a later lookup leaves ret
                        // set and noResolve false.
                        ret = DispositionSchedule.GetInfo(name, m_repo.Session);
                        string exisDescrip = ret.Description;
                        int exisRetentionMonths = ret.RetentionMonths;
                        DispositionType exisFinDispType = ret.FinalDisposition;
                        int exisFinalLocationId = ret.FinalLocationId;
                        string exisLocName = "";
                        string locName = "";
                        // Location, event and alternate schedule are compared by name, with 0 ids
                        // read as none. An existing schedule without a final location and an
                        // incoming one without a resolved final location therefore both give an
                        // empty name.
                        if (exisFinalLocationId != 0)
                        {
                            exisLocName = Obnevio.RepositoryAccess.Records.Location.GetInfo(exisFinalLocationId, m_repo.Session).Name;
                        }
                        if (finalLocation != null)
                        {
                            locName = finalLocation.Name;
                        }
                        RetentionInstructions exisFinKeep = ret.DispositionAction;
                        string exisTrigEvtName = "";
                        string exisAltSchedName = "";
                        string altTriggerEventName = "";
                        string altScheduleName = "";
                        if (ret.AlternateScheduleTriggerEventId != 0)
                        {
                            exisTrigEvtName = Obnevio.RepositoryAccess.Records.Event.GetInfo(ret.AlternateScheduleTriggerEventId, m_repo.Session).Name;
                        }
                        if (ret.AlternateScheduleId != 0)
                        {
                            exisAltSchedName = Obnevio.RepositoryAccess.Records.DispositionSchedule.GetInfo(ret.AlternateScheduleId, m_repo.Session).Name;
                        }
                        if ((object)altTriggerEvent != null)
                        {
                            altTriggerEventName = altTriggerEvent.Name;
                        }
                        if (altSchedule != null)
                        {
                            altScheduleName = altSchedule.Name;
                        }
                        int exisNumTran = ret.TransferCount;

                        // The cheaper field checks, including the transfer count, run first;
                        // transfers are compared one by one only when all of them agree.
                        if (exisDescrip == descrip && exisRetentionMonths == retentionMonths &&
                           finDispType == exisFinDispType && finKeep == exisFinKeep &&
                           exisLocName == locName &&
                           exisTrigEvtName == altTriggerEventName &&
                           exisAltSchedName == altScheduleName &&
                           exisNumTran == transfers.Count)
                        {
                            noResolve = true;
                            // Transfers are compared by position, the stored record's Transfers
                            // against the incoming list, and the first mismatch in retention,
                            // location name, description or instruction ends the loop.
                            for (int j = 0; j < transfers.Count && noResolve; ++j)
                            {
                                TransferInfo currTran = ret.Transfers[j];
                                string currTranLoc = "";
                                string exitsTranLoc = "";

                                exitsTranLoc = Obnevio.RepositoryAccess.Records.Location.GetInfo(transfers[j].LocationId, m_repo.Session).Name;

                                // A stored transfer with LocationId 0 compares as an empty
                                // location name.
                                if (currTran.LocationId != 0)
                                {
                                    currTranLoc = Obnevio.RepositoryAccess.Records.Location.GetInfo(currTran.LocationId, m_repo.Session).Name;
                                }
                                if (transfers[j].RetentionMonths != currTran.RetentionMonths ||
                                   currTranLoc != exitsTranLoc ||
                                   transfers[j].Description != currTran.Description ||
                                   (RetentionInstructions)transfers[j].Instruction != currTran.Instructions)
                                {
                                    noResolve = false;
                                }
                            }
                        }
                    }
                    catch
                    {
                        //object not there yet so will add it.
                    }

                    bool create = false;
                    // AlwaysCreate makes a new schedule in every case. The enum's zero value makes
                    // one whenever the incoming schedule is not an exact match, including when
                    // none exists. UpdateCreate makes one only when no schedule has this name.
                    // With the zero value and an identical stored schedule, noResolve is true and
                    // this branch does not create.
                    if ((!noResolve && (conflict == ConflictResolution.AlwaysCreate || conflict == 0)) ||
                       (conflict == ConflictResolution.AlwaysCreate ||
                       (conflict == ConflictResolution.UpdateCreate && ret == null)))
                    {
                        // The new record is built without a session; DispositionSchedule.Create
                        // below receives the session.
                        ret = new DispositionScheduleInfo();
                        create = true;
                    }
                    else if ((conflict == ConflictResolution.UpdateCreate ||
                             conflict == ConflictResolution.Update) && ret != null)
                    {
                        // Update, and UpdateCreate with an existing schedule, change the found
                        // record in place.
                        create = false;
                    }
                    else
                    {
                        // Reuse the matching schedule for cross linked references.
                        if ((tmpAtt = element.GetAttributeNode("id")) != null && ret != null &&
                            conflict != ConflictResolution.Update)
                        {
                            // A skipped schedule is still recorded under its id, so later
                            // schedules that name it as their alternate link to the stored record;
                            // when ret is null, nothing is recorded.
                            inputedRetSchedules[tmpAtt.Value] = ret;
                        }
                        // continue skips the write-back and createdId, so a reused schedule is
                        // never reported as created.
                        continue;
                    }

                    //Because conflictresolve mechs are so complicated will write that which works.
                    if ((tmpAtt = element.GetAttributeNode("descrip")) != null)
                    {
                        // Only attributes that are present are written, so an update leaves absent
                        // fields as they were stored.
                        ret.Description = descrip;
                    }
                    if ((tmpAtt = element.GetAttributeNode("retention")) != null)
                    {
                        ret.RetentionMonths = retentionMonths;
                    }
                    if ((tmpAtt = element.GetAttributeNode("finaldisp")) != null)
                    {
                        if ((tmpAtt = element.GetAttributeNode("finalkeep")) != null)
                        {
                            // Final disposition is written only when both finaldisp and finalkeep
                            // are present, and the location goes with it only when finallocation
                            // resolved to a record.
                            if ((tmpAtt = element.GetAttributeNode("finallocation")) != null &&
                               finalLocation != null)
                            {
                                ret.SetFinalDisposition(finDispType, finKeep, finalLocation.Id);
                            }
                            else
                            {
                                ret.SetFinalDisposition(finDispType, finKeep);
                            }
                        }
                    }
                    if ((tmpAtt = element.GetAttributeNode("alttrigger")) != null &&
                               altTriggerEvent != null)
                    {
                        // An alternate is set only when both the trigger event and the schedule
                        // resolved; otherwise an updated schedule keeps its stored alternate.
                        if ((tmpAtt = element.GetAttributeNode("alttriggersched")) != null
                           && altSchedule != null)
                        {
                            ret.SetAlternateSchedule(altTriggerEvent.Id, altSchedule.Id);
                        }
                    }
                    if (element.ChildNodes.Count > 0)
                    {
                        // Transfers are replaced whenever the element has any child node at all;
                        // if none of the children is a transfer, the list is cleared and nothing
                        // is added back.
                        ret.ClearTransfers();
                        // Transfers are appended in document order; no index is taken from the
                        // XML.
                        for (int i = 0; i != transfers.Count; ++i)
                        {
                            ret.AddTransfer(transfers[i].LocationId, transfers[i].RetentionMonths, (RetentionInstructions)transfers[i].Instruction, transfers[i].Description);
                        }
                    }

                    if (create)
                    {
                        ret.Name = element.GetAttribute("name");
                        // The name is set only for a new record, since an update already found its
                        // record by this name. ret is replaced by what Create returns, and that
                        // record is the one recorded in the map and whose Id is reported.
                        ret = DispositionSchedule.Create(ret, true, m_repo.Session);
                    }
                    else
                    {
						ret.Save();
                    }

                    // Recording the record under its exported id lets later elements resolve their
                    // alttriggersched to it.
                    if ((tmpAtt = element.GetAttributeNode("id")) != null && ret != null)
                    {
                        inputedRetSchedules[tmpAtt.Value] = ret;
                    }

                    if (createdId.Length == 0)
                    {
                        createdId = ret.Id.ToString();
                    }
                }
            }
            // Returns the first created or updated id in this group, or an empty string.
            return createdId;
        }

    }
}
