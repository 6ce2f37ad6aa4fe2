// Stand-in for the distributed processing client SDK: reads an object written with the data contract serializer.
using System.IO;
using System.Runtime.Serialization;
using System.Xml;

namespace Obnevio.DistributedProcessing.Common.Utilities
{
    public static class DataContractSerializerUtility
    {
        public static T Deserialize<T>(string xml)
        {
            using (var reader = XmlReader.Create(new StringReader(xml)))
                return (T)new DataContractSerializer(typeof(T)).ReadObject(reader);
        }
    }
}
