using System;
using System.Collections.Generic;
using LFSO91Lib;

namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>Who besides its creator sees an annotation: the access type and the trustees it names.</summary>
    [Serializable]
    public class AnnotationAccessList
    {
        /// <summary>The list of an annotation not saved yet: no trustees.</summary>
        public static AnnotationAccessList Empty
        {
            get { return new AnnotationAccessList(); }
        }

        public AnnotationAccessList()
        {
        }

        /// <summary>The access list stored with an annotation.</summary>
        public AnnotationAccessList(ILFAnnotation annotation)
        {
            AccessListType = (AnnotationAccessType)Enum.Parse(typeof(AnnotationAccessType), annotation.AccessType.ToString());
            List<AnnotationTrusteeInfo> trustees = new List<AnnotationTrusteeInfo>();
            foreach (ILFSecurableTrustee trustee in annotation.GetAnnotationTrustees())
            {
                trustees.Add(new AnnotationTrusteeInfo { Trustee = trustee.Name });
            }
            AnnotationTrusteeList = trustees.ToArray();
        }

        public AnnotationAccessType AccessListType { get; set; }
        public AnnotationTrusteeInfo[] AnnotationTrusteeList { get; set; }
    }

    /// <summary>The access types of an annotation's list, by the names of the repository's.</summary>
    public enum AnnotationAccessType
    {
        EVERYONEELSEDONT = 1,
    }

    /// <summary>A trustee named in an annotation's access list ("\\EVERYONE" for Everyone).</summary>
    [Serializable]
    public class AnnotationTrusteeInfo
    {
        public string Trustee { get; set; }
    }
}
