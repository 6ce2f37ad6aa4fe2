/*
 * Represents one report date range as a ClientDateRangeObj, together with the name of the column
 * it filters and a random integer uid. Equality and hashing use only that uid. The start and end
 * properties read the current values of the range's start and end objects. Serialize writes JSON.
 * Deserialize reads JSON and, if that fails, falls back to a '#'-separated text form whose first
 * field selects a RANGE, BEGINNING, ENDING or BYAGE range.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.Script.Serialization;

namespace WebAuditReport
{
    [Serializable]
    public class Interval
    {

        /// <summary>
        /// The value comes from ClientDateTimeObj.curValue and depends on the validity flags, so it
        /// can hold only the date part or only the time part.
        /// </summary>
        public DateTime start
        {
            get
            {
                return dro.startTimeObj.curValue;
            }
        }
        public DateTime end
        {
            get
            {
                return dro.endTimeObj.curValue;
            }
        }


        /// <summary>
        /// Every constructor leaves this non-null, and start and end dereference it without
        /// checking.
        /// </summary>
        public ClientDateRangeObj dro;

        private string m_columnName;
        public String ColumnName { // when no column is specified, we still want a out of box value support for older log format
            get { return m_columnName; }
            set { m_columnName = value; }
        }

        private int m_uid;
        public int uid
        {
            get { return m_uid; }
            set { m_uid = value; }
        }

        public Interval()
        {
            dro = new ClientDateRangeObj();
            // The uid is random for each instance, so two Intervals built from the same range are
            // unequal unless one's uid is set to the other's.
            m_uid = Guid.NewGuid().GetHashCode();
            m_columnName = "event_time";
        }

        /// <summary>
        /// Copies the four range values into a new ClientDateRangeObj. ClientDateTimeObj is a
        /// class, so the start and end objects stay shared with inVal, and later edits to them show
        /// in both.
        /// </summary>
        public Interval(ClientDateRangeObj inVal) : this()
        {
            dro = new ClientDateRangeObj();
            dro.rangeType = inVal.rangeType;
            dro.startTimeObj = inVal.startTimeObj;
            dro.endTimeObj = inVal.endTimeObj;
            dro.ageInDays = inVal.ageInDays;
        }

        public Interval(ClientDateRangeObj inVal, string Column) : this(inVal)
        {
            m_columnName = Column;
        }


        /// <summary>
        /// Range values and column name play no part in equality, so two intervals with identical
        /// ranges still differ unless their uids match.
        /// </summary>
        public override bool Equals(object obj)
        {
            Interval rhs = obj as Interval;
            if (rhs == null)
                return false;
            return rhs.uid == this.uid;
        }

        public override int GetHashCode()
        {
            return this.uid;
        }


        public string Serialize()
        {
            JavaScriptSerializer jss = new JavaScriptSerializer();
            return jss.Serialize(this);
        }

        /// <summary>
        /// Returns the parsed Interval, or null when JSON parsing fails and the text contains no
        /// '#'.
        /// </summary>
        public static Interval Deserialize(String s)
        {
            
            try
            {
                JavaScriptSerializer jss = new JavaScriptSerializer();
                return jss.Deserialize<Interval>(s);
            }
            catch (Exception)
            {
                // In the fallback form, field 0 is the type and one or two value fields follow.
                // Missing fields, unparsable dates or numbers, or an unknown type name throw out
                // of this method.
                if(s.Contains("#")){
                    string[] sVec= s.Split('#');
                    int typeCode=-1;
                    Interval interval=new Interval();
                    DateTime start=DateTime.Now ;
                    DateTime end=DateTime.Now ;
                    if(sVec.Length>0)
                    {
                        try
                        {
                            // Field 0 may be a number such as "3". If it is not, it must be a
                            // DateRangeTypes member name, which is converted to its numeric value.
                            typeCode=int.Parse(sVec[0]);
                        }
                        catch(Exception)
                        {
                            DateRangeTypes type=(DateRangeTypes)Enum.Parse(typeof(DateRangeTypes),sVec[0]);                            
                            typeCode=(int)type;
                        }

                    }


                    // Dates are read with en-US rules, so a field starting "01/02" is month 1, day
                    // 2.
                    System.IFormatProvider culture = new System.Globalization.CultureInfo("en-US", true);
                    // A type code outside 0 to 3 leaves the interval at its defaults: null
                    // rangeType, age 0, and start and end objects with both flags false.
                    switch(typeCode)
                    {
                        // Form "0#<start>#<end>" gives a RANGE. Both flags are set on each end, so
                        // curValue returns the full datetime.
                        case 0:
                                    start = DateTime.Parse(sVec[1], culture);
                                    // SpecifyKind only labels the parsed clock time as UTC; it
                                    // does not shift it by any offset.
                                    start = DateTime.SpecifyKind(start, DateTimeKind.Utc);
                                    end = DateTime.Parse(sVec[2], culture);
                                    end= DateTime.SpecifyKind(end, DateTimeKind.Utc);
                                    interval.dro.rangeType = "RANGE";
                                    interval.dro.ageInDays = 0;
                                    interval.dro.startTimeObj.isDateValid = true;
                                    interval.dro.startTimeObj.isTimeValid = true;
                                    interval.dro.startTimeObj.datetime =start;
                                    interval.dro.startTimeObj.date = start.Date;
                                    interval.dro.startTimeObj.time = start;
                                    interval.dro.endTimeObj.isDateValid = true;
                                    interval.dro.endTimeObj.isTimeValid = true;
                                    interval.dro.endTimeObj.datetime = end;
                                    interval.dro.endTimeObj.date = end.Date;
                                    interval.dro.endTimeObj.time = end;
                                    break;
                        // Form "1#<start>" sets only the start; the end object keeps its flags
                        // false.
                        case 1:

                                    start = DateTime.Parse(sVec[1], culture);
                                    start = DateTime.SpecifyKind(start, DateTimeKind.Utc);
                                    interval.dro.rangeType = "BEGINNING";
                                    interval.dro.ageInDays = 0;
                                    interval.dro.startTimeObj.isDateValid = true;
                                    interval.dro.startTimeObj.isTimeValid = true;
                                    interval.dro.startTimeObj.datetime = start;
                                    interval.dro.startTimeObj.date = start.Date;
                                    interval.dro.startTimeObj.time = start;
                                    break;
                        // Form "2#<end>" sets only the end; the start object keeps its flags
                        // false.
                        case 2:
                                    end = DateTime.Parse(sVec[1],culture );
                                    end= DateTime.SpecifyKind(end, DateTimeKind.Utc);
                                    interval.dro.rangeType = "ENDING";
                                    interval.dro.ageInDays = 0;
                                    interval.dro.endTimeObj.isDateValid = true;
                                    interval.dro.endTimeObj.isTimeValid = true;
                                    interval.dro.endTimeObj.datetime = end;
                                    interval.dro.endTimeObj.date = end.Date;
                                    interval.dro.endTimeObj.time = end;
                                    break;
                        // For example, "3#30" gives BYAGE with ageInDays 30, and start and end
                        // stay unset.
                        case 3:
                                   int age=int.Parse(sVec[1]);
                                   interval.dro.rangeType = "BYAGE";
                                   interval.dro.ageInDays = age;
                                   break;
                        

                    }
                    

                    return interval;



                }
                else
                {
                    return null;
                }
            }
            
        }

    }
}
