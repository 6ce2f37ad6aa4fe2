using System;

namespace Obnevio.WebAccess.Common.Searches
{
    /// <summary>
    /// A user-defined quick search; Guid is always a parseable GUID string after construction
    /// through the public constructors.
    /// </summary>
    public class CustomQuickSearchData
    {
        public String Name;
        public String Data;
        public Boolean IsChecked;        
        public String Guid;
        public Boolean IsEveryone;

        /// <summary>
        /// Constructor for CustomQuickSearchData
        /// </summary>
        /// <param name="n">name of custom quick search</param>
        /// <param name="d">data of custom quick search</param>
        /// <param name="c">whether the custom quick is checked or not</param>
        public CustomQuickSearchData(String n, String d, Boolean c, Boolean isEveryone) : this(n, d, System.Guid.NewGuid().ToString(), c, isEveryone) { }   //generate a random Guid for the object

        /// <summary>
        /// Constructor for CustomQuickSearchData
        /// </summary>
        /// <param name="n">name of custom quick search</param>
        /// <param name="d">data of custom quick search</param>
        /// <param name="c">whether the custom quick is checked or not</param>
        public CustomQuickSearchData(String n, String d, String guid, Boolean c, Boolean isEveryone)
        {
            Name = n;
            // An empty d is replaced by "%(SearchTerm)"; a null d throws NullReferenceException.
            if (d.Length == 0) Data = "%(SearchTerm)";   //default data value is "%(SearchTerm)"
            else Data = d;
            Guid alias;
            //validate the input GUID
            if (System.Guid.TryParse(guid, out alias)) Guid = guid;
            else Guid = System.Guid.NewGuid().ToString();
            IsChecked = c;
            IsEveryone = isEveryone;
        }

        /// <summary>
        /// Lets a serializer create an instance, which skips the checks above.
        /// </summary>
        private CustomQuickSearchData()
        {
        }
    }
}
