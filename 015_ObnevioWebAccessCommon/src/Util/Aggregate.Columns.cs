using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common.Util
{
    public abstract partial class Aggregate
    {
        /// <summary>Whether a system column holds numbers or dates, which the summaries (Max, Min, Sum, Average) work on.</summary>
        public static bool IsAggregatable(SystemColumn column)
        {
            switch (column)
            {
                case SystemColumn.PageCount:
                case SystemColumn.HighestPageNum:
                case SystemColumn.ElectronicSize:
                case SystemColumn.TotalDocumentSize:
                case SystemColumn.FileSize:
                case SystemColumn.VersionNumber:
                case SystemColumn.DocumentSignatureCount:
                case SystemColumn.LinkCount:
                case SystemColumn.PublicLinkCount:
                case SystemColumn.HitCount:
                case SystemColumn.CloseDocCount:
                case SystemColumn.CloseFldCount:
                case SystemColumn.CreationTime:
                case SystemColumn.LastModificationTime:
                case SystemColumn.EdocLastModified:
                case SystemColumn.DateVersioned:
                case SystemColumn.RecycleDate:
                case SystemColumn.EventTime:
                case SystemColumn.CutoffTime:
                case SystemColumn.CutoffElig:
                case SystemColumn.LastReviewTime:
                case SystemColumn.NextReviewTime:
                case SystemColumn.FilingTime:
                case SystemColumn.DispositionTime:
                case SystemColumn.DispositionOpenTime:
                case SystemColumn.DispositionCloseTime:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>Whether a recycle bin column holds numbers or dates.</summary>
        public static bool IsAggregatable(RecycleBinColumn column)
        {
            return column == RecycleBinColumn.DELETEDDATETIME || column == RecycleBinColumn.CREATEDDATETIME
                || column == RecycleBinColumn.PAGECOUNT || column == RecycleBinColumn.FILESIZE;
        }

        /// <summary>Whether a template field of this type holds numbers or dates.</summary>
        public static bool IsAggregatable(FieldType type)
        {
            return type == FieldType.LongInteger || type == FieldType.ShortInteger || type == FieldType.Number
                || type == FieldType.Date || type == FieldType.DateTime;
        }
    }
}
