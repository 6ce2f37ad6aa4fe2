using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Web;
using System.Web.Script.Serialization;

namespace Obnevio.WebAccess.WebStorage
{
    /// <summary>
    /// Binary serialization goes through the ISerializable pair below, so the list is stored as one
    /// JSON string under "List" and the elements of T never need to be marked serializable
    /// themselves.
    /// </summary>
    [Serializable]
    public class SerializedList<T> : ISerializable
    {
        // class member variable
        public List<T> m_List = new List<T>();

        // Constructor
        public SerializedList() { }

        // SerializationInfo object holds all the 
        //  serializable information for an object
        // StreamingContext object contains 
        //  caller-specified serialization details
        protected SerializedList(SerializationInfo info, StreamingContext context)
        {
            // Reads back the "List" entry written by GetObjectData; both sides must use the same
            // key.
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            string jsonString = (string) info.GetValue("List", typeof (string));
            m_List = serializer.Deserialize<List<T>>(jsonString);
        }

        // GetObjectData stores the member list as a JSON string 
        //  in the SerializationInfo object 
        //  and associates it with the defined name.
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            // The JSON is built when the object is serialized, so later changes to m_List are not
            // captured.
            info.AddValue("List", serializer.Serialize(m_List));
        }
    }

}
