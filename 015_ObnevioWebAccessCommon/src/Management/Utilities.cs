/*
 * Converts between repository field types, field formats and their lowercase text keys, and maps a
 * 0–2 column and row grid position to a watermark position. Each text-to-enum method matches the
 * strings its enum-to-text partner produces, but their fallbacks differ, so unrecognized values do
 * not round-trip to themselves.
 */
namespace Obnevio.WebAccess.Common.Management
{
    using System;
    using System.Collections.Generic;

    using Obnevio.RepositoryAccess;

    using RepAccess = Obnevio.RepositoryAccess;

    internal class Utilities
    {
        /// <summary>
        /// Any value not listed returns the literal "Unknow", which GetFieldTypeByText does not
        /// match and turns into String.
        /// </summary>
        public static string GetFieldTypeText(FieldType type)
        {
            switch (type)
            {
                case FieldType.String:
                    return "string";
                case FieldType.List:
                    return "list";
                case FieldType.Number:
                    return "number";
                case FieldType.Long:
                    return "long";
                case FieldType.Short:
                    return "short";
                case FieldType.Date:
                    return "date";
                case FieldType.DateTime:
                    return "datetime";
                case FieldType.Time:
                    return "time";
                case FieldType.Blob:
                    return "blob";
                default:
                    return "Unknow";
            }
        }

        /// <summary>
        /// Matching is case-sensitive, unlike GetFieldFormatFromText: "Date" falls through to
        /// String. A null text matches no case and also yields String.
        /// </summary>
        public static FieldType GetFieldTypeByText(string text)
        {
            switch (text)
            {
                case "string":
                    return FieldType.String;
                case "list":
                    return FieldType.List;
                case "number":
                    return FieldType.Number;
                case "long":
                    return FieldType.Long;
                case "short":
                    return FieldType.Short;
                case "date":
                    return FieldType.Date;
                case "datetime":
                    return FieldType.DateTime;
                case "time":
                    return FieldType.Time;
                case "blob":
                    return FieldType.Blob;
                default:
                    return FieldType.String;
            }
        }

        /// <summary>
        /// Unlisted formats, such as None, give an empty string, which GetFieldFormatFromText maps
        /// back to None.
        /// </summary>
        public static string GetFieldFormatText(FieldFormat format)
        {
            switch (format)
            {
                case FieldFormat.ShortDate:
                    return "shortdate";
                case FieldFormat.LongDate:
                    return "longdate";
                case FieldFormat.ShortDateTime:
                    return "shortdatetime";
                case FieldFormat.LongDateTime:
                    return "longdatetime";
                case FieldFormat.ShortTime:
                    return "shorttime";
                case FieldFormat.LongTime:
                    return "longtime";
                case FieldFormat.Custom:
                    return "custom";
                case FieldFormat.General:
                    return "general";
                case FieldFormat.Currency:
                    return "currency";
                case FieldFormat.Percent:
                    return "percent";
                case FieldFormat.Scientific:
                    return "scientific";
                default:
                    return string.Empty;
            }
        }

        public static FieldFormat GetFieldFormatFromText(string fromatText)
        {
            // Lowercasing first lets "ShortDate" match; a null argument throws
            // NullReferenceException here. ToLower uses the current culture.
            switch (fromatText.ToLower())
            {
                case "custom":
                    return FieldFormat.Custom;
                case "shortdate":
                    return FieldFormat.ShortDate;
                case "longdate":
                    return FieldFormat.LongDate;
                case "shortdatetime":
                    return FieldFormat.ShortDateTime;
                case "longdatetime":
                    return FieldFormat.LongDateTime;
                case "shorttime":
                    return FieldFormat.ShortTime;
                case "longtime":
                    return FieldFormat.LongTime;
                case "general":
                    return FieldFormat.General;
                case "currency":
                    return FieldFormat.Currency;
                case "percent":
                    return FieldFormat.Percent;
                case "scientific":
                    return FieldFormat.Scientific;
                default:
                    // Unknown text, including the empty string, yields None rather than a default
                    // format.
                    return FieldFormat.None;
            }
        }

        /// <summary>
        /// x is the column and y the row, each 0 to 2, counted from the top left: (2, 1) gives
        /// CenterRight and (1, 2) gives BottomCenter.
        /// </summary>
        public static RepAccess.WatermarkPosition GetWaterMarkFromPosition(int xPosition, int yPosition)
        {
            if (xPosition == 0 && yPosition == 0)
            {
                return RepAccess.WatermarkPosition.TopLeft;
            }
            else if (xPosition == 1 && yPosition == 0)
            {
                return RepAccess.WatermarkPosition.TopCenter;
            }
            else if (xPosition == 2 && yPosition == 0)
            {
                return RepAccess.WatermarkPosition.TopRight;
            }
            else if (xPosition == 0 && yPosition == 1)
            {
                return RepAccess.WatermarkPosition.CenterLeft;
            }
            else if (xPosition == 1 && yPosition == 1)
            {
                return RepAccess.WatermarkPosition.Center;
            }
            else if (xPosition == 2 && yPosition == 1)
            {
                return RepAccess.WatermarkPosition.CenterRight;
            }
            else if (xPosition == 0 && yPosition == 2)
            {
                return RepAccess.WatermarkPosition.BottomLeft;
            }
            else if (xPosition == 1 && yPosition == 2)
            {
                return RepAccess.WatermarkPosition.BottomCenter;
            }

            // Reached by (2, 2) and by any pair not matched above, such as (3, 0) or (-1, 1), so
            // out-of-range input gives BottomRight.
            return RepAccess.WatermarkPosition.BottomRight;
        }
    }
}
