/*
 * Holds localized label lookups for field types, annotation types and page parts, plus a
 * serializable trustee record. Each lookup is a switch that returns a Resources.LocalizeStrings
 * entry and falls back to UNKNOWN for any value it does not list. AnnotationTypes and PageParts
 * supply fixed arrays of the codes that their matching ToString methods accept, which lets callers
 * fill lists in a stable order.
 */
using System;

namespace WebAuditReport
{
	public static class FieldTypeUtil
	{ 
		/// <summary>
		/// Each member's value is the character code of its letter; for example, PT_NUMBER is 'N'
		/// (78), so casting a one-letter code to PropType gives the member.
		/// </summary>
		public enum PropType : int
		{
			PT_STRING= 'S',
			PT_DATE = 'D',
			PT_DATETIME = 'A',
			PT_TIME = 'T',
			PT_NUMBER = 'N',
			PT_BLOB = 'B',
			PT_LIST = 'L',
			PT_SHORTINT = 'H',
			PT_LONGINT = 'I'
		};
		
        /// <summary>
        /// A value with no case, such as (PropType)'X', returns the UNKNOWN label.
        /// </summary>
        public static String FieldTypeToString(PropType fieldType)
		{
			switch (fieldType)
			{
				case PropType.PT_STRING:
					return Resources.LocalizeStrings.FIELD_TYPE_STRING;
				case PropType.PT_DATE:
					return Resources.LocalizeStrings.FIELD_TYPE_DATE;
				case PropType.PT_DATETIME:
					return Resources.LocalizeStrings.FIELD_TYPE_DATETIME;
				case PropType.PT_TIME:
					return Resources.LocalizeStrings.FIELD_TYPE_TIME;
				case PropType.PT_NUMBER:
					return Resources.LocalizeStrings.FIELD_TYPE_NUMBER;
				case PropType.PT_BLOB:
					return Resources.LocalizeStrings.FIELD_TYPE_BLOB;
				case PropType.PT_LIST:
					return Resources.LocalizeStrings.FIELD_TYPE_LIST;
				case PropType.PT_SHORTINT:
					return Resources.LocalizeStrings.FIELD_TYPE_SHORTINT;
				case PropType.PT_LONGINT:
					return Resources.LocalizeStrings.FIELD_TYPE_LONGINT;
				default:
					return Resources.LocalizeStrings.UNKNOWN;
            }
        }
	}

    public static class AnnotationTypeUtil
    {
        /// <summary>
        /// A new array is built on each get, so a caller that changes its copy affects no other
        /// caller. The array includes ANNO_UNKNOWN, which AnnotationTypeToString has no case for,
        /// so it reaches the default and gets the UNKNOWN label.
        /// </summary>
        public static Int32[] AnnotationTypes
        {
            get { return new int[] { 
                (Int32)AuditRemoting.AnnotationType.ANNO_HIGHLIGHT,
                (Int32)AuditRemoting.AnnotationType.ANNO_BLACKOUT,
                (Int32)AuditRemoting.AnnotationType.ANNO_STRIKEOUT,
                (Int32)AuditRemoting.AnnotationType.ANNO_UNDERLINE,
                (Int32)AuditRemoting.AnnotationType.ANNO_STICKYNOTE,
                (Int32)AuditRemoting.AnnotationType.ANNO_ATTACHMENT,
                (Int32)AuditRemoting.AnnotationType.ANNO_TEXTBOX,
                (Int32)AuditRemoting.AnnotationType.ANNO_BITMAP,
                (Int32)AuditRemoting.AnnotationType.ANNO_LINE,
                (Int32)AuditRemoting.AnnotationType.ANNO_RECTANGLE,
                (Int32)AuditRemoting.AnnotationType.ANNO_POLYGON,
                (Int32)AuditRemoting.AnnotationType.ANNO_CALLOUT,
                (Int32)AuditRemoting.AnnotationType.ANNO_STAMP,
                (Int32)AuditRemoting.AnnotationType.ANNO_FREEHAND,
                (Int32)AuditRemoting.AnnotationType.ANNO_UNKNOWN
                };
            }
        }
        /// <summary>
        /// The int is matched against each enum member cast to Int32, so plain integer codes can be
        /// passed without casting them first.
        /// </summary>
        public static String AnnotationTypeToString(Int32 annotationType)
        {
            switch (annotationType)
            {
                case (Int32)AuditRemoting.AnnotationType.ANNO_HIGHLIGHT:
                    return Resources.LocalizeStrings.AUDIT_TYPE_HIGHLIGHT;
                case (Int32)AuditRemoting.AnnotationType.ANNO_BLACKOUT:
                    return Resources.LocalizeStrings.AUDIT_TYPE_BLACKOUT;
                case (Int32)AuditRemoting.AnnotationType.ANNO_STRIKEOUT:
                    return Resources.LocalizeStrings.AUDIT_TYPE_STRIKEOUT;
                case (Int32)AuditRemoting.AnnotationType.ANNO_UNDERLINE:
                    return Resources.LocalizeStrings.AUDIT_TYPE_UNDERLINE;
                case (Int32)AuditRemoting.AnnotationType.ANNO_STICKYNOTE:
                    return Resources.LocalizeStrings.AUDIT_TYPE_STICKYNOTE;
                case (Int32)AuditRemoting.AnnotationType.ANNO_ATTACHMENT:
                    return Resources.LocalizeStrings.AUDIT_TYPE_ATTACHMENT;
                case (Int32)AuditRemoting.AnnotationType.ANNO_TEXTBOX:
                    return Resources.LocalizeStrings.AUDIT_TYPE_TEXTBOX;
                case (Int32)AuditRemoting.AnnotationType.ANNO_BITMAP:
                    return Resources.LocalizeStrings.AUDIT_TYPE_BITMAP;
                case (Int32)AuditRemoting.AnnotationType.ANNO_LINE:
                    return Resources.LocalizeStrings.AUDIT_TYPE_LINE;
                case (Int32)AuditRemoting.AnnotationType.ANNO_RECTANGLE:
                    return Resources.LocalizeStrings.AUDIT_TYPE_RECTANGLE;
                case (Int32)AuditRemoting.AnnotationType.ANNO_POLYGON:
                    return Resources.LocalizeStrings.AUDIT_TYPE_POLYGON;
                case (Int32)AuditRemoting.AnnotationType.ANNO_CALLOUT:
                    return Resources.LocalizeStrings.AUDIT_TYPE_CALLOUT;
                case (Int32)AuditRemoting.AnnotationType.ANNO_STAMP:
                    return Resources.LocalizeStrings.AUDIT_TYPE_STAMP;
                case (Int32)AuditRemoting.AnnotationType.ANNO_FREEHAND:
                    return Resources.LocalizeStrings.AUDIT_TYPE_FREEHAND;
                default:
                    return Resources.LocalizeStrings.UNKNOWN;
            }
        }
    }

    public static class PagePartUtil
    {
        /// <summary>
        /// A new five-element array is returned on each call, in the order image, text, selection,
        /// thumbnail, annotations.
        /// </summary>
        public static Int32[] PageParts
        {
            get
            {
                return new Int32[]{ 
                    (Int32)AuditRemoting.PageComponent.PAGECOMPONENT_IMAGE,
                    (Int32)AuditRemoting.PageComponent.PAGECOMPONENT_TEXT,
                    (Int32)AuditRemoting.PageComponent.PAGECOMPONENT_SELECTION,
                    (Int32)AuditRemoting.PageComponent.PAGECOMPONENT_THUMBNAIL,
                    (Int32)AuditRemoting.PageComponent.PAGECOMPONENT_ANNOTATIONS
                };
            }
        }

        public static String PagePartToString(Int32 pagePart)
        {
            switch (pagePart)
            {
                case (Int32)AuditRemoting.PageComponent.PAGECOMPONENT_IMAGE:
                    return Resources.LocalizeStrings.PAGE_PART_IMAGE;
                case (Int32)AuditRemoting.PageComponent.PAGECOMPONENT_TEXT:
                    return Resources.LocalizeStrings.PAGE_PART_TEXT;
                // The selection component is labelled with the PAGE_PART_LOCATIONS string.
                case (Int32)AuditRemoting.PageComponent.PAGECOMPONENT_SELECTION:
                    return Resources.LocalizeStrings.PAGE_PART_LOCATIONS;
                case (Int32)AuditRemoting.PageComponent.PAGECOMPONENT_THUMBNAIL:
                    return Resources.LocalizeStrings.PAGE_PART_THUMBNAIL;
                case (Int32)AuditRemoting.PageComponent.PAGECOMPONENT_ANNOTATIONS:
                    return Resources.LocalizeStrings.PAGE_PART_ANNOTATION;
                default:
                    return Resources.LocalizeStrings.UNKNOWN;
            }
        }

    }


    /// <summary>
    /// [Serializable] lets the runtime serializers persist its four public string fields; the class
    /// has no behavior of its own.
    /// </summary>
    [Serializable]
    public class ClientTrusteeInfoObj
    {
		public String TrusteeName;
		public String TrusteeFullName;
		public String TrusteeTypeText;
		public String TrusteeType;
    }
}
