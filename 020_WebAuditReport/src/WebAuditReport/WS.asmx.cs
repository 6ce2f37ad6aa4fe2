/*
 * Lets client-side script read and change the report state kept in the ASP.NET session: filter
 * criteria, date-range intervals, trustee lists, event and column selections, column layout, time
 * zone display, pane sizes and chart preferences. It also checks, saves, shares, renames and
 * deletes reports through ReportManager. Almost every method first resolves the report's
 * OverallReportParams with ReportState.Get(reportGuid, Session), then changes that object in place
 * and returns a flag or value. Date constraints are kept twice: ModifyDateRangeConstraints edits
 * param.selectedIntervals, then SyncAdvancedDateSetting writes each interval into the column's
 * IN_DATE_RANGE criterion as a serialized operand. Event-selection methods compare column
 * availability before and after the change, so newly exposed columns get selected while columns
 * the user had switched off stay off. Most methods catch any exception, log it through LogError
 * and rethrow it, so the script caller still gets the failure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.IO;
using AuditCommon;
using AuditRemoting;
using WebAuditReport.QueryableDataCtrl;
using Crankedup.Support.TimeZoneMgnt;
using WebAuditReport.TimezoneConverter;
using WebAuditReport.ChartControl;
using System.Web.Services;

namespace WebAuditReport
{
	/// <summary>
	/// This web service is for inter-communication between client-side JavaScript and the server
	/// </summary>
	[WebService(Namespace = "http://tempuri.org/")]
	[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
	[System.ComponentModel.ToolboxItem(false)]
	[System.Web.Script.Services.ScriptService]
        [System.Web.Script.Services.GenerateScriptType(typeof(ClientDateRangeObj))]
        [System.Web.Script.Services.GenerateScriptType(typeof(ClientDateTimeObj))]
	public class WS : System.Web.Services.WebService 
	{
		//--------------------------------------------PRIVATE----------------------------------------------------------

		private class DataFieldInfo
		{
			public string id;
			public string name;
		}
		private class CriterionInfo
		{
			public string text;
			public string id;
			public string imageUrl;
			public string value;
			public string type;
		}
		// Used to return data to client in order to construct
		// the datafilters and operands on the client.
		private class DataFilterObj
		{
			public int uniqueId; //for javascript to know which element to edit
			public string colDisplayName;
			public string colId;
			public string predDisplayName;
			public string predId;
			public System.Collections.ArrayList operands; //ArrayList is a non-generic class, which means it stores objects
												//without the need to specify any type. WS client will call *toString*
												//on each of the objects.

			//this is used to copy an existing DataFilterObj for getting
			//discrete values from the server
			public DataFilterObj(DataFilterObj oldObj)
			{
				// The copy gets its own ArrayList holding the same elements as the source.
				// GetAllConstraints can therefore clear the source list without emptying the copy.
				// uniqueId is not copied and stays 0.
				this.colDisplayName = oldObj.colDisplayName;
				this.colId = oldObj.colId;
				this.predDisplayName = oldObj.predDisplayName;
				this.predId = oldObj.predId;
				this.operands = new ArrayList();
				this.operands.AddRange(oldObj.operands);
			}
			public DataFilterObj()
			{
				// The list is created here so that callers can Add operands straight away.
				this.operands = new ArrayList();
			}
		}
		/// <summary>
		/// Both values are in minutes. SetBrowserTimezoneOffset compares them with the Bias and
		/// DaylightBias of the system time zones.
		/// </summary>
		[Serializable]
		public class BrowserTimezoneOffset
		{
			public int summerOffset; //minuts
			public int winterOffset; //minuts

		}

		/// <summary>
		/// Every catch block calls this and then uses a bare throw, so the exception reaches the
		/// client with its original stack trace.
		/// </summary>
		private static void LogError(Exception e)
		{
                        WebAuditConfig.ErrorPage.Log(e);
		}
		//--------------------------------------------------PRIVATE----------------------------------------------------


		/// <summary>
		/// Retrieve all the constraints defined
		/// </summary>
		/// <returns>An ArrayList that is serialized to a JavaScript array</returns>
		[WebMethod(EnableSession=true)]
		public ArrayList GetAllConstraints(string reportGuid)
		{
			try
			{
				// For non-date fields, the result has one DataFilterObj per in-use criterion
				// holding all of its operands. For DATETIME fields it has one DataFilterObj per
				// operand, whose operand list is the value followed by the operand id.
				ArrayList serverResults = new ArrayList();
				OverallReportParams param = ReportState.Get(reportGuid, Session).Params;
				//CriterionSet class
				foreach (CriterionSet curSet in param.criteria.csets)
				{
					// Two filters apply: the set must report isInUse, and each criterion must have
					// InUse set.
					if (curSet.isInUse())
					{
						//Criterion class
						//Get all the criteria
						foreach (Criterion curCrit in curSet)
						{
							DataFilterObj serverDfObj = new DataFilterObj();
							serverDfObj.colId = curSet.FieldID;
							serverDfObj.colDisplayName = curSet.FieldName;
							if (curCrit.InUse) //only get the ones the user has added
							{
								// The display name is localized. predId is the enum member's name,
								// which the client sends back as the predicate.
								serverDfObj.predDisplayName = lString.localize(curCrit.Name);
								serverDfObj.predId = curCrit.CriterionType.ToString();

								foreach (Operand curOperand in curCrit.Operands)
								{
									string operand = curOperand.val;
									// A DATETIME operand value is either a plain date string or a
									// serialized Interval. A date that parses is sent as a
									// DateTime; otherwise the interval is deserialized and its dro
									// is sent.
									if (curSet.FieldType == DataFieldType.DATETIME)
									{
										DateTime dt;
		 								if (DateTime.TryParse(operand, out dt))
										{
											serverDfObj.operands.Add(dt);
										}
										else
										{
											Interval interval = Interval.Deserialize(operand);
											serverDfObj.operands.Add(interval.dro);
										}
										// The operand id follows the value, so the client receives
										// value/id pairs and can later modify or remove the
										// interval by that id.
										serverDfObj.operands.Add(curOperand.id);
										// serverDfObj is reused for every operand of the
										// criterion. Without the copy, all the results would share
										// one list, and that list ends up empty after the Clear.
										DataFilterObj temp = new DataFilterObj(serverDfObj);
										serverResults.Add(temp);
										serverDfObj.operands.Clear();
									}
									else if (curSet.FieldID == "prop_data")
									{
										// The rewriting below is applied to a new Operand built
										// from curOperand, not to curOperand itself.
										Operand op = new Operand(curOperand);
										if (curCrit.CriterionType == CriterionType.LIKE || curCrit.CriterionType == CriterionType.UNLIKE)
										{
											// LIKE values are ';'-separated patterns. Each piece
											// loses at most one leading and one trailing '%', and
											// the pieces are joined again with ';'. For example,
											// "%abc%;%de" becomes "abc;de", and "%%x" becomes
											// "%x".
											string[] likes = op.val.Split(';');
											if (likes.Length > 0)
											{
												op.val = "";
												if (likes[0].IndexOf('%') == 0)
												{
													likes[0] = likes[0].Substring(1);
												}
												// The Length check matters for a piece that was just
												// "%". After the leading strip it is empty, and both
												// LastIndexOf and Length - 1 equal -1. Without the
												// check, Substring(0, -1) would throw.
												if (likes[0].Length > 0 && likes[0].LastIndexOf('%') == (likes[0].Length - 1))
												{
													likes[0] = likes[0].Substring(0, likes[0].Length - 1);
												}
												op.val += likes[0];
												for (int i = 1; i < likes.Length; i++)
												{
													if (likes[i].IndexOf('%') == 0)
													{
														likes[i] = likes[i].Substring(1);
													}
													if (likes[i].Length > 0 && likes[i].LastIndexOf('%') == (likes[i].Length - 1))
													{
														likes[i] = likes[i].Substring(0, likes[i].Length - 1);
													}
													op.val += ";" + likes[i];
												}
											}
										}
										else
										{
											// For every other predicate on this field, the stored
											// value is passed through
											// StringUtil.ExtractSerializedFieldData before being
											// shown.
											op.val = StringUtil.ExtractSerializedFieldData(op.val);
										}
										serverDfObj.operands.Add(op);
									}
									else if (!String.IsNullOrEmpty(operand))
									{
										serverDfObj.operands.Add(curOperand);
									}
								}
								// DATETIME results were already added one per operand inside the
								// loop, so the aggregate object is added only for other field
								// types.
								if (curSet.FieldType != DataFieldType.DATETIME)
								{
									serverResults.Add(serverDfObj);
								}
							}
						}
					}
				}
				return serverResults;
			}
			catch(Exception ex)
			{
				LogError(ex);
				throw;
			}
		}

		/// <summary>
		/// Create/modify/remove DateTime constraints from the client
		/// </summary>
		/// <param name="reportGuid"></param>
		/// <param name="cmd"></param>
		/// <param name="column"></param>
		/// <param name="predicate"></param>
		/// <param name="nodeID">uid of the Interval object (for modify and delete)</param>
		/// <param name="val"></param>
		/// <returns>returns whether datefilters changed</returns>
		[WebMethod(EnableSession=true)]
		public bool ModifyDateRangeConstraints(string reportGuid, string cmd, string column, string predicate, int nodeID, ClientDateRangeObj dateRangeObj)
		{
			try
			{
				OverallReportParams param = ReportState.Get(reportGuid, Session).Params;

				// "add" and "modify" run the same code. Any other cmd changes nothing but still
				// runs the sync and returns true.
				switch (cmd) {
				case "add":
				case "modify":
					// Only these three columns get the end-of-day fill-in done by
					// clientToServerTranslation.
					if(column == "event_time" || column == "startdate" || column == "enddate")
						clientToServerTranslation(ref dateRangeObj, reportGuid);

					Interval server_obj = new Interval(dateRangeObj, column);
					server_obj.uid = nodeID;
					// Every interval with this uid is removed before the new one is added. After
					// the call exactly one interval carries nodeID, so an "add" with an existing
					// id replaces that interval.
					param.selectedIntervals.RemoveAll((interval) => interval.uid == nodeID);
					param.selectedIntervals.Add(server_obj);

					break;
				case "remove":
					// Removal clears every operand of the column's IN_DATE_RANGE criterion, not
					// only the one for nodeID. The SyncAdvancedDateSetting call below then writes
					// the remaining intervals back.
					CriterionSet cSet = param.criteria.Find(column);
					Criterion crit = cSet.Find(CriterionType.IN_DATE_RANGE);
					crit.ClearOperands();
					param.selectedIntervals.RemoveAll((interval) => interval.uid == nodeID);
					break;
				}
				// This must run after selectedIntervals changes, because report execution reads
				// the criteria rather than the interval list.
				SyncAdvancedDateSetting(reportGuid);
				return true;
			}
			catch(Exception ex)
			{
				LogError(ex);
				throw;
			}
		}
		/// <summary>
		/// Sync the advancedDateRange config table with selectedTimeInternvals
		/// </summary>
		/// <param name="reportGuid"></param>
		private void SyncAdvancedDateSetting(string reportGuid)
		{
			try
			{
				//for (report execution)
				OverallReportParams param = ReportState.Get(reportGuid, Session).Params;

				// ModifyOperand is tried first and AddOperand is used only when no operand with
				// that uid exists. Running the sync again therefore does not duplicate operands.
				// An interval whose column has no criterion set, or no IN_DATE_RANGE criterion, is
				// skipped.
				foreach (Interval interval in param.selectedIntervals)
				{
					//add into criteria
					CriterionSet cSet = param.criteria.Find(interval.ColumnName);
					if (cSet != null)
					{
						Criterion crit = cSet.Find(CriterionType.IN_DATE_RANGE);
						if (crit != null)
						{
							// The operand id is the interval uid and the value is the serialized
							// interval. GetAllConstraints later turns this value back into an
							// Interval with Interval.Deserialize.
							Operand op = new Operand(interval.uid, interval.Serialize());
							if (!crit.ModifyOperand(op.id, op.val))
							{
								crit.AddOperand(op);
							}
						}
					}
				}
			}
			catch(Exception ex)
			{
				LogError(ex);
				throw;
			}
		}

		/// <summary>
		/// Do any data translation for constraint from client to server
		/// </summary>
		/// <param name="inVal"></param>
		private void clientToServerTranslation(ref ClientDateRangeObj inVal, string reportGuid)
		{
			try
			{
				OverallReportParams param = ReportState.Get(reportGuid, Session).Params;
				// With "ENDING", the end is made equal to the start, and the end-of-day step below
				// then applies to that value.
				if (inVal.rangeType == "ENDING") //if start_date == end_date && time range constraint
				{
					//just set end time present to start time. Dont bother hi/low constraints
					inVal.endTimeObj = inVal.startTimeObj;
				}
				// If the end has a date but no time, it is moved to the last second of that day.
				// For example, day D at 00:00 becomes D 23:59:59, which makes the whole end day
				// part of the range.
				if (inVal.endTimeObj.isDateValid && !inVal.endTimeObj.isTimeValid)
				{
					//set end time to 23:59:59 with the same date in clientDateTimeObj
					inVal.endTimeObj.isTimeValid = true;
					inVal.endTimeObj.datetime = inVal.endTimeObj.date;
					inVal.endTimeObj.datetime = inVal.endTimeObj.datetime.AddDays(1).AddSeconds(-1);
					// The time field holds 23:59:59 on the server's current day. timeString is its
					// long-time text in the server's current culture.
					inVal.endTimeObj.time = DateTime.Now.Date.AddDays(1).AddSeconds(-1);
					inVal.endTimeObj.timeString = inVal.endTimeObj.time.ToLongTimeString();
				}
			}
			catch(Exception ex)
			{
				LogError(ex);
				throw;
			}

		}

        /// <summary>
        /// Do any data translation for constraint from server to client
        /// like time zone translation
        /// </summary>
        /// <param name="inVal"></param>
        private void serverToClientTranslation(ref ClientDateRangeObj inVal, string reportGuid)
        {
            try
            {
                OverallReportParams param = ReportState.Get(reportGuid, Session).Params;

                // Each of the six values is shifted from UTC to the report's display zone.
                // SpecifyKind then changes only the Kind flag to Local, not the clock value, so
                // the serializer treats the shifted value as local time.
                inVal.startTimeObj.date = TimeZoneHelper.ConvertUTCToDisplay(param.TimezoneSettings, inVal.startTimeObj.date);
                inVal.startTimeObj.date = System.DateTime.SpecifyKind(inVal.startTimeObj.date, DateTimeKind.Local);
                inVal.startTimeObj.datetime = TimeZoneHelper.ConvertUTCToDisplay(param.TimezoneSettings, inVal.startTimeObj.datetime);
                inVal.startTimeObj.datetime = System.DateTime.SpecifyKind(inVal.startTimeObj.datetime, DateTimeKind.Local);
                inVal.startTimeObj.time = TimeZoneHelper.ConvertUTCToDisplay(param.TimezoneSettings, inVal.startTimeObj.time);
                inVal.startTimeObj.time = System.DateTime.SpecifyKind(inVal.startTimeObj.time, DateTimeKind.Local);

                inVal.endTimeObj.date = TimeZoneHelper.ConvertUTCToDisplay(param.TimezoneSettings, inVal.endTimeObj.date);
                inVal.endTimeObj.date = System.DateTime.SpecifyKind(inVal.endTimeObj.date, DateTimeKind.Local);
                inVal.endTimeObj.datetime = TimeZoneHelper.ConvertUTCToDisplay(param.TimezoneSettings, inVal.endTimeObj.datetime);
                inVal.endTimeObj.datetime = System.DateTime.SpecifyKind(inVal.endTimeObj.datetime, DateTimeKind.Local);
                inVal.endTimeObj.time = TimeZoneHelper.ConvertUTCToDisplay(param.TimezoneSettings, inVal.endTimeObj.time);
                inVal.endTimeObj.time = System.DateTime.SpecifyKind(inVal.endTimeObj.time, DateTimeKind.Local);
            }
            catch (Exception ex)
            {
                LogError(ex);
                throw;
            }
        }

        /// <summary>
        /// Do any data translation for constraint from server to client (DATE ONLY)
        /// 	Date only columns such as _audit['startdate'] and _audit['enddate']
        /// 	are date at the server-side. no need for timezone translation.
        /// </summary>
        /// <param name="inVal"></param>
        private void serverToClientTranslationDateOnly(ref ClientDateRangeObj inVal, string reportGuid)
        {
            try
            {
                OverallReportParams param = ReportState.Get(reportGuid, Session).Params;

                // These values are only relabelled as Local. Their clock values are not shifted.
                inVal.startTimeObj.date = System.DateTime.SpecifyKind(inVal.startTimeObj.date, DateTimeKind.Local);
                inVal.startTimeObj.datetime = System.DateTime.SpecifyKind(inVal.startTimeObj.datetime, DateTimeKind.Local);
                inVal.startTimeObj.time = System.DateTime.SpecifyKind(inVal.startTimeObj.time, DateTimeKind.Local);

                inVal.endTimeObj.date = System.DateTime.SpecifyKind(inVal.endTimeObj.date, DateTimeKind.Local);
                inVal.endTimeObj.datetime = System.DateTime.SpecifyKind(inVal.endTimeObj.datetime, DateTimeKind.Local);
                inVal.endTimeObj.time = System.DateTime.SpecifyKind(inVal.endTimeObj.time, DateTimeKind.Local);
            }
            catch (Exception ex)
            {
                LogError(ex);
                throw;
            }
        }
		/// <summary>
		/// Create/modify/remove constraints from the client
		/// </summary>
		/// <param name="reportGuid"></param>
		/// <param name="cmd"></param>
		/// <param name="column"></param>
		/// <param name="predicate"></param>
		/// <param name="nodeID">uid of the operand (for modify and delete)</param>
		/// <param name="val"></param>
		/// <returns>returns whether datefilters changed</returns>
		[WebMethod(EnableSession=true)]

		public bool ModifyTrusteeConstraints(string reportGuid, string cmd, string column, CriterionType predicate, int nodeID, ClientTrusteeInfoObj[] trusteeInfo, bool escape)
		{
			try
			{
				// The method returns true only when a user list and its criterion were actually
				// changed.
				bool filtersAreDirty = false;
				OverallReportParams param = ReportState.Get(reportGuid, Session).Params;

				// If there is no criterion for this column and predicate, nothing changes and the
				// result is false.
				Criterion crit = param.criteria.FindCriterion(column, predicate);
				if (crit != null)
				{
					List<User> list = null;
					// The positive predicates share param.selectedUsers and the negative ones
					// share param.filteredUsers. Any other predicate leaves list null and the
					// method returns false.
					switch (predicate)
					{
						case CriterionType.LIKE_TRUSTEE:
						case CriterionType.LIKE_NAME:
						case CriterionType.EQUAL_TO_TRUSTEE:
							list = param.selectedUsers;
							break;
						case CriterionType.UNLIKE_TRUSTEE:
						case CriterionType.UNLIKE_NAME:
						case CriterionType.NOT_EQUAL_TO_TRUSTEE:
							list = param.filteredUsers;
							break;
					}
					if(list != null)
					{
						switch (cmd) {
						case "add":
							// A trustee is added only if no user with the same type and the same
							// name (ordinal, case-sensitive Equals) is already listed. The operand
							// is keyed by the new user's id, and "modify" and "remove" later match
							// that id against nodeID.
							foreach(ClientTrusteeInfoObj x in trusteeInfo)
							{
								User user = new User();
								user.name = x.TrusteeName;
								// Only the first character of TrusteeType is read. An unknown
								// letter makes GetUserTypeFromLetter throw, and an empty string
								// throws when indexed.
								user.type = GetUserTypeFromLetter(x.TrusteeType[0]);

								int idx = list.FindIndex(u => (u.type == user.type && u.name.Equals(user.name)));
								if (idx == -1)
								{
									list.Add(user); //overall report param
									filtersAreDirty = true;
									crit.AddOperand(new Operand(user.id, x.TrusteeName, escape));
								}
							}
							break;
						case "modify":
							// Only the first trustee in the array is used for "modify".
							ClientTrusteeInfoObj curTrustee = trusteeInfo[0];

							int idx1 = list.FindIndex(u => u.id == nodeID);
							if (idx1 == -1)
								break;
							list[idx1].name = curTrustee.TrusteeName;
							list[idx1].type = GetUserTypeFromLetter(curTrustee.TrusteeType[0]);
							// The result of ModifyOperand is ignored, so the method reports a
							// change whenever the user was found.
							crit.ModifyOperand(nodeID, curTrustee.TrusteeName);
							filtersAreDirty = true;
							break;
						case "remove":
							int idx2 = list.FindIndex(u => u.id == nodeID);
							if (idx2 != -1)
							{
								list.RemoveAt(idx2);
								crit.RemoveOperand(nodeID);
								filtersAreDirty = true;
							}
							break;
						}
					}
				}
				return filtersAreDirty;
			}
			catch(Exception ex)
			{
				LogError(ex);
				throw;
			}
		}

		/// <summary>
		/// Create/modify/remove trustee-text constraints from the client
		/// </summary>
		/// <param name="reportGuid"></param>
		/// <param name="cmd"></param>
		/// <param name="column"></param>
		/// <param name="predicate"></param>
		/// <param name="nodeID">uid of the operand (for modify and delete)</param>
		/// <param name="val"></param>
		/// <returns>returns whether datefilters changed</returns>
		[WebMethod(EnableSession=true)]
		public bool ModifyTrusteeConstraintsByName(string reportGuid, string cmd, string column, CriterionType predicate, int nodeID, string name, bool escape)
		{
			try
			{
				// The single name is wrapped as a trustee of type 'x' (UNKNOWN). Duplicate
				// checking on "add" therefore only compares it with other UNKNOWN entries.
				ClientTrusteeInfoObj[] clientTrusteeInfoObjArr = new ClientTrusteeInfoObj[1];
				ClientTrusteeInfoObj clientTrusteeInfoObj = new ClientTrusteeInfoObj();
				clientTrusteeInfoObj.TrusteeName = name;
				clientTrusteeInfoObj.TrusteeFullName = "";
				clientTrusteeInfoObj.TrusteeType = "x";
				clientTrusteeInfoObj.TrusteeTypeText = "UNKNOWN";
				clientTrusteeInfoObjArr[0] = clientTrusteeInfoObj;
				return ModifyTrusteeConstraints(reportGuid, cmd, column, predicate, nodeID, clientTrusteeInfoObjArr, escape);
			}
			catch(Exception ex)
			{
				LogError(ex);
				throw;
			}
		}

		/// <summary>
		/// Letters are case-sensitive: lower case is the OBNEVIO type and upper case the DOMAIN
		/// type.
		/// </summary>
		private UserType GetUserTypeFromLetter(char ch)
		{
			try
			{
				// Matching is case-sensitive: lower-case and upper-case letters map to different
				// user and group types, and 'x' maps to UNKNOWN. Any other character throws a
				// localized error, which is logged here and again by the caller.
				switch (ch)
				{
					case 'u':
						return UserType.OBNEVIO_USER;
					case 'g':
						return UserType.OBNEVIO_GROUP;
					case 'U':
						return UserType.DOMAIN_USER;
					case 'G':
						return UserType.DOMAIN_GROUP;
					case 'x':
						return UserType.UNKNOWN;
					default:
						throw new Exception(lString.localize("ERROR_UNEXPECTED_USER_TYPE"));
				}
			}
			catch(Exception ex)
			{
				LogError(ex);
				throw;
			}
		}


		/// <summary>
		/// Create/modify/remove constraints from the client
		/// </summary>
		/// <param name="reportGuid"></param>
		/// <param name="cmd"></param>
		/// <param name="column"></param>
		/// <param name="predicate"></param>
		/// <param name="nodeID">uid of the operand (for modify and delete)</param>
		/// <param name="val"></param>
		/// <returns>returns whether datefilters changed</returns>
		[WebMethod(EnableSession = true)]
		public bool ModifyConstraints(string reportGuid, string cmd, string column, CriterionType predicate, int nodeID, object val, bool escape)
		{
			try
			{
				OverallReportParams param = ReportState.Get(reportGuid, Session).Params;

				// If there is no criterion for this column and predicate, nothing changes and the
				// result is false.
				Criterion crit = param.criteria.FindCriterion(column, predicate);
				if (crit == null)
					return false;

				switch (cmd)
				{
					case "add":
						// Unlike the trustee path, the operand id here is the nodeID sent by the
						// client. A val that is not a string reaches Operand as null through the
						// as cast.
						crit.AddOperand(new Operand(nodeID, val as string, escape));
						return true;
					case "modify":
						// "modify" and "remove" return the criterion's own result. "add" always
						// returns true, and any other cmd returns false.
						return crit.ModifyOperand(nodeID, val as string);
					case "remove":
						return crit.RemoveOperand(nodeID);
				}
				return false;
			}
			catch(Exception ex)
			{
				LogError(ex);
				throw;
			}
		}

		/// <summary>
		/// call by globalization script to acquire all selected columns lfor event grid and preview panel
		/// </summary>
		/// <returns></returns>
		[WebMethod(EnableSession=true)]
		public string[] GetAvailableColumnsForEvents(string reportGuid)
		{
			try
			{
				List<string> fields = new List<string>();
				OverallReportParams param = ReportState.Get(reportGuid, Session).Params;

				// The ids come in the order given by GetAllAvailableColumns and are not
				// de-duplicated.
				foreach (DataField col in param.options.GetAllAvailableColumns())
				{
					fields.Add(col.FieldID);
				}

				return fields.ToArray();
			}
			catch(Exception ex)
			{
				LogError(ex);
				throw;
			}
		}

		[WebMethod(EnableSession=true)]
        public bool SetSelectedTimeChoice(string reportGuid, int choice)
		{
			try
			{
				OverallReportParams param = ReportState.Get(reportGuid, Session).Params;

				// The choice is stored as given, and the method always returns true.
				param.TimezoneSettings.TimezoneDisplayMode = choice;
				return true;
			}
			catch(Exception ex)
			{
				LogError(ex);
				throw;
			}

		}

		/// <summary>
		/// Check to see if js's time zone offset != to server time zone offset
		/// </summary>
		[WebMethod(EnableSession=true)]
		public bool SetBrowserTimezoneOffset(string reportGuid, BrowserTimezoneOffset offset, double currentOffset)
		{
			try
			{
				// The system zones are scanned from the last index down, so the highest-indexed
				// match wins. For example, winterOffset 60 and summerOffset 120 need Bias -60 and
				// DaylightBias -60. A match sets the display mode to the index plus
				// TIMEZONE_SYSTEM_BASE.
				bool bChanged = false;
				OverallReportParams param = ReportState.Get(reportGuid, Session).Params;

				//check system time zone from windows system time zone settings
				for (int i = TimeZoneHelper.SystemTimeZones.Length - 1; i >= 0; i--)
				{
					Crankedup.Support.TimeZoneMgnt.TimeZoneInfo vszi = TimeZoneHelper.SystemTimeZones[i];
					if (vszi.tziStruct.Bias == -offset.winterOffset
						&& vszi.tziStruct.DaylightBias == offset.winterOffset - offset.summerOffset) //-10h, -9h
					{
						//Update time offset data
						bChanged = (param.TimezoneSettings.TimezoneDisplayMode != i + TimezoneSettings.TIMEZONE_SYSTEM_BASE);
						param.TimezoneSettings.TimezoneDisplayMode = i + TimezoneSettings.TIMEZONE_SYSTEM_BASE;
						return bChanged;
					}
				}
				// If no system zone matches, the display mode is left as it is and only the raw
				// browser offset is stored. The return value says whether that offset changed.
				bChanged = param.TimezoneSettings.BrowserTimezoneOffset != currentOffset;
				param.TimezoneSettings.BrowserTimezoneOffset = currentOffset;
				return bChanged;
			}
			catch(Exception ex)
			{
				LogError(ex);
				throw;
			}
		}

		[WebMethod(EnableSession=true)]
        public string GetTZShortLbl(string reportGuid)
        {
            try
            {
                OverallReportParams param = ReportState.Get(reportGuid, Session).Params;
                return TimeZoneHelper.GetTZShortDisplayString(param.TimezoneSettings);
            }
            catch(Exception ex)
            {
                LogError(ex);
                throw;
            }
        }

		[WebMethod(EnableSession = true)]
		public string ShareReport(string reportName)
		{
			try
			{
				// The name is checked against shared reports (third argument true). "EXISTS" stops
				// the share; null means success.
				string userName = AuditCommon.Authentication.Identity.GetUserName(Context);
				if (ReportManager.ReportNameExists(userName, reportName, true))
					return "EXISTS";
				ReportManager.ShareReport(userName, reportName);
				return null;
			}
			catch(Exception ex)
			{
				LogError(ex);
				throw;
			}
		}

		[WebMethod(EnableSession = true)]
		public string RenameReport(string reportPath, string oldName, string newName, bool shared)
		{
			try
			{
				// Return codes: "INVALID" means the new name has a character not allowed in file
				// names, "EXISTS" means the name is taken in the target scope, and null means the
				// rename was done.
				if (newName.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0)
					return "INVALID";
				string userName = AuditCommon.Authentication.Identity.GetUserName(Context);
				if (ReportManager.ReportNameExists(userName, newName, shared))
					return "EXISTS";
				// Only the file name of reportPath, without directory or extension, is used to
				// identify the report.
				ReportManager.RenameReport(userName, Path.GetFileNameWithoutExtension(reportPath), newName, shared);
				return null;
			}
			catch(Exception ex)
			{
				LogError(ex);
				throw;
			}
		}

		[WebMethod(EnableSession = true)]
		public string CheckReportName(string reportName, bool shared)
		{
			try
			{
				// The same checks as RenameReport are made, but nothing is changed.
				if (reportName.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0)
					return "INVALID";
				string userName = AuditCommon.Authentication.Identity.GetUserName(Context);
				if (ReportManager.ReportNameExists(userName, reportName, shared))
					return "EXISTS";
				return null;
			}
			catch(Exception ex)
			{
				LogError(ex);
				throw;
			}
		}
		
		[WebMethod(EnableSession = true)]
		public bool DeleteReport(string reportName, bool shared, string reportPath)
		{
                    try
                    {
                        string userName = AuditCommon.Authentication.Identity.GetUserName(Context);

						// The directory and extension are dropped, so only the bare report name is
						// passed on.
						reportPath = Path.GetFileNameWithoutExtension(reportPath);

						return ReportManager.DeleteReport(reportPath, userName, shared);
                    }
                    catch(Exception ex)
                    {
                        LogError(ex);
                        throw;
                    }
		}

		[WebMethod(EnableSession = true)]
		public bool SaveReport(string reportGuid, string reportName, bool shared)
		{
			try
			{
				OverallReportParams param = ReportState.Get(reportGuid, Session).Params;
				string userName = AuditCommon.Authentication.Identity.GetUserName(Context);
				// The current session parameters are saved under the calling user's name.
				return ReportManager.Save_Report(reportName, shared, param, userName);
			}
			catch(Exception ex)
			{
				LogError(ex);
				throw;
			}
		}

		[WebMethod(EnableSession = true)]
		public void StoreSelectedEvents(string reportGuid, bool IsChecked, string[] IDs)
		{
			try
			{
				OverallReportParams param = ReportState.Get(reportGuid, Session).Params;
				// The column snapshot must be taken before any event flag changes, because the
				// comparison below relies on the old availability.
				List<string> prevColumns = GetCurrentlySelectedColumn(param);

				bool skipFirst = false;
				foreach (string id in IDs)
				{
					foreach (EventGroupOption eventGroup in param.options) //loop 3 types of events
					{
						if (!skipFirst)
						{
							skipFirst = true;
							continue; //bypass audit_common
						}
						foreach (EventOption eventOption in eventGroup.events)
						{
							// Client ids have the form "EventType_" followed by the event type.
							if ((id == "EventType_" + eventOption.et.type))
								eventOption.selected = IsChecked;
						}
					} //end foreach eventOption

				}
				// select all columns from selected event types
				List<string> columns = new List<string>();
				foreach (DataField df in param.options.GetAllAvailableColumns())
				{
					if (!columns.Contains(df.FieldID))
						columns.Add(df.FieldID);
				}

				// select the columns that are originally selected
				foreach (string column in prevColumns)
					columns.Remove(column);
				// columns holds the columns available now, minus prevColumns. For example, before
				// the change A and B are available and only A is selected, so prevColumns = [B].
				// After an event adds C, available = A, B, C and columns = A, C: C is switched on
				// and B stays off.
				param.columnDisplayState.SyncDisplayColWithAvailable(columns);
				param.options.selectAvailableColumns(columns);
			}
			catch(Exception ex)
			{
				LogError(ex);
				throw;
			}

		}
		/// <summary>
		/// store event by name, usually called when the client trigger selection process.
		/// </summary>
		/// <param name="id"></param>
		/// <param name="IsChecked"></param>
		[WebMethod(EnableSession = true)]
		public bool SetSelectedEventByEventName(string reportGuid, bool IsChecked, string curName)
		{
			try
			{
				// Every other event in the groups that are visited is set to false, so the named
				// event becomes the only selection when IsChecked is true.
				return SetSelectedEventByEventName2(reportGuid, IsChecked, curName, false);
			}
			catch(Exception ex)
			{
				LogError(ex);
				throw;
			}

		}
		[WebMethod(EnableSession = true)]
		public bool SelectAllEvents(string reportGuid)
		{
			try
			{
				// Every event is set to true. The return value is true only if some event's name
				// is the empty string.
				return SetSelectedEventByEventName2(reportGuid, true, "", true);
			}
			catch(Exception ex)
			{
				LogError(ex);
				throw;
			}
		}
		
		/// <summary>
		/// The result is the symmetric difference of selected and available columns: selected but
		/// unavailable, plus available but unselected. For example, if A is selected and A and B
		/// are available, the result is [B].
		/// </summary>
		private List<string> GetCurrentlySelectedColumn(OverallReportParams param)
		{
			List<string> prevColumns = new List<string>();
			foreach(DataField eObj in param.options.GetAllSelectedColumns(param.columnDisplayState))
					{
						prevColumns.Add(eObj.FieldID);

					}
			
			foreach (DataField df in param.options.GetAllAvailableColumns())
			{
				if (prevColumns.Contains(df.FieldID))
				{
					prevColumns.Remove(df.FieldID);
				}
				else 
				{
					prevColumns.Add(df.FieldID);
				}
			}
			return prevColumns;
		}
		private bool SetSelectedEventByEventName2(string reportGuid, bool IsChecked, string curName, bool defaultVal)
		{
			try
			{
				//Get Previously selected columns
				OverallReportParams param = ReportState.Get(reportGuid, Session).Params;
				
				List<string> prevColumns = GetCurrentlySelectedColumn(param);
				// The first group in param.options is skipped. Each event in the other groups gets
				// IsChecked if its name matches curName, and defaultVal otherwise.
				bool skipFirst = false;
				bool isCurExisted = false;
				foreach (EventGroupOption eventGroup in param.options) //loop 3 types of events
				{
					if (!skipFirst)
					{
						skipFirst = true;
						continue; //bypass audit_common
					}
					foreach (EventOption eventOption in eventGroup.events)
					{
						if (eventOption.et.name == curName)
						{
							eventOption.selected = IsChecked;
							isCurExisted = true;
						}
						else
						{
							eventOption.selected = defaultVal;
						}
					}
				} //end foreach eventOption

				// select all columns from selected event types
				List<string> columns = new List<string>();
				foreach (DataField df in param.options.GetAllAvailableColumns())
				{
					if (!columns.Contains(df.FieldID))
					columns.Add(df.FieldID);
				}
				
				//select the columns that are originally selected
				foreach (string column in prevColumns)
					columns.Remove(column);
				param.columnDisplayState.SyncDisplayColWithAvailable(columns);
				param.options.selectAvailableColumns(columns);

				// The return value tells whether any event carried curName.
				return isCurExisted;
			}
			catch(Exception ex)
			{
				LogError(ex);
				throw;
			}

		}

		/// <summary>
		/// First the selected flag is set on every group-level option and common column whose
		/// FieldID is in ids. Then the display state is rebuilt from all the flags, not only from
		/// the ids passed in.
		/// </summary>
		[WebMethod(EnableSession = true)]
		/// <summary>
		/// Update all selections in the Edit Columns window back to the server-side
		/// </summary>
		/// <param name="ids"></param>
		/// <param name="display">Whether will display or hide columns</param>
		public void StoreSelectedColumns(string reportGuid, string[] ids, bool display)
		{
			try
			{
				//Update column display in overall report parameters
				OverallReportParams param = ReportState.Get(reportGuid, Session).Params;

				foreach (string id in ids)
				{
					foreach (EventGroupOption EGoption in param.options)
					{
						foreach (ColumnOption ECol in EGoption.options) //loop 3 types of columns
						{
							if (ECol.FieldID == id)
								ECol.selected = display;
						}
						foreach (ColumnOption ECol in EGoption.commons) //loop 3 types of columns
						{
							if (ECol.FieldID == id)
								ECol.selected = display;
						}
					}
				}


				if (display)
				{
					List<string> columns = new List<string>();
					foreach (EventGroupOption EGoption in param.options)
					{
						foreach (ColumnOption ECol in EGoption.options) //loop 3 types of columns
						{
							if (ECol.selected && !columns.Contains(ECol.FieldID))
								columns.Add(ECol.FieldID);
						}
						foreach (ColumnOption ECol in EGoption.commons) //loop 3 types of columns
						{
							if (ECol.selected && !columns.Contains(ECol.FieldID))
								columns.Add(ECol.FieldID);
						}
					}
					// All selected columns are shown in one call. In the hide branch, each
					// unselected column is hidden one by one.
					param.columnDisplayState.ShowColumns(columns.ToArray());
				}
				else
				{
					List<string> columns = new List<string>();
					foreach (EventGroupOption EGoption in param.options)
					{
						foreach (ColumnOption ECol in EGoption.options) //loop 3 types of columns
						{
							if (!ECol.selected && !columns.Contains(ECol.FieldID))
								columns.Add(ECol.FieldID);
						}
						foreach (ColumnOption ECol in EGoption.commons) //loop 3 types of columns
						{
							if (!ECol.selected && !columns.Contains(ECol.FieldID))
								columns.Add(ECol.FieldID);
						}
					}
					foreach (string col in columns)
						param.columnDisplayState.HideColumn(col);
				}
			}
			catch(Exception ex)
			{
				LogError(ex);
				throw;
			}
		}

		/// <summary>
		/// Hide a column in the right-hand Edit panel column list
		/// </summary>
		/// <param name="colName"></param>
		[WebMethod(EnableSession = true)]
		public void HideColumn(string reportGuid, string colToHide)
		{
			try
			{
				OverallReportParams param = ReportState.Get(reportGuid, Session).Params;
				// This clears the flag on group-level options and on each event's ColumnOptions,
				// but not on commons, and then hides the column in the display state.
				foreach (EventGroupOption EG in param.options)
				{
					foreach (ColumnOption CO in EG.options)
					{
						if (CO.FieldID == colToHide)
						{
							CO.selected = false;
						}
					}
					foreach (EventOption EO in EG.events)
					{
						foreach (ColumnOption CO in EO.ColumnOptions)
						{
							if (CO.FieldID == colToHide)
							{
								CO.selected = false;
							}
						}
					}
				}
				param.columnDisplayState.HideColumn(colToHide);
			}
			catch(Exception ex)
			{
				LogError(ex);
				throw;
			}
		}
		
		/// <summary>
		/// Works like HideColumn but in both directions: it sets the flag to show, then shows or
		/// hides the column in the display state.
		/// </summary>
		private void SetColAppearance(OverallReportParams param, string colName, bool show)
		{
			try
			{
				// set selected at the columnOption level for completeness
				foreach (EventGroupOption EG in param.options)
				{
					foreach (ColumnOption CO in EG.options)
					{
						if (CO.FieldID == colName)
						{
							CO.selected = show;
						}
					}
					foreach (EventOption EO in EG.events)
					{
						foreach (ColumnOption CO in EO.ColumnOptions)
						{
							if (CO.FieldID == colName)
							{
								CO.selected = show;
							}
						}
					}
				}

				// set the actual column state
				if (show)
				{
					param.columnDisplayState.ShowColumn(colName);
				}
				else
				{
					param.columnDisplayState.HideColumn(colName);
				}
			}
			catch(Exception ex)
			{
				LogError(ex);
				throw;
			}
		}

		/// <summary>
		/// moves scrColName until it is just before the column tgtColName, which is not moved
		/// </summary>
		/// <param name="colName"></param>
		/// <param name="tgtColName"></param>
		[WebMethod(EnableSession = true)]
		public bool MoveColumn(string reportGuid, string colName, string tgtColName)
		{
			try
			{
				OverallReportParams param = ReportState.Get(reportGuid, Session).Params;
				// The columnDisplayState result is passed straight back to the client.
				return param.columnDisplayState.MoveColumn(colName, tgtColName);
			}
			catch(Exception ex)
			{
				LogError(ex);
				throw;
			}
		}

		[WebMethod(EnableSession = true)]
		public bool MoveColumnByIndex(string reportGuid, string colName, int tgtIndex)
		{
			try
			{
				OverallReportParams param = ReportState.Get(reportGuid, Session).Params;
				return param.columnDisplayState.MoveColumn(colName, tgtIndex);
			}
			catch(Exception ex)
			{
				LogError(ex);
				throw;
			}
		}

		/// <summary>
		/// Mainly for resizing
		/// </summary>
		/// <param name="reportGuid"></param>
		/// <param name="newColOrder"></param>
		[WebMethod(EnableSession = true)]
		public void ReorderColumns(string reportGuid, string[] newColOrder)
		{
			try
			{
				OverallReportParams param = ReportState.Get(reportGuid, Session).Params;
				param.columnDisplayState.ReorderColumns(newColOrder);
			}
			catch(Exception ex)
			{
				LogError(ex);
				throw;
			}
		}

		[WebMethod(EnableSession = true)]
		public bool ResizeColumn(string reportGuid, string colName, int newWidth, int changeInSize)
		{
			try
			{
				OverallReportParams param = ReportState.Get(reportGuid, Session).Params;
				// The stored width is the sum of the two values; for example, 120 and -20 give
				// 100.
				return param.columnDisplayState.SetColumnWidth(colName, newWidth + changeInSize);
			}
			catch(Exception ex)
			{
				LogError(ex);
				throw;
			}
		}

		[WebMethod(EnableSession = true)]
		public void ShowAllSelectedColumns(string reportGuid)
		{
			try
			{
				OverallReportParams param = ReportState.Get(reportGuid, Session).Params;
				// Every group-level option whose field is currently available is selected and
				// shown. The same id can be sent more than once if several groups hold it.
				param.ShowHidden = true;

				List<DataField> availableFields = param.options.GetAllAvailableColumns();
				List<string> columnsToShow = new List<string>();

				//unhide any hidden columns
				foreach (EventGroupOption EG in param.options)
				{
					foreach (ColumnOption CO in EG.options)
					{
						int index = availableFields.FindIndex(df => df.FieldID == CO.FieldID);
						if (index != -1)
						{
							CO.selected = true;
							columnsToShow.Add(CO.FieldID);
						}
					}
				}
				param.columnDisplayState.ShowColumns(columnsToShow.ToArray());
			}
			catch(Exception ex)
			{
				LogError(ex);
				throw;
			}
		}

		[WebMethod(EnableSession = true)]
		public void SetColumnAppearances(string reportGuid, string colsToShow, string colsToHide)
		{
			// Both lists are '|'-separated. Hiding runs first, so an id in both lists ends up
			// shown. The display order then follows colsToShow. Errors here are not logged.
			OverallReportParams param = ReportState.Get(reportGuid, Session).Params;
			foreach (string colToHide in colsToHide.Split('|'))
			{
				SetColAppearance(param, colToHide, false);
			}
			foreach (string colToShow in colsToShow.Split('|'))
			{
				SetColAppearance(param, colToShow, true);
			}

			param.columnDisplayState.ReorderColumns(colsToShow.Split('|'));
		}

		[WebMethod(EnableSession = true)]
		public string getQueryableDataString(string reportGuid)
		{
			try
			{
				OverallReportParams param = ReportState.Get(reportGuid, Session).Params;
				// Builds the string from the current session parameters of this report.
				return QueryableDataCtrl.QueryableDataCtrl.GetQuerableItemsAsString(param);
			}
			catch(Exception ex)
			{
				LogError(ex);
				throw;
			}
		}

		[WebMethod(EnableSession = true)]
		public void SetReportPaneSizes(string reportGuid, int topHeight, int leftWidth, bool topPaneHidden, bool leftPaneHidden)
		{
			try
			{
				ReportUI uiState = ReportUI.GetInstance(reportGuid, Session);
				// A size is stored only when it is positive and its pane is visible, so hiding a
				// pane keeps its last visible size. The hidden flags are always stored.
				if (topHeight > 0 && !topPaneHidden)
					uiState.TopPaneHeight = topHeight;
				if (leftWidth > 0 && !leftPaneHidden)
					uiState.LeftPaneWidth = leftWidth;
				uiState.TopPaneHidden = topPaneHidden;
				uiState.LeftPaneHidden = leftPaneHidden;
			}
			catch(Exception ex)
			{
				LogError(ex);
				throw;
			}
		}

		[WebMethod(EnableSession = true)]
		public ChartDataStructure GetChartData(string reportGuid, string colName, string seriesCol, DateTimeUnit unit, ChartStyle style)
		{
			// The chart is built from the current session parameters. Errors here are not logged.
			OverallReportParams param = ReportState.Get(reportGuid, Session).Params;
			ChartJsRenderer chartRenderer = new ChartJsRenderer();
			return chartRenderer.RenderChart(colName, seriesCol, unit, style, param);
		}

		[WebMethod(EnableSession=true)]
		public void StoreChartPreferences(string reportGuid, string[] preferences)
		{
			try
			{
				OverallReportParams param = ReportState.Get(reportGuid, Session).Params;
				// The array must have at least four entries: x-axis, series, time unit and style.
				// The last two must be integer text; otherwise int.Parse throws and the error is
				// logged and rethrown.
				param.ChartXAxisSelection = preferences[0];
				param.ChartSeriesSelection = preferences[1];
				param.ChartTimeUnitSelection = int.Parse(preferences[2]);
				param.ChartStyleSelection = int.Parse(preferences[3]);
			}
			catch(Exception ex)
			{
				LogError(ex);
				throw;
			}
		}
	}
}
