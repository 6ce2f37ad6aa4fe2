/*
 * Static helpers that move annotation data between page annotation objects, a per-session store of
 * pending edits, and the flat info objects sent to the client. Client edits arrive as property and
 * value strings through RegisterChildChange, which types them and files them under a page-prefixed
 * annotation key. GetAnnotationInfo reads an annotation, or the user's defaults for an "ann_" id,
 * and lays those pending values over it. SaveAnnotationChanges later locks the session and replays
 * each queued change for one page through ApplyAnnotationChanges and the per-type Update methods,
 * then commits the page and drops the applied keys. The Get*Info and LoadAnnotationType* methods
 * build the read side and convert coordinates between stored and display DPI, while the
 * GetDefault* methods and SaveDefaults read and write per-user default attributes as "RGB(...)"
 * strings.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using LFSO91Lib;
using Obnevio.WebAccess.Common.UserSettings;
using Web.Util;
using Obnevio.WebAccess.Resources;
using Obnevio.WebAccess.Common;

namespace Obnevio.WebAccess.Common.Util
{
    public partial class AnnotationUtil
    {
        /// <summary>
        /// Divisor applied to a client text size before it is stored on callout and textbox
        /// annotations. At 1 the size is stored unchanged, and 1 is also the value stored when the
        /// client sends zero or less.
        /// </summary>
        public const int TEXT_SIZE_FACTOR = 1;
        /// <summary>
        /// Point size that FillInfoFromObject reports when a callout or textbox has a stored
        /// TextSize of zero or less, so the client always receives a positive size.
        /// </summary>
        public const int TEXT_SIZE_BASE_PT = 12;

        /// <summary>
        /// Passes version 0 to the full overload; which page set version 0 selects is decided by
        /// session.GetPages.
        /// </summary>
        public static CachedAnnotationInfo GetAnnotationInfo(string db, int docid, int pagenum, string annid, WebAccessSession session)
        {
            return AnnotationUtil.GetAnnotationInfo(db, docid, 0, pagenum, annid, session);
        }

        /// <summary>
        /// Builds the editable view of one annotation. Existing annotations are read from the page
        /// object, new ones start from the user's defaults, and in both cases the pending session
        /// changes are laid over the result last, so the client sees its own unsaved edits.
        /// </summary>
        public static CachedAnnotationInfo GetAnnotationInfo(string db, int docid, int version, int pagenum, string annid, WebAccessSession session)
        {
            CachedAnnotationInfo info = new CachedAnnotationInfo();
            info.FileName = null;
            info.FileType = null;
            // The cache key is the page number, an underscore and the annotation id: page 2 with
            // id "57" gives "2_57", and page 2 with "ann_3" gives "2_ann_3". The save methods
            // split this key to find the page and rejoin the rest as the id.
            info.annid = pagenum.ToString() + '_' + annid.ToString();
            // Ids that start with "ann_" belong to annotations queued in this session that have no
            // server object yet, so they cannot be fetched with GetAnnotationByID, which takes a
            // numeric id.
            if (!annid.StartsWith("ann_"))
            {
                info.IsNew = false;
                LFDocumentPages pages = session.GetPages(db, docid, version);

                LFPage page = pages[pagenum];
                // int.Parse throws FormatException for a non-numeric id that does not start with
                // "ann_".
                ILFAnnotation annobj = (ILFAnnotation)page.GetAnnotationByID(int.Parse(annid));
                FillInfoFromObject(info, annobj);

            }
            else {
                // For a new annotation the session change set is the only source of data, and its
                // "Create" entry holds the annotation type number.
                System.Collections.Generic.IDictionary<string, object> mChanges = null;
                mChanges = session.OpenEntries.GetChildChanges(db, docid, info.annid);

                // Without a "Create" entry the info keeps only its constructor values plus
                // whatever FillInfoFromCache copies afterwards.
                if (mChanges != null && mChanges.ContainsKey("Create"))
                {
                    //continue to build CachedAnnotation info based on session stored inforamtion
                    Repository repo = session.ConnectionManager.GetRepositoryByNameEx(db);
                    // The creator of a new annotation is taken to be the user name on the current
                    // repository connection.
                    info.CreatorName = repo.Conn.UserName;
                    // GetAnnotationDefaults turns the queued type number into a per-type default
                    // object, and FillInDefaults copies its colors, opacity, style and direction
                    // onto info.
                    FillInDefaults(session, db, info, AnnotationUtil.GetAnnotationDefaults(repo.DB, (int) mChanges["Create"]));
                }
                info.IsNew = true;
                // A new annotation starts with an empty access list. A cached
                // "AnnotationAccessList" entry can still replace it in FillInfoFromCache.
                info.AnnotationAccessList = AnnotationAccessList.Empty;
            }

            //set annotation info fields based on what was set in cache
            FillInfoFromCache(info, db, docid, session);
            return info;
        }


        /// <summary>
        /// Copies defaults onto the info of a new annotation. The protection flags come from the
        /// user's DefaultAnnotationState setting, and the styling comes from the per-type default
        /// object mai.
        /// </summary>
        protected static void FillInDefaults(WebAccessSession session, string db, CachedAnnotationInfo info, MoreAnnotationInfo mai)
        {
            // A null session skips the protection defaults and leaves IsPrivate and Protected at
            // their current values.
            if (session != null)
            {
                LFDatabase lfDb = session.ConnectionManager.GetRepositoryByName(db);
                UserSettings.UserSettings uSettings = session.ConnectionManager.GetUserSettings(lfDb);
                // "1" makes the annotation private, "2" makes it protected, and any other value,
                // including a missing one, turns both off. setAnnProtectionLevel applies the same
                // mapping to server objects.
                string annotationState = uSettings["[SETTINGS]DefaultAnnotationState"];
                if (string.Equals(annotationState, "1"))//private
                {
                    info.IsPrivate = true;
                    info.Protected = false;
                }
                else if (string.Equals(annotationState, "2"))//protected
                {
                    info.IsPrivate = false;
                    info.Protected = true;

                }
                else
                {
                    info.IsPrivate = false;
                    info.Protected = false;
                }

            }

            // The switch compares the exact runtime class name, so a subclass of one of these info
            // types matches no case. A type without a case, such as attachment, gets only the
            // protection flags set above.
            switch (mai.GetType().Name) {
                case "BitmapAnnotationInfo":
                    info.Opacity = ((BitmapAnnotationInfo)mai).Opacity;
                    break;
                case "BlockAnnotationInfo":
                    // Block defaults carry a single color, which becomes both the fill and the
                    // line color of the info, and their direction becomes Rotation.
                    info.FillColor = ((BlockAnnotationInfo)mai).Color;
                    info.LineColor = ((BlockAnnotationInfo)mai).Color;
                    info.Rotation = ((BlockAnnotationInfo)mai).Direction;
                    break;
                case "CalloutAnnotationInfo":
                    info.FillColor = ((CalloutAnnotationInfo)mai).FillColor;
                    info.LineColor = ((CalloutAnnotationInfo)mai).LineColor;
                    info.Opacity = ((CalloutAnnotationInfo)mai).Opacity;
                    info.Thickness = ((CalloutAnnotationInfo)mai).Thickness;
                    info.LineStyle = ((CalloutAnnotationInfo)mai).LineStyle;
                    info.FocusArrow = ((CalloutAnnotationInfo)mai).FocusStyle;
                    info.Rotation = ((CalloutAnnotationInfo)mai).Direction;
                    break;
                case "LineAnnotationInfo":
                    info.FillColor = ((LineAnnotationInfo)mai).FillColor;
                    info.Opacity = ((LineAnnotationInfo)mai).Opacity;
                    info.LineColor = ((LineAnnotationInfo)mai).Color;
                    info.Thickness = ((LineAnnotationInfo)mai).Thickness;
                    info.LineStyle = ((LineAnnotationInfo)mai).LineStyle;
                    info.BeginArrow = ((LineAnnotationInfo)mai).BeginStyle;
                    info.EndArrow = ((LineAnnotationInfo)mai).EndStyle;
                    break;
                case "RectangleAnnotationInfo":
                    info.FillColor = ((RectangleAnnotationInfo)mai).FillColor;
                    info.LineColor = ((RectangleAnnotationInfo)mai).LineColor;
                    info.Opacity = ((RectangleAnnotationInfo)mai).Opacity;
                    info.Thickness = ((RectangleAnnotationInfo)mai).Thickness;
                    info.LineStyle = ((RectangleAnnotationInfo)mai).LineStyle;
                    break;
                case "StampAnnotationInfo":
                    info.Opacity = ((StampAnnotationInfo)mai).Opacity;
                    info.FillColor = ((StampAnnotationInfo)mai).Color;
                    break;
                case "TextboxAnnotationInfo":
                    info.FillColor = ((TextboxAnnotationInfo)mai).FillColor;
                    info.LineColor = ((TextboxAnnotationInfo)mai).LineColor;
                    info.Opacity = ((TextboxAnnotationInfo)mai).Opacity;
                    info.Thickness = ((TextboxAnnotationInfo)mai).Thickness;
                    info.LineStyle = ((TextboxAnnotationInfo)mai).LineStyle;
                    info.Rotation = ((TextboxAnnotationInfo)mai).Direction;
                    break;
                case "VectorAnnotationInfo":
                    info.Opacity = ((VectorAnnotationInfo)mai).Opacity;
                    info.Thickness = ((VectorAnnotationInfo)mai).Thickness;
                    info.LineStyle = ((VectorAnnotationInfo)mai).LineStyle;
                    info.LineColor = ((VectorAnnotationInfo)mai).Color;
                    info.FillColor = ((VectorAnnotationInfo)mai).FillColor;
                    break;
                case "StickyNoteAnnotationInfo":
                    info.FillColor = ((StickyNoteAnnotationInfo)mai).Color;
                    break;
                case "AttachmentAnnotationInfo":
                    break;

            }
        }

        /// <summary>
        /// Copies the stored properties of an existing annotation onto info. The common fields are
        /// set for every type, and the switch then casts to the interface that the annotation's
        /// Type implies and adds that interface's fields.
        /// </summary>
        protected static void FillInfoFromObject(CachedAnnotationInfo info, ILFAnnotation annobj)
        {
            info.Type = annobj.Type;
            info.Comment = annobj.Comment;
            info.CreatorName = annobj.CreatorName;
            // Created and LastModified are passed on as DateTime.ToString text, formatted with the
            // current culture.
            info.Created = annobj.Created.ToString();

            info.LastModified = annobj.LastModified.ToString();
            info.IsPrivate = annobj.IsPrivate;
            info.Protected = annobj.Protected;
            info.AnnotationAccessList = new AnnotationAccessList(annobj);

            // A type without a case, such as GENERIC, keeps only the common fields set above.
            switch (annobj.Type)
            {
                case Annotation_Type.ATTACHMENTANN:
                    ILFAttachmentAnnotation annoAtt = (ILFAttachmentAnnotation)annobj;
                    info.FileName = annoAtt.Filename;
                    info.FileType = annoAtt.MimeType;
                    break;
                case Annotation_Type.BITMAPANN:
                    ILFBitmapAnnotation annoBMP = (ILFBitmapAnnotation)annobj;
                    info.Opacity = annoBMP.Opacity;
                    info.Rotation = (int)annoBMP.Rotation;
                    break;

                case Annotation_Type.STICKYNOTEANN:
                    ILFStickyNote annoStickyNote = (ILFStickyNote)annobj;
                    // Colors are read as unsigned values. Convert.ToInt32 throws OverflowException
                    // for a value above int.MaxValue, while the plain (int) casts used for some
                    // types in this switch do not throw.
                    info.FillColor = Convert.ToInt32(annoStickyNote.Color);
                    info.Text = annoStickyNote.Text;
                    info.KeepHistory = annoStickyNote.KeepHistory;
                    break;
                case Annotation_Type.STAMPANN:
                    ILFStampAnnotation annoStamp = (ILFStampAnnotation)annobj;
                    info.FillColor = Convert.ToInt32(annoStamp.Color);
                    info.Opacity = annoStamp.Opacity;
                    info.Rotation = (int)annoStamp.Rotation;
                    break;
                // Redaction and highlight carry their color in FillColor, while strike and
                // underline carry it in LineColor. SaveDefaults reads the same fields back for
                // these types.
                case Annotation_Type.REDACTANN:
                case Annotation_Type.HIGHLIGHTANN:
                    ILFLinkedAnnotation annoBlock = (ILFLinkedAnnotation)annobj;
                    info.FillColor = Convert.ToInt32(annoBlock.Color);
                    break;
                case Annotation_Type.STRIKEANN:
                case Annotation_Type.UNDERLINEANN:
                    ILFLinkedAnnotation annoStrike = (ILFLinkedAnnotation)annobj;
                    info.LineColor = Convert.ToInt32(annoStrike.Color);
                    // Direction is stored as an enum value that the code multiplies by 90 to get
                    // degrees, so 1 gives 90 and 3 gives 270. The Update methods divide by 90 to
                    // go back.
                    info.Direction = ((int)annoStrike.Direction * 90);
                    break;
                case Annotation_Type.CALLOUTANN:
                    ILFCalloutAnnotation annoCallout = (ILFCalloutAnnotation)annobj;
                    info.Opacity = annoCallout.Opacity;
                    info.FillColor = (int)annoCallout.FillColor;
                    info.LineColor = Convert.ToInt32(annoCallout.LineColor);
                    info.LineStyle = (int)annoCallout.LineStyle;
                    info.Thickness = annoCallout.Thickness;
                    info.FocusArrow = (int)annoCallout.FocusStyle;
                    info.Text = annoCallout.Text;
                    info.Direction = ((int)annoCallout.Direction * 90);
                    // A stored size of zero or less is reported as TEXT_SIZE_BASE_PT, which is 12,
                    // so the client never sees a zero size.
                    info.TextSize = annoCallout.TextSize > 0 ? annoCallout.TextSize : TEXT_SIZE_BASE_PT;
                    break;
                case Annotation_Type.LINEANN:
                    ILFLineAnnotation annoLine = (ILFLineAnnotation)annobj;
                    info.Opacity = annoLine.Opacity;
                    // A line keeps its second color in EndColor. That color travels to the client
                    // as FillColor and comes back through the "FillColor" change in
                    // UpdateLineAnnotation.
                    info.FillColor = Convert.ToInt32(annoLine.EndColor);
                    info.LineColor = Convert.ToInt32(annoLine.Color);
                    info.LineStyle = (int)annoLine.LineStyle;
                    info.Thickness = annoLine.Thickness;
                    info.BeginArrow = (int)annoLine.BeginStyle;
                    info.EndArrow = (int)annoLine.EndStyle;
                    break;
                case Annotation_Type.RECTANGLEANN:
                    ILFRectangleAnnotation annoRectangle = (ILFRectangleAnnotation)annobj;
                    info.Opacity = annoRectangle.Opacity;
                    info.FillColor = (int)annoRectangle.FillColor;
                    info.LineColor = Convert.ToInt32(annoRectangle.LineColor);
                    info.LineStyle = Convert.ToInt32(annoRectangle.LineStyle);
                    info.Thickness = annoRectangle.Thickness;
                    info.BoxStyle = (int)annoRectangle.BoxStyle;
                    break;
                case Annotation_Type.TEXTBOXANN:
                    ILFTextboxAnnotation annoTextBox = (ILFTextboxAnnotation)annobj;
                    info.Opacity = annoTextBox.Opacity;
                    info.FillColor = (int)annoTextBox.FillColor;
                    info.LineColor = Convert.ToInt32(annoTextBox.LineColor);
                    info.LineStyle = (int)annoTextBox.LineStyle;
                    info.Thickness = annoTextBox.Thickness;
                    info.Text = annoTextBox.Text;
                    info.Direction = ((int)annoTextBox.Direction * 90);
                    info.TextSize = annoTextBox.TextSize > 0 ? annoTextBox.TextSize : TEXT_SIZE_BASE_PT;
                    break;
                case Annotation_Type.POLYGONANN:
                case Annotation_Type.FREEHANDANN:
                    ILFVectorAnnotation annoVector = (ILFVectorAnnotation)annobj;
                    info.Opacity = annoVector.Opacity;
                    info.LineColor = Convert.ToInt32(annoVector.Color);
                    info.LineStyle = (int)annoVector.LineStyle;
                    info.Thickness = annoVector.Thickness;
                    // Fill style FS_NONE is reported as FillColor -1. UpdateVectorAnnotation reads
                    // any negative FillColor as "no fill" when the value comes back.
                    if (annoVector.FillStyle == Fill_Style.FS_NONE)
                    {
                        info.FillColor = -1;
                    }
                    else
                    {
                        info.FillColor = Convert.ToInt32(annoVector.FillColor);
                    }
                    break;

            }
        }

        /// <summary>
        /// Lays pending edits from the session change set over info. Only keys that are present are
        /// copied, so each field keeps its page or default value unless the client changed it since
        /// the last save.
        /// </summary>
        protected static void FillInfoFromCache(CachedAnnotationInfo info, string db, int docid, WebAccessSession session)
        {
            // Uses the same page-prefixed key that GetAnnotationInfo built. The result is null
            // when nothing is pending for this annotation, and then info is returned as it is.
            System.Collections.Generic.IDictionary<string, object> mChanges = session.OpenEntries.GetChildChanges(db, docid, info.annid);
            if (mChanges != null)
            {
                // The casts expect the types RegisterChildChange stores: strings for the text
                // properties, bools for IsPrivate, Protected and KeepHistory, and ints for the
                // rest. A value of any other type makes the cast throw InvalidCastException.
                if (mChanges.ContainsKey("Comment")) info.Comment = (string)mChanges["Comment"];
                if (mChanges.ContainsKey("IsPrivate")) info.IsPrivate = (bool)mChanges["IsPrivate"];
                if (mChanges.ContainsKey("Protected")) info.Protected = (bool)mChanges["Protected"];
                // For a new annotation "Create" holds the type number that RegisterChildChange
                // parsed as an int, and it becomes info.Type here.
                if (mChanges.ContainsKey("Create")) info.Type = (Annotation_Type)mChanges["Create"];
                if (mChanges.ContainsKey("Text")) info.Text = (string)mChanges["Text"];
                if (mChanges.ContainsKey("Opacity")) info.Opacity = (int)mChanges["Opacity"];
                if (mChanges.ContainsKey("Rotation")) info.Rotation = (int)mChanges["Rotation"];
                if (mChanges.ContainsKey("Direction")) info.Direction = (int)mChanges["Direction"];
                if (mChanges.ContainsKey("FillColor")) info.FillColor = (int)mChanges["FillColor"];
                if (mChanges.ContainsKey("LineColor")) info.LineColor = (int)mChanges["LineColor"];
                if (mChanges.ContainsKey("Thickness")) info.Thickness = (int)mChanges["Thickness"];
                if (mChanges.ContainsKey("LineStyle")) info.LineStyle = (int)mChanges["LineStyle"];
                if (mChanges.ContainsKey("BoxStyle")) info.BoxStyle = (int)mChanges["BoxStyle"];
                if (mChanges.ContainsKey("FocusStyle")) info.FocusArrow = (int)mChanges["FocusStyle"];
                if (mChanges.ContainsKey("BeginStyle")) info.BeginArrow = (int)mChanges["BeginStyle"];
                // "BeginStyle" and "BeginArrow" both set BeginArrow. When both are cached, the
                // later assignment wins, so "BeginArrow" takes precedence. The End pair below
                // works the same way.
                if (mChanges.ContainsKey("BeginArrow")) info.BeginArrow = (int)mChanges["BeginArrow"];
                if (mChanges.ContainsKey("EndStyle")) info.EndArrow = (int)mChanges["EndStyle"];
                if (mChanges.ContainsKey("EndArrow")) info.EndArrow = (int)mChanges["EndArrow"];
                if (mChanges.ContainsKey("KeepHistory")) info.KeepHistory = (bool)mChanges["KeepHistory"];

                if (mChanges.ContainsKey("Filename")) info.FileName = (string)mChanges["Filename"];
                if (mChanges.ContainsKey("MimeType")) info.FileType = (string)mChanges["MimeType"];
                if (mChanges.ContainsKey("TextSize")) info.TextSize = (int)mChanges["TextSize"];
                // The access list is cached as an AnnotationAccessList object rather than text, so
                // it is cast back directly.
                if (mChanges.ContainsKey("AnnotationAccessList")) info.AnnotationAccessList = (AnnotationAccessList)mChanges["AnnotationAccessList"];
            }
        }

        /// <summary>
        /// Turns a packed color into the "RGB(r,g,b)" text stored in default attributes, with red
        /// in the lowest byte. For 65535: R = 255, then (65535 - 255) / 256 gives 255 for G, then B
        /// is 0, which yields "RGB(255,255,0)". ConvertRGBtoInteger reverses this.
        /// </summary>
        private static string ConvertIntToRGB(int color)
        {
            // -1 is the no-color marker and becomes "(none)", which ConvertRGBtoInteger maps back
            // to -1.
            if (color == -1)
            {
                return "(none)";
            }
            int val = color;
            int R = val % 256;
            val = (val - R) / 256;
            int G = val % 256;
            val = (val - G) / 256;
            int B = val;
            return "RGB(" + R.ToString() + "," + G.ToString() + "," + B.ToString() + ")";

        }

        /// <summary>
        /// Saves the annotation's current styling as the user's defaults for its type. It writes
        /// attributes on the trustee of the repository connection and commits them all with one
        /// Update at the end.
        /// </summary>
        public static void SaveDefaults(CachedAnnotationInfo info, WebAccessSession session, string database)
        {
            ConnectionManager conmgr = session.ConnectionManager;
            Repository cur = conmgr.GetRepositoryByNameEx(database);
            LFConnection conn = cur.Conn;
            ILFSecurableTrustee user = (ILFSecurableTrustee)conn.Trustee;

            // Several types share attribute names, so saving one type changes the defaults another
            // type reads. Callout, rectangle and textbox all write RectAnnFillColor,
            // RectAnnLineColor, RectAnnLineWidth and RectAnnOpacity. Freehand and polygon write
            // LineAnnColor, LineAnnWidth and LineAnnOpacity, which line defaults also read. Bitmap
            // and attachment have no case and write nothing before Update.
            switch (info.Type)
            {
                case Annotation_Type.STICKYNOTEANN:
                    user.set_Attribute("[DEFAULTS]StickyNoteColor", ConvertIntToRGB(info.FillColor));
                    break;
                case Annotation_Type.STAMPANN:
                    user.set_Attribute("[DEFAULTS]StampAnnColor", ConvertIntToRGB(info.FillColor));
                    user.set_Attribute("[DEFAULTS]StampAnnOpacity", info.Opacity.ToString());
                    break;
                case Annotation_Type.REDACTANN:
                    user.set_Attribute("[DEFAULTS]RedactionColor", ConvertIntToRGB(info.FillColor));
                    break;
                case Annotation_Type.HIGHLIGHTANN:
                    user.set_Attribute("[DEFAULTS]HighlightColor", ConvertIntToRGB(info.FillColor));
                    break;
                case Annotation_Type.STRIKEANN:
                case Annotation_Type.UNDERLINEANN:
                    user.set_Attribute("[DEFAULTS]StrikeUnderColor", ConvertIntToRGB(info.LineColor));
                    break;
                case Annotation_Type.CALLOUTANN:
                    user.set_Attribute("[DEFAULTS]RectAnnFillColor", ConvertIntToRGB(info.FillColor));
                    user.set_Attribute("[DEFAULTS]RectAnnLineColor", ConvertIntToRGB(info.LineColor));
                    // The callout writes its line style under LineAnnStyle. Both
                    // GetDefaultCalloutAnnotationInfo and GetDefaultLineAnnotationInfo read that
                    // key.
                    user.set_Attribute("[DEFAULTS]LineAnnStyle", info.LineStyle.ToString());
                    user.set_Attribute("[DEFAULTS]RectAnnLineWidth", info.Thickness.ToString());
                    user.set_Attribute("[DEFAULTS]RectAnnOpacity", info.Opacity.ToString());
                    user.set_Attribute("[DEFAULTS]CalloutHeadStyle", info.FocusArrow.ToString());
                    break;
                case Annotation_Type.LINEANN:
                    // BeginArrow and EndArrow are saved as head and tail.
                    // GetDefaultLineAnnotationInfo reads them back into BeginStyle and EndStyle.
                    user.set_Attribute("[DEFAULTS]LineAnnHead", info.BeginArrow.ToString());
                    user.set_Attribute("[DEFAULTS]LineAnnTail", info.EndArrow.ToString());
                    user.set_Attribute("[DEFAULTS]LineAnnColor", ConvertIntToRGB(info.LineColor));
                    user.set_Attribute("[DEFAULTS]LineAnnStyle", info.LineStyle.ToString());
                    // The line's end color travels in FillColor and is saved under
                    // LineAnnEndColor.
                    user.set_Attribute("[DEFAULTS]LineAnnEndColor", ConvertIntToRGB(info.FillColor));
                    user.set_Attribute("[DEFAULTS]LineAnnWidth", info.Thickness.ToString());
                    user.set_Attribute("[DEFAULTS]LineAnnOpacity", info.Opacity.ToString());
                    break;
                case Annotation_Type.RECTANGLEANN:
                    user.set_Attribute("[DEFAULTS]RectAnnFillColor", ConvertIntToRGB(info.FillColor));
                    user.set_Attribute("[DEFAULTS]RectAnnLineStyle", info.LineStyle.ToString());
                    user.set_Attribute("[DEFAULTS]RectAnnLineWidth", info.Thickness.ToString());
                    user.set_Attribute("[DEFAULTS]RectAnnLineColor", ConvertIntToRGB(info.LineColor));
                    user.set_Attribute("[DEFAULTS]RectAnnOpacity", info.Opacity.ToString());
                    break;
                case Annotation_Type.TEXTBOXANN:
                    user.set_Attribute("[DEFAULTS]RectAnnFillColor", ConvertIntToRGB(info.FillColor));
                    user.set_Attribute("[DEFAULTS]RectAnnLineColor", ConvertIntToRGB(info.LineColor));
                    user.set_Attribute("[DEFAULTS]RectAnnLineStyle", info.LineStyle.ToString());
                    user.set_Attribute("[DEFAULTS]RectAnnLineWidth", info.Thickness.ToString());
                    user.set_Attribute("[DEFAULTS]RectAnnOpacity", info.Opacity.ToString());
                    break;
                // Freehand saves no fill color. Only the polygon case writes PolyFillColor.
                case Annotation_Type.FREEHANDANN:
                    user.set_Attribute("[DEFAULTS]LineAnnColor", ConvertIntToRGB(info.LineColor));
                    user.set_Attribute("[DEFAULTS]RectAnnLineStyle", info.LineStyle.ToString());
                    user.set_Attribute("[DEFAULTS]LineAnnWidth", info.Thickness.ToString());
                    user.set_Attribute("[DEFAULTS]LineAnnOpacity", info.Opacity.ToString());
                    break;

                case Annotation_Type.POLYGONANN:
                    user.set_Attribute("[DEFAULTS]PolyFillColor", ConvertIntToRGB(info.FillColor));
                    user.set_Attribute("[DEFAULTS]LineAnnColor", ConvertIntToRGB(info.LineColor));
                    user.set_Attribute("[DEFAULTS]RectAnnLineStyle", info.LineStyle.ToString());
                    user.set_Attribute("[DEFAULTS]LineAnnWidth", info.Thickness.ToString());
                    user.set_Attribute("[DEFAULTS]LineAnnOpacity", info.Opacity.ToString());
                    break;

            }
            // A single Update commits every attribute set in the switch. If no case matched, it
            // commits nothing new.
            user.Update();
        }

        /// <summary>
        /// Types one client value and queues it in the open-entry change set under the given
        /// annotation key. This way the save path and FillInfoFromCache receive bools, ints or
        /// strings as they expect, not raw text.
        /// </summary>
        public static void RegisterChildChange(LFOpenEntries opendocs, string db, int docID, string annStringID, string property, string strVal)
        {
            object val = null;
            // Null or empty values are queued exactly as received, without any parsing.
            if (string.IsNullOrEmpty(strVal))
            {
                val = strVal;
            }
            else if (property.StartsWith("MovePoint"))
            {
                val = strVal;
            }
            else
            {
                switch (property)
                {
                    case "IsPrivate":
                    case "Protected":
                    case "KeepHistory":
                        // Only "1" gives true. Any other text, such as "0" or "true", gives false.
                        val = strVal == "1";
                        break;
                    // These properties hold free text, upload tokens, stamp ids such as "P12", or
                    // structured lists such as "top;bottom;left;right###...", so they are kept as
                    // strings.
                    case "Text":
                    case "Comment":
                    case "Filename":
                    case "MimeType":
                    case "Token":
                    case "IconToken":
                    case "AddRectangle":
                    case "EditRectangle":
                    case "TextSection":
                    case "StampID":
                    case "AddPoint":
                    case "Translate":
                        val = strVal; break;
                    default:
                        // Every other property must be an integer, such as a packed color "65535".
                        // int.Parse throws FormatException for text like "12.5", and then nothing
                        // is queued.
                        val = int.Parse(strVal);
                        break;
                }
            }
            opendocs.RegisterChildChange(db, docID, annStringID, property, val);

        }


        /// <summary>
        /// Converts "RGB(r, g, b)" text to six hex digits in red, green, blue order: "RGB(255, 128,
        /// 0)" gives "FF8000". Spaces around the numbers are accepted by int.Parse. Unlike
        /// ConvertRGBtoInteger, "(none)" is not special here, and its single element makes the
        /// parse throw.
        /// </summary>
        public static String GetHexString(String rgbcolor)
        {
            int start = rgbcolor.IndexOf("(") + 1;
            int end = rgbcolor.IndexOf(")");
            String[] RGB = rgbcolor.Substring(start, end - start).Split(',');
            int R = int.Parse(RGB[0]);
            int G = int.Parse(RGB[1]);
            int B = int.Parse(RGB[2]);
            return R.ToString("X2") + G.ToString("X2") + B.ToString("X2");
        }

        /// <summary>
        /// Parses "RGB(r, g, b)" into the packed int used for colors in this code, with red in the
        /// low byte: "RGB(255, 255, 0)" gives 255 + 255*256 + 0 = 65535. The text between the first
        /// "(" and the first ")" must hold at least three comma-separated integers.
        /// </summary>
        public static int ConvertRGBtoInteger(String rgbcolor)
        {
            // "(none)" in any letter case maps to -1, the no-color marker that ConvertIntToRGB
            // writes.
            if (string.Equals(rgbcolor, "(none)", StringComparison.InvariantCultureIgnoreCase))
            {
                return -1;
            }
            int start = rgbcolor.IndexOf("(") + 1;
            int end = rgbcolor.IndexOf(")");
            String[] RGB = rgbcolor.Substring(start, end - start).Split(',');
            int R = int.Parse(RGB[0]);
            int G = int.Parse(RGB[1]);
            int B = int.Parse(RGB[2]);

            // Components are not range-checked. The vector fill fallback "RGB(0, 0, -1)" gives 0 +
            // 0 + (-1)*65536 = -65536, a negative value that UpdateVectorAnnotation treats as no
            // fill.
            return R + G * 256 + B * 256 * 256;
        }

        /// <summary>
        /// Splits a cache key such as "3_ann_2" into its parts. The first part is the page number,
        /// and the remaining parts, rejoined with "_", form the annotation id.
        /// </summary>
        static char[] SEPARATORS = { '_' };
        /// <summary>
        /// Apply the changes, then clear them
        /// </summary>
        public static void SaveAnnotationChanges(String repo, int docID, int pageNum, WebAccessSession session, ILFEntry en = null)
        {

            // Both save methods take ActivePagesLock before locking OpenEntries. Any new code that
            // needs both locks should take them in the same order, so two threads never each hold
            // one lock while waiting for the other.
            WebAccessSession sess = session;
            lock (sess.ActivePagesLock)
            {
                lock (sess.OpenEntries)
                {
                    LFOpenEntries opendocs = session.OpenEntries;
                    // The change set for the whole document is keyed by "page_id" strings. Each
                    // value is a property dictionary for one annotation.
                    IDictionary<string, object> changes = opendocs.GetChanges(repo, docID);
                    List<string> sStringList = new List<string>();

                    LFDocumentPages pages = null;
                    try
                    {
                        // A caller-supplied entry is used directly; otherwise the cached open
                        // entry is fetched. If either path throws, for example when the cast to
                        // LFDocument fails, the pages are loaded through session.GetPages instead.
                        if (en != null)
                        {
                            pages = ((LFDocument)en).Pages;
                        }
                        else
                        {
                            en = session.OpenEntries.OpenEntry(repo, docID, OpenOption.UseCached, ShortcutOption.FollowShortcut);
                            pages = ((LFDocument)en).Pages;
                        }
                    }
                    catch (Exception)
                    {
                        pages = session.GetPages(repo, docID);
                    }


                    // With no pages, nothing is applied and every queued change stays in place.
                    if (pages.Count == 0)
                    {
                        return;
                    }

                    LFPage page = pages[pageNum];
                    UserSettings.UserSettings uSettings = session.ConnectionManager.GetUserSettings(page.Database);
                    // Token substitution in text annotations stays on unless the user setting is
                    // exactly "No". A missing setting also leaves it on.
                    page.SubstituteTextAnnotationsTokens = !String.Equals(uSettings["[SETTINGS]SubstituteTextAnnotationTokens"], "No");

                    // Only keys for this page are applied. With pageNum 3, "3_57" and "3_ann_2"
                    // are applied, and "4_57" stays queued for a save of page 4.
                    foreach (string stringID in changes.Keys)
                    {
                        string[] arr = stringID.Split(SEPARATORS);
                        if (arr.Length >= 2 && pageNum == int.Parse(arr[0]))
                        {
                            IDictionary<string, object> annChanges = (IDictionary<string, object>)changes[stringID];
                            // Rejoining from index 1 keeps ids that contain underscores whole, so
                            // "3_ann_2" gives the annID "ann_2".
                            string annID = string.Join("_", arr, 1, arr.Length - 1);
                            // If any annotation throws here, the method leaves before page.Update
                            // and removes no key, so all of this page's changes stay queued.
                            ApplyAnnotationChanges(page, annID, annChanges, session);
                            sStringList.Add(stringID);
                        }
                    }

                    // The page is committed once, after every matching annotation has been
                    // changed.
                    page.Update();
                    session.ClearActivePages();
                    // Keys are collected during the loop and removed only afterwards, because the
                    // dictionary's keys are being enumerated while the changes are applied.
                    foreach (string stringID in sStringList)
                    {
                        changes.Remove(stringID);
                    }

                }
            }
        }

        /// <summary>
        /// Replays the changes queued for origDocID onto page pageNum of newDocID, using the same
        /// page-prefixed keys, and then drops the applied keys from origDocID's change set. It
        /// takes the same two locks, in the same order, as SaveAnnotationChanges.
        /// </summary>
        public static void SaveAnnotationChangesToNewDoc(String repo, int origDocID, int newDocID, int pageNum, WebAccessSession session)
        {
            WebAccessSession sess = session;
            lock (sess.ActivePagesLock)
            {
                lock (sess.OpenEntries)
                {
                    LFOpenEntries opendocs = session.OpenEntries;
                    IDictionary<string, object> changes = opendocs.GetChanges(repo, origDocID);
                    List<string> sStringList = new List<string>();

                    // When nothing is queued, the new document's pages are never loaded and the
                    // removal loop has nothing to do.
                    if (changes.Count > 0)
                    {
                        // Unlike SaveAnnotationChanges, the pages come straight from
                        // session.GetPages with no fallback, so an exception there propagates.
                        LFDocumentPages pages = session.GetPages(repo, newDocID);
                        if (pages.Count == 0)
                        {
                            // The method returns with all changes still queued when the new
                            // document has no pages.
                            return;
                        }
                        LFPage page = pages[pageNum];
                        UserSettings.UserSettings uSettings = session.ConnectionManager.GetUserSettings(page.Database);
                        page.SubstituteTextAnnotationsTokens = !String.Equals(uSettings["[SETTINGS]SubstituteTextAnnotationTokens"], "No");

                        foreach (string stringID in changes.Keys)
                        {
                            string[] arr = stringID.Split(SEPARATORS);
                            if (arr.Length >= 2 && pageNum == int.Parse(arr[0]))
                            {
                                IDictionary<string, object> annChanges = (IDictionary<string, object>)changes[stringID];
                                string annID = string.Join("_", arr, 1, arr.Length - 1);
                                // Numeric ids are looked up on newDocID's page. An id that page
                                // lacks makes ApplyAnnotationChanges throw, unless the change is a
                                // removal.
                                ApplyAnnotationChanges(page, annID, annChanges, session);
                                sStringList.Add(stringID);
                            }
                        }
                        page.Update();
                        session.ClearActivePages();
                    }
                    foreach (string stringID in sStringList)
                    {
                        changes.Remove(stringID);
                    }

                }
            }
        }

        /// <summary>
        /// Apply the changes found in annChanges to the annotation
        /// </summary>
        private static bool ApplyAnnotationChanges(LFPage page, String annID, IDictionary<String, Object> annChanges, WebAccessSession session)
        {
            // The order of steps matters. A removal ends the method before anything else is read.
            // A creation adds the object and applies default protection before the loop, so
            // explicit IsPrivate or Protected changes in the same batch override those defaults.
            // Other properties are applied in dictionary order, and vector changes that report
            // failure are applied once more at the end.
            LFDatabase db = page.Database;
            ILFAnnotation ann = null;
            if (annChanges.ContainsKey("Remove"))
            {
                // An "ann_" annotation has no server object, so there is nothing to remove. The
                // method still reports success, and the caller drops its queued changes.
                if (!annID.StartsWith("ann_"))
                {
                    ann = (ILFAnnotation)page.GetAnnotationByID(int.Parse(annID));
                }
                if (ann != null)
                {
                    page.RemoveAnnotation(ann);
                }
                return true;
            }

            Annotation_Type type;

            if (annChanges.ContainsKey("Create"))
            {
                // The type is parsed from the value's text, so this works whether "Create" was
                // queued as an int or as a string.
                type = (Annotation_Type)(int.Parse(annChanges["Create"].ToString()));
                ann = (ILFAnnotation)page.AddAnnotation(type);
                setAnnProtectionLevel(session, db, ann);
            }
            else if (!annID.StartsWith("ann_"))
            {
                ann = (ILFAnnotation)page.GetAnnotationByID(int.Parse(annID));
            }
            // This is reached for a numeric id the page does not have, or for an "ann_" id without
            // a "Create" entry. The localized exception stops the whole save.
            if (ann == null)
            {
                throw new Exception(StringTable.GetString("APPLYANNOTATIONCHANGES_PROMPT_ANNOTATION_NOT_FOUND"));
            }

            // Holds vector properties whose first application reported failure, so they can be
            // applied again after every other property of this annotation.
            Dictionary<string, object> VectorAnnDependentChanges = new Dictionary<string, object>();

            // Go through changes and apply them
            foreach (string prop in annChanges.Keys)
            {
                // "Create" and "Remove" were already handled above, so the loop skips them.
                if (!prop.Equals("Create") && !prop.Equals("Remove"))
                {
                    object val = annChanges[prop];
                    switch (prop)
                    {
                        case "Comment":
                            ann.Comment = (string)val;
                            break;
                        case "IsPrivate":
                            ann.IsPrivate = (bool)val;
                            break;
                        case "Protected":
                            ann.Protected = (bool)val;
                            break;
                        case "ZOrder":
                            // ZOrder is applied for every type, while the other layout properties
                            // go through the type-specific updaters in the default branch.
                            ann.ZOrder = (int)val;
                            break;
                        case "AnnotationAccessList":
                            // Access lists are never applied to redactions. The change is skipped
                            // without error.
                            if (ann.Type == Annotation_Type.REDACTANN)
                            {
                                break;
                            }
                            AnnotationAccessList AcessList = (AnnotationAccessList)val;
                            // An empty or missing trustee list sets EVERYONEELSEDONT and leaves
                            // the current trustees as they are.
                            if (AcessList.AnnotationTrusteeList == null || AcessList.AnnotationTrusteeList.Length == 0)
                            {
                                ann.AccessType = Annot_Access_Type.EVERYONEELSEDONT;
                                break;
                            }
                            // The access type is matched by enum name, so each AccessListType name
                            // must equal an Annot_Access_Type member name, or Enum.Parse throws
                            // ArgumentException.
                            Annot_Access_Type newAccessType = (Annot_Access_Type)Enum.Parse(typeof(Annot_Access_Type), AcessList.AccessListType.ToString());
                            ann.AccessType = newAccessType;//update the access type
                            // With EVERYONEELSEDONT the trustee list is left untouched.
                            if (newAccessType == Annot_Access_Type.EVERYONEELSEDONT)
                            {
                                break;
                            }

                            //update trustee list                            
                            ILFCollection currentTrusteeList = ann.GetAnnotationTrustees();
                            AnnotationTrusteeInfo[] newTrusteeList = AcessList.AnnotationTrusteeList;
                            List<string> oldTrustees = new List<string>();
                            List<string> newTrustees = new List<string>();
                            List<string> list = null;

                            // Duplicate requested trustees and the annotation's own creator are
                            // dropped from the new list.
                            for (int i = 0; i < newTrusteeList.Length; i++)
                            {
                                if (!newTrustees.Contains(newTrusteeList[i].Trustee) && newTrusteeList[i].Trustee != ann.CreatorName)
                                {
                                    newTrustees.Add(newTrusteeList[i].Trustee);
                                }
                            }

                            foreach (ILFSecurableTrustee Trustee in currentTrusteeList)
                            {
                                oldTrustees.Add(Trustee.Name);
                            }
                            List<string> toRemove;
                            // Whichever branch runs, the overlap loop that follows deletes every
                            // name present in both lists from both lists, leaving only real
                            // differences. With old {A, B} and new {B, C}, A is removed, C is
                            // added and B is not touched.
                            if (newTrustees.Count < oldTrustees.Count)//removing more than adding, add trustees to the lists to add, and remove only overlap from lists to remove
                            {

                                toRemove = newTrustees;
                                list = oldTrustees;
                            }
                            else//adding means more than removing, add trustees to lists to remove, and remove overlap from the lists to add
                            {
                                toRemove = oldTrustees;
                                list = newTrustees;
                            }
                            //remove the overlap between endings and startings
                            for (int i = toRemove.Count - 1; i >= 0; i--)
                            {
                                if (list.Contains(toRemove[i]))
                                {
                                    list.Remove(toRemove[i]);
                                    toRemove.RemoveAt(i);
                                }
                            }
                            // After the overlap pass, oldTrustees holds only the names to drop.
                            for (int i = 0; i < oldTrustees.Count; i++)
                            {
                                // The "\\EVERYONE" name is resolved through db.GetTrusteeBySID
                                // with a fixed SID rather than by its name, both when removing it
                                // here and when adding it below.
                                if (oldTrustees[i] == "\\EVERYONE")
                                {
                                    //have to remove the EO entry
                                    ann.RemoveTrustee(db.GetTrusteeBySID("S-1-1-0"));
                                }
                                else
                                {
                                    ann.RemoveTrustee(oldTrustees[i]);
                                }
                            }
                            // After the overlap pass, newTrustees holds only the names to add.
                            for (int i = 0; i < newTrustees.Count; i++)
                            {
                                if (newTrustees[i] == "\\EVERYONE")
                                {
                                    ann.AddTrustee(db.GetTrusteeBySID("S-1-1-0"));
                                }
                                else
                                {
                                    ann.AddTrustee(newTrustees[i]);
                                }
                            }
                            break;
                        default:
                            // Every other property is passed as text to the type-specific updater.
                            // val.ToString() renders bools as "True" or "False", which bool.Parse
                            // in UpdateStickyNoteAnnotation accepts.
                            AnnotationChangeInfo change = new AnnotationChangeInfo();
                            change.ID = annID;
                            change.Property = prop;
                            change.Value = val.ToString();
                            switch (ann.Type)
                            {
                                case Annotation_Type.ATTACHMENTANN:
                                    // For an attachment, a "Token" change commits the page first,
                                    // and only then are the uploaded bytes written into the
                                    // annotation's stream.
                                    if (prop.Equals("Token"))//update content of the object on change finished
                                    {
                                        page.Update();
                                    }
                                    UpdateAttachmentAnnotation((ILFAttachmentAnnotation)ann, change);


                                    break;
                                case Annotation_Type.BITMAPANN:

                                    UpdateBitmapAnnotation((ILFBitmapAnnotation)ann, change, page);
                                    break;
                                case Annotation_Type.REDACTANN:
                                case Annotation_Type.HIGHLIGHTANN:
                                case Annotation_Type.STRIKEANN:
                                case Annotation_Type.UNDERLINEANN:
                                    UpdateBlockAnnotation((ILFLinkedAnnotation)ann, change, page);

                                    break;
                                case Annotation_Type.CALLOUTANN:
                                    UpdateCalloutAnnotation((ILFCalloutAnnotation)ann, change, page);

                                    break;
                                case Annotation_Type.LINEANN:

                                    UpdateLineAnnotation((ILFLineAnnotation)ann, change, page);
                                    break;
                                case Annotation_Type.RECTANGLEANN:

                                    UpdateRectangleAnnotation((ILFRectangleAnnotation)ann, change, page);
                                    break;
                                case Annotation_Type.STAMPANN:

                                    UpdateStampAnnotation((ILFStampAnnotation)ann, change, db, page);
                                    break;
                                case Annotation_Type.STICKYNOTEANN:

                                    UpdateStickyNoteAnnotation((ILFStickyNote)ann, change, page);
                                    break;
                                case Annotation_Type.TEXTBOXANN:

                                    UpdateTextboxAnnotation((ILFTextboxAnnotation)ann, change, page);
                                    break;
                                case Annotation_Type.FREEHANDANN:

                                    // A true result means the change did not take effect on this
                                    // pass, so it is kept for the second pass.
                                    if (UpdateVectorAnnotation((ILFVectorAnnotation)ann, change, page, false))
                                    {
                                        VectorAnnDependentChanges.Add(prop, annChanges[prop]);
                                    }
                                    break;
                                case Annotation_Type.POLYGONANN:

                                    if (UpdateVectorAnnotation((ILFVectorAnnotation)ann, change, page, false))
                                    {
                                        VectorAnnDependentChanges.Add(prop, annChanges[prop]);
                                    }
                                    break;
                                // GENERIC annotations ignore all type-specific properties.
                                case Annotation_Type.GENERIC:

                                    break;
                            }
                            break;


                    }
                }
            }
            // In the second pass each deferred vector change is applied again with rethrow set, so
            // a Translate that throws now ends the save. An out-of-bounds Translate returns true
            // again and is simply skipped.
            foreach (string prop in VectorAnnDependentChanges.Keys)
            {
                object val = VectorAnnDependentChanges[prop];
                AnnotationChangeInfo change = new AnnotationChangeInfo();
                change.ID = annID;
                change.Property = prop;
                change.Value = val.ToString();
                UpdateVectorAnnotation((ILFVectorAnnotation)ann, change, page, true);
            }

            return true;
        }

        /// <summary>
        /// Applies the user's DefaultAnnotationState to a newly created server annotation, using
        /// the same mapping as FillInDefaults: "1" means private, "2" means protected, and anything
        /// else means neither. A null session or database leaves the object's flags unchanged.
        /// </summary>
        private static void setAnnProtectionLevel(WebAccessSession session, LFDatabase db, ILFAnnotation ann)
        {
            if (session != null && db != null)
            {
                UserSettings.UserSettings uSettings = session.ConnectionManager.GetUserSettings(db);
                string annotationState = uSettings["[SETTINGS]DefaultAnnotationState"];
                if (string.Equals(annotationState, "1"))//private
                {
                    ann.IsPrivate = true;
                    ann.Protected = false;
                }
                else if (string.Equals(annotationState, "2"))//protected
                {
                    ann.IsPrivate = false;
                    ann.Protected = true;
                }
                else
                {
                    ann.IsPrivate = false;
                    ann.Protected = false;
                }

            }
        }

        #region Get More Annotation Info methods

        /// <summary>
        /// Loads a list of all annotations on a page which have annotation type key AnnotationType.
        /// The list will contain AnnotationInfo objects that have been
        /// filled in with MoreAnnotationInfo objects specific to their annotation types.
        /// </summary>
        /// <param name="repo">name of database the page belongs to</param>
        /// <param name="type">annotation type being requested int format</param>
        /// <param name="page">LFPage object of page that is having annotations loaded</param>
        /// <param name="list">current list of AnnotationInfo objects. new ones will be added to this list</param>
        /// <returns>arraylist of AnnotationInfo objects filled with annotations of type index</returns>
        public static System.Collections.ArrayList LoadAnnotationType(Repository repo, Annotation_Type type, LFPage page, System.Collections.ArrayList list, string curUser, bool curUserSameAsDocOwner)
        {

            // Annotations of one type are addressed by index from 1 to count. A type with no
            // annotations adds nothing, and the list comes back unchanged.
            int count = page.get_AnnotationCount(type);
            for (int i = 1; i <= count; i++)
            {
                AnnotationInfo thisanno = new AnnotationInfo();

                ILFAnnotation annobj = (ILFAnnotation)page.get_Annotation(type, i);
                //General Info
                thisanno.ID = annobj.ID;
                thisanno.Comment = annobj.Comment;
                thisanno.CreatorName = annobj.CreatorName;
                thisanno.Created = annobj.Created;
                thisanno.LastModified = DateTimeUtil.GetString(annobj.LastModified);
                thisanno.Protected = annobj.Protected;
                thisanno.Type = (int)type;
                thisanno.UserCanChange = true;
                thisanno.ZOrder = annobj.ZOrder;

                // Editing is blocked only for a protected annotation when the current user is
                // neither its creator, compared ignoring case, nor the document owner. Unprotected
                // annotations stay changeable for everyone.
                if (annobj.Protected && !String.Equals(curUser, thisanno.CreatorName, StringComparison.InvariantCultureIgnoreCase) && !curUserSameAsDocOwner)
                {
                    thisanno.UserCanChange = false;
                }
                // Specific Info
                switch (type)
                {
                    case Annotation_Type.ATTACHMENTANN:
                        ILFAttachmentAnnotation annoAtt = (ILFAttachmentAnnotation)annobj;
                        thisanno.MoreInfo = GetAttachmentInfo(annoAtt);
                        break;
                    case Annotation_Type.BITMAPANN:
                        ILFBitmapAnnotation annoBMP = (ILFBitmapAnnotation)annobj;
                        thisanno.MoreInfo = GetBitmapInfo(annoBMP, page);
                        break;
                    case Annotation_Type.REDACTANN:
                    case Annotation_Type.HIGHLIGHTANN:
                    case Annotation_Type.STRIKEANN:
                    case Annotation_Type.UNDERLINEANN:
                        ILFLinkedAnnotation annoBlock = (ILFLinkedAnnotation)annobj;
                        thisanno.MoreInfo = GetBlockAnnotationInfo(page, annoBlock);
                        break;
                    case Annotation_Type.CALLOUTANN:
                        ILFCalloutAnnotation annoCallout = (ILFCalloutAnnotation)annobj;
                        thisanno.MoreInfo = GetCalloutAnnotationInfo(annoCallout, page);

                        break;
                    case Annotation_Type.LINEANN:
                        ILFLineAnnotation annoLine = (ILFLineAnnotation)annobj;
                        thisanno.MoreInfo = GetLineAnnotationInfo(annoLine, page);
                        break;
                    case Annotation_Type.RECTANGLEANN:
                        ILFRectangleAnnotation annoRectangle = (ILFRectangleAnnotation)annobj;
                        thisanno.MoreInfo = GetRectangleAnnotationInfo(annoRectangle, page);

                        break;
                    case Annotation_Type.STAMPANN:
                        ILFStampAnnotation annoStamp = (ILFStampAnnotation)annobj;
                        thisanno.MoreInfo = GetStampAnnotationInfo(annoStamp, repo.DB, page);

                        break;
                    case Annotation_Type.STICKYNOTEANN:
                        ILFStickyNote annoStickyNote = (ILFStickyNote)annobj;
                        thisanno.MoreInfo = GetStickyNoteAnnotationInfo(annoStickyNote, page);

                        break;
                    case Annotation_Type.TEXTBOXANN:
                        ILFTextboxAnnotation annoTextBox = (ILFTextboxAnnotation)annobj;
                        thisanno.MoreInfo = GetTextboxAnnotationInfo(annoTextBox, page);

                        break;
                    case Annotation_Type.FREEHANDANN:
                    case Annotation_Type.POLYGONANN:
                        ILFVectorAnnotation annoVector = (ILFVectorAnnotation)annobj;
                        thisanno.MoreInfo = GetVectorAnnotation(annoVector, page);

                        break;
                    case Annotation_Type.GENERIC:
                        break;
                }
                list.Add(thisanno);
            }
            return list;
        }

        /// <summary>
        /// Builds display rows for every annotation of one type in a document from a single
        /// annotation listing. Most fields come from the listing columns, and page objects are read
        /// only for rectangles and stamps. The cache maps page numbers to loaded pages and is
        /// filled as pages load, so passing the same cache across calls keeps any page from being
        /// loaded twice.
        /// </summary>
        public static void LoadAnnotationTypeFromDocument(Repository repo, Annotation_Type type, LFDocument doc, LFDocumentPages lfpages
            , List<AnnotationDisplayInfo> list, Dictionary<int, LFPage> cache)
        {
            String reponame = repo.Name;
            int docid = doc.ID;
            String curuser = repo.Conn.UserName;
            String ownername = doc.OwnerName;
            bool curUserisOwner = String.Equals(curuser, ownername, StringComparison.InvariantCultureIgnoreCase);
            LFDatabase lfrepo = repo.DB;
            LFPage page = null;

            LFAnnotationListing annoListing = doc.GetAllAnnotations(type);
            // Listing rows are addressed from 1 to RowCount.
            int count = annoListing.RowCount;

            // Specific Info
            for (int i = 1; i <= count; i++)
            {
                int pagenum = (int)annoListing.get_DatumByColType(i, Annotation_Column.ANNCOL_PAGE_NUMBER);
                int annoid = (int)annoListing.get_DatumByColType(i, Annotation_Column.ANNCOL_ID);
                string creator = (string) annoListing.get_DatumByColType(i,Annotation_Column.ANNCOL_CREATOR_NAME);
                bool isProtected = (bool) annoListing.get_DatumByColType(i, Annotation_Column.ANNCOL_PROTECTED);
                AnnotationDisplayInfo thisanno = new AnnotationDisplayInfo();
                thisanno.ID = annoid;
                thisanno.Type = (int)type;
                thisanno.LastModified = ((DateTime)annoListing.get_DatumByColType(i, Annotation_Column.ANNCOL_LAST_MODIFIED_TIME)).ToString();
                thisanno.Page = pagenum;
                thisanno.Text = (string)annoListing.get_DatumByColType(i, Annotation_Column.ANNCOL_ANN_TEXT);
                thisanno.Title = "";
                // Uses the same edit rule as LoadAnnotationType: a protected annotation is
                // read-only unless the current user is its creator or the document owner.
                if (isProtected && !String.Equals(curuser,creator, StringComparison.InvariantCultureIgnoreCase)
                    && !curUserisOwner)
                {
                    thisanno.UserCanChange = false;
                }
                else
                {
                    thisanno.UserCanChange = true;
                }
                switch (type)
                {
                    case Annotation_Type.ATTACHMENTANN:

                        String path = (String)annoListing.get_DatumByColType(i, Annotation_Column.ANNCOL_ATTACHMENT_NAME);
                        // The icon name is the file extension without its dot, so "report.pdf"
                        // gives "pdf". A file with no extension gets the generic attachment icon
                        // instead.
                        String ext = System.IO.Path.GetExtension(path).Trim(".".ToCharArray());

                        if (String.IsNullOrEmpty(ext))
                        {
                            thisanno.IconPath = "Assets/images/annotations/attach.png";
                        }
                        else
                        {
                            thisanno.IconPath = "Assets/images/icons/thumbnails/edocs/"+ext+".gif";
                        }
                        break;
                    case Annotation_Type.BITMAPANN:
                        // Bitmap icons are rendered by a helper page that receives the repository
                        // name, document id, page number and annotation id.
                        thisanno.IconPath = "Helper/BitmapAnnotation.aspx?r="
                            + reponame + "&d=" + docid + "&p=" + pagenum + "&i=" + annoid + "&lv=1&all=1";
                        break;
                    case Annotation_Type.REDACTANN:

                        thisanno.IconPath = "Assets/images/annotations/redact.png";
                        break;
                    case Annotation_Type.HIGHLIGHTANN:

                        thisanno.IconPath = "Assets/images/annotations/highlight.png";
                        break;
                    case Annotation_Type.STRIKEANN:

                        thisanno.IconPath = "Assets/images/annotations/strike.png";
                        break;
                    case Annotation_Type.UNDERLINEANN:

                        thisanno.IconPath = "Assets/images/annotations/underline.png";
                        break;
                    case Annotation_Type.CALLOUTANN:
                        // Callouts take their text from the callout-text column instead of the
                        // general text column read earlier. Sticky notes and textboxes do the
                        // same.
                        thisanno.Text = (string)annoListing.get_DatumByColType(i, Annotation_Column.ANNCOL_CALLOUT_TEXT);
                        thisanno.IconPath = "Assets/images/annotations/callout.png";
                        break;
                    case Annotation_Type.LINEANN:
                        thisanno.IconPath = "Assets/images/annotations/line.png";
                        break;
                    case Annotation_Type.RECTANGLEANN:
                        // The page is taken from the cache when present. Otherwise it is loaded
                        // from lfpages and stored in the cache for later rows on the same page.
                        if (!cache.TryGetValue(pagenum, out page))
                        {
                            page = lfpages[pagenum];
                            cache[pagenum] = page;
                        }
                        LFRectangleAnnotation mproj = (LFRectangleAnnotation)page.GetAnnotationByID(annoid);
                        string imageurl = null;

                        // Any box style not listed falls back to the plain rectangle icon.
                        switch (mproj.BoxStyle)
                        {
                            case Box_Style.BOXSTYLE_RECTANGLE:
                                imageurl = "Assets/images/annotations/rect.png";
                                break;
                            case Box_Style.BOXSTYLE_ELLIPSE:
                                imageurl = "Assets/images/annotations/ellipse2.png";
                                break;
                            case Box_Style.BOXSTYLE_ROUND_RECTANGLE:
                                imageurl = "Assets/images/annotations/rrect2.png";
                                break;
                            default:
                                imageurl = "Assets/images/annotations/rect.png";
                                break;
                        }
                        thisanno.BoxStyle = (int)mproj.BoxStyle;
                        thisanno.IconPath = imageurl;
                        break;
                    case Annotation_Type.STAMPANN:
                        if (!cache.TryGetValue(pagenum, out page))
                        {
                            page = lfpages[pagenum];
                            cache[pagenum] = page;
                        }
                        LFStampAnnotation mstamp = (LFStampAnnotation)page.GetAnnotationByID(annoid);
                        
                        
                        int id1 = mstamp.StampID;
                        string id2 = "" + id1;
                        // Non-public stamps get a "P" prefix on their id and a title with the
                        // personal stamp's name. If that lookup throws, the title is just the
                        // localized stamp word. Public stamps keep the empty title.
                        if (!mstamp.IsPublic)
                        {
                            id2 = "P" + id2;
                            try
                            {
                                LFCommonStamp stamptemp = lfrepo.GetPersonalStampByID(mstamp.StampID);
                                thisanno.Title = StringTable.GetString("STAMP") + ": " + stamptemp.Name;

                            }
                            catch (Exception )
                            {
                                thisanno.Title = StringTable.GetString("STAMP");
                            }
                            
                        }


                        // The stamp image request carries the stamp color, whether the stamp is
                        // common, and the prefixed id, in the same "P" form that
                        // GetStampAnnotationInfo reports as StampID.
                        imageurl = "Helper/StampImage.aspx?r=" + reponame + "&ro=0&color="
                            + mstamp.Color + "&c=" + (mstamp.IsCommon ? "1" : "0") + "&i="
                            + id2 + "&d=" + docid + "&p=" + (pagenum)
                            + "&annId=" + annoid + "&lv=1&all=1";

                        thisanno.IconPath = imageurl;
                        break;
                    case Annotation_Type.STICKYNOTEANN:
                        thisanno.Text = (string) annoListing.get_DatumByColType(i, Annotation_Column.ANNCOL_CALLOUT_TEXT);
                        // The sticky note color int becomes a hex file name. For red, packed with
                        // the red byte lowest as in ConvertRGBtoInteger, 255 gives "FF", which is
                        // padded to "0000FF".
                        int stickycolor = (int)annoListing.get_DatumByColType(i, Annotation_Column.ANNCOL_STICKY_NOTE_COLOR);
                        string color = stickycolor.ToString("X");
                        color = color.PadLeft(6, '0');
                        // Swapping the first and last byte pairs reverses the order, so "0000FF"
                        // becomes "FF0000" and "00FFFF" becomes "FFFF00", giving red, green, blue
                        // order.
                        color = color.Substring(4,2) + color.Substring(2,2) + color.Substring(0,2);
                        imageurl = "Assets/images/stickies/" + color +".png";
                        
                        thisanno.IconPath = imageurl;
                        break;
                    case Annotation_Type.TEXTBOXANN:
                        thisanno.Text = (string)annoListing.get_DatumByColType(i, Annotation_Column.ANNCOL_CALLOUT_TEXT);
                        thisanno.IconPath = "Assets/images/annotations/text.png";
                        break;
                    case Annotation_Type.FREEHANDANN:
                        thisanno.IconPath = "Assets/images/annotations/freehand.png";
                        break;
                    case Annotation_Type.POLYGONANN:
                        thisanno.IconPath = "Assets/images/annotations/poly.png";
                        break;
                    case Annotation_Type.GENERIC:
                        break;


                }
                list.Add(thisanno);
            }
        }
        #endregion

        #region Get Annotation Default info methods

        /// <summary>
        /// Returns the default styling for a new annotation of the given type. The values are read
        /// from the trustee of the database's current connection, with hard-coded fallbacks.
        /// GENERIC and any unlisted type return null.
        /// </summary>
        public static MoreAnnotationInfo GetAnnotationDefaults(LFDatabase db, int annType)
        {
            MoreAnnotationInfo mai = null;
            LFConnection conn = (LFConnection)db.CurrentConnection;
            switch ((Annotation_Type)annType)
            {
                case Annotation_Type.ATTACHMENTANN:
                    mai = GetDefaultAttachmentAnnotationInfo(db, (ILFSecurableTrustee)conn.Trustee);
                    break;
                case Annotation_Type.BITMAPANN:
                    mai = GetDefaultBitmapAnnotationInfo(db, (ILFSecurableTrustee)conn.Trustee);
                    break;
                case Annotation_Type.REDACTANN:
                    mai = GetDefaultBlackoutAnnotationInfo(db, (ILFSecurableTrustee)conn.Trustee);
                    break;
                case Annotation_Type.HIGHLIGHTANN:
                    mai = GetDefaultHighlightAnnotationInfo(db, (ILFSecurableTrustee)conn.Trustee);
                    break;
                case Annotation_Type.STRIKEANN:
                    mai = GetDefaultStrikeoutAnnotationInfo(db, (ILFSecurableTrustee)conn.Trustee);
                    break;
                case Annotation_Type.UNDERLINEANN:
                    mai = GetDefaultUnderlineAnnotationInfo(db, (ILFSecurableTrustee)conn.Trustee);
                    break;
                case Annotation_Type.CALLOUTANN:
                    mai = GetDefaultCalloutAnnotationInfo(db, (ILFSecurableTrustee)conn.Trustee);
                    break;
                case Annotation_Type.LINEANN:
                    mai = GetDefaultLineAnnotationInfo(db, (ILFSecurableTrustee)conn.Trustee);
                    break;
                case Annotation_Type.RECTANGLEANN:
                    mai = GetDefaultRectangleAnnotationInfo(db, (ILFSecurableTrustee)conn.Trustee);
                    break;
                case Annotation_Type.STAMPANN:
                    mai = GetDefaultStampInfo(db, (ILFSecurableTrustee)conn.Trustee);
                    break;
                case Annotation_Type.STICKYNOTEANN:
                    mai = GetDefaultStickyNoteAnnotationInfo(db, (ILFSecurableTrustee)conn.Trustee);
                    break;
                case Annotation_Type.TEXTBOXANN:
                    mai = GetDefaultTextboxAnnotationInfo(db, (ILFSecurableTrustee)conn.Trustee);
                    break;
                case Annotation_Type.FREEHANDANN:
                    mai = GetDefaultFreehandAnnotationInfo(db, (ILFSecurableTrustee)conn.Trustee);
                    break;
                case Annotation_Type.POLYGONANN:
                    mai = GetDefaultPolygonAnnotationInfo(db, (ILFSecurableTrustee)conn.Trustee);
                    break;
                case Annotation_Type.GENERIC:
                    break;
            }
            return mai;
        }


        #endregion
        #region Attachment Annotation Methods

        /// <summary>
        /// Reads the attachment's name, MIME type and position. Unlike most other types, the
        /// position is copied as stored, without DPI conversion.
        /// </summary>
        private static AttachmentAnnotationInfo GetAttachmentInfo(ILFAttachmentAnnotation ann)
        {
            AttachmentAnnotationInfo attInfo = new AttachmentAnnotationInfo();

            attInfo.Filename = ann.Filename;
            attInfo.MimeType = ann.MimeType;
            attInfo.Position = new PointInfo();
            attInfo.Position.X = ((LFPoint)ann.Position).x;
            attInfo.Position.Y = ((LFPoint)ann.Position).y;
            return attInfo;
        }

        /// <summary>
        /// Applies one change to an attachment. X and Y are written into the stored position
        /// without DPI conversion, matching how GetAttachmentInfo reads them.
        /// </summary>
        private static void UpdateAttachmentAnnotation(ILFAttachmentAnnotation ann, AnnotationChangeInfo change)
        {
            if (change.Property.Equals("Filename"))
            {
                ann.Filename = change.Value;
            }
            else if (change.Property.Equals("MimeType"))
            {
                ann.MimeType = change.Value;
            }
            else if (change.Property.Equals("X"))
            {
                ((LFPoint)ann.Position).x = int.Parse(change.Value);
            }
            else if (change.Property.Equals("Y"))
            {
                ((LFPoint)ann.Position).y = int.Parse(change.Value);
            }
            else if (change.Property.Equals("Token"))
            {
                // The upload manager holds the uploaded bytes under the token. They are written
                // into the annotation's write stream, which is opened with the exact byte count,
                // and the upload entry is then scheduled for removal.
                UploadManager manager = UploadManager.Instance;
                string token = change.Value;
                LFSO91Lib.ILFWriteStream newcontent = (LFSO91Lib.ILFWriteStream)ann.WriteStream;
                byte[] buffer = manager.getBytes(token);
                newcontent.Open(buffer.LongLength);
                newcontent.Write(buffer);
                newcontent.Close();
                manager.RemoveEntryDelayed(token);
            }
            else if (change.Property.Equals("IconToken"))
            {
                UploadManager manager1 = UploadManager.Instance;
                String token = change.Value;
                String ext = System.IO.Path.GetExtension(manager1.getFilePath(token));

                ext = ext.ToLower();

                // Icons are stored as BMP bytes. A ".bmp" upload, in any letter case, is used as
                // it is. Any other image is decoded with System.Drawing and re-encoded as BMP, and
                // a file that cannot be decoded makes Image.FromStream throw.
                if (String.Equals(ext, ".bmp"))
                {
                    ann.Icon = manager1.getBytes(token);
                }
                else
                {
                    byte[] imagedata = manager1.getBytes(token);
                    MemoryStream instream = new MemoryStream(imagedata);
                    Image testimage = Image.FromStream(instream);
                    MemoryStream outstream = new MemoryStream();
                    testimage.Save(outstream, ImageFormat.Bmp);
                    ann.Icon = outstream.ToArray();
                    outstream.Close();
                    instream.Close();

                }

                manager1.RemoveEntryDelayed(token);
            }
        }
        #endregion

        #region Bitmap Annotation Methods
        /// <summary>
        /// Reports rotation, opacity and the display-DPI rectangle, plus the natural pixel size
        /// found by decoding the stored bitmap bytes. The decoded bitmap is disposed even if
        /// reading its size throws.
        /// </summary>
        private static BitmapAnnotationInfo GetBitmapInfo(ILFBitmapAnnotation ann, LFPage page)
        {
            BitmapAnnotationInfo bmpInfo = new BitmapAnnotationInfo();
            bmpInfo.Rotation = (int)ann.Rotation;
            bmpInfo.Rectangle = ConvertDisplayDPI(page, ann.Rectangle);
            bmpInfo.Opacity = ann.Opacity;
            System.Drawing.Bitmap bitmap = null;
            try
            {
                byte[] data = (byte[])ann.Bitmap;
                bitmap = new System.Drawing.Bitmap(new MemoryStream(data));
                bmpInfo.NaturalHeight = bitmap.Height;
                bmpInfo.NaturalWidth = bitmap.Width;


            }
            finally
            {
                if (bitmap != null)
                {
                    bitmap.Dispose();
                }
            }
            return bmpInfo;
        }

        /// <summary>
        /// Edge changes go through SetRectDim, which works in display coordinates. Rotation is cast
        /// straight to the enum, and opacity must fit in a short or short.Parse throws.
        /// </summary>
        private static void UpdateBitmapAnnotation(ILFBitmapAnnotation ann, AnnotationChangeInfo change, LFPage page)
        {
            if (change.Property.Equals("Top") || change.Property.Equals("Bottom")
                || change.Property.Equals("Left") || change.Property.Equals("Right"))
            {
                LFRectangle rect = ann.Rectangle;
                SetRectDim(change, rect, page);
            }
            else if (change.Property.Equals("Rotation"))
            {
                ann.Rotation = (Rotation_Amount)int.Parse(change.Value);
            }
            else if (change.Property.Equals("Opacity"))
            {
                ann.Opacity = short.Parse(change.Value);
            }
            else if (change.Property.Equals("Token"))
            {
                UploadManager manager = UploadManager.Instance;
                string token = change.Value;
                string ext = System.IO.Path.GetExtension(manager.getFilePath(token));

                ext = ext.ToLower();

                // The uploaded bytes replace the bitmap exactly as received, and the upload entry
                // is scheduled for removal.
                ann.Bitmap = manager.getBytes(token);
                manager.RemoveEntryDelayed(token);

            }
        }

        #endregion
        #region Block Annotation Methods
        private static BlockAnnotationInfo GetBlockAnnotationInfo(LFPage page, ILFLinkedAnnotation ann)
        {
            /* Block annotations like Highlight and Redaction have a list of LFRectangles
             * LFRectangles has the fields top, right, left, bottom. Image coordinates where bottom > top... whatnot
             * 
             */
            BlockAnnotationInfo blkInfo = new BlockAnnotationInfo();

            // The direction enum is reported in degrees, so 2 gives 180.
            blkInfo.Direction = ((int)ann.Direction * 90);
            blkInfo.Color = (int)ann.Color;
            blkInfo.Rectangles = new RectangleInfo[ann.RectangleCount];
            blkInfo.textStartPos = ann.Start;
            blkInfo.textEndPos = ann.End;
            // hasTextPos is true only when neither end is -1 and the two are not both 0. So 0 and
            // 15 give true, 0 and 0 give false, and -1 and 5 give false.
            blkInfo.hasTextPos = ((ann.Start != -1 && ann.End != -1) && (ann.Start != 0 || ann.End != 0));
            blkInfo.hasRectangles = ann.RectangleCount > 0;
            // The annotation numbers its rectangles from 1, while the array starts at 0. Each
            // rectangle is converted to display DPI.
            for (int i = 0; i < ann.RectangleCount; i++)
            {
                LFRectangle lfrec = ann.get_Rectangle(i + 1);

                blkInfo.Rectangles[i] = ConvertDisplayDPI(page, lfrec);

            }

            return blkInfo;
        }

        /// <summary>
        /// Convert the info from LFRectangle into a RectangleInfo object
        /// </summary>

        public static RectangleInfo GetRectangleInfo(LFRectangle rect)
        {
            // Copies the four edges as they are, without DPI conversion.
            return new RectangleInfo { Top = rect.Top, Bottom = rect.Bottom, Left = rect.Left, Right = rect.Right };
        }

        /// <summary>
        /// Wraps the LFRectangle in a RectangleInfo, then scales it for display with the
        /// RectangleInfo overload.
        /// </summary>
        public static RectangleInfo ConvertDisplayDPI(LFPage page, LFRectangle rect)
        {
            RectangleInfo newrect = GetRectangleInfo(rect);
            return ConvertDisplayDPI(page, newrect);
        }

        /// <summary>
        /// Converts stored coordinates to display coordinates. When the image's vertical DPI
        /// exceeds its horizontal DPI, every edge is scaled by YDPI/XDPI so both axes use the same
        /// unit; otherwise the rectangle is copied unchanged. At 100 by 200 DPI, Top 50, Bottom 80,
        /// Left 10 and Right 30 become 100, 160, 20 and 60.
        /// </summary>
        public static RectangleInfo ConvertDisplayDPI(LFPage page, RectangleInfo rect)
        {
            RectangleInfo newrect = new RectangleInfo();
            newrect.Top = rect.Top;
            newrect.Bottom = rect.Bottom;
            newrect.Left = rect.Left;
            newrect.Right = rect.Right;
            // Bottom and Right are rebuilt from the absolute height and width. The scaled result
            // therefore always has Bottom at or above Top and Right at or above Left, even when
            // the input is inverted.
            int height = Math.Abs(rect.Bottom - rect.Top);
            int width = Math.Abs(rect.Right - rect.Left);
            LFImage image = page.Image;
            int origXDPI = image.XDotsPerInch;
            int origYDPI = image.YDotsPerInch;
            if (origYDPI > origXDPI)
            {
                // Each value is multiplied before it is divided, and the integer division
                // truncates toward zero.
                newrect.Top = rect.Top * origYDPI / origXDPI;
                newrect.Bottom = height * origYDPI / origXDPI + newrect.Top;
                newrect.Left = rect.Left * origYDPI / origXDPI;
                newrect.Right = width * origYDPI / origXDPI + newrect.Left;
            }
            return newrect;
        }

        /// <summary>
        /// Point form of the display conversion. Both coordinates are scaled by YDPI/XDPI only when
        /// the vertical DPI is the larger one.
        /// </summary>
        public static System.Drawing.Point ConvertDisplayDPI(LFPage page, LFPoint pt)
        {
            System.Drawing.Point newpt = new System.Drawing.Point(pt.x, pt.y);
            LFImage image = page.Image;
            int origXDPI = image.XDotsPerInch;
            int origYDPI = image.YDotsPerInch;
            if (origYDPI > origXDPI)
            {
                newpt.Y = pt.y * origYDPI / origXDPI;
                newpt.X = pt.x * origYDPI / origXDPI;
            }

            return newpt;
        }
        /// <summary>
        /// Inverse of ConvertDisplayDPI for a point, scaling in place by XDPI/YDPI. Integer
        /// division truncates, so a round trip can lose a unit: at 200 by 300 DPI, 7 becomes 10 for
        /// display and 6 when saved back.
        /// </summary>
        public static void ConvertSavedDPI(LFPage page, LFPoint pt)
        {
            LFImage image = page.Image;
            int origXDPI = image.XDotsPerInch;
            int origYDPI = image.YDotsPerInch;
            if (origYDPI > origXDPI)
            {
                pt.y = pt.y * origXDPI / origYDPI;
                pt.x = pt.x * origXDPI / origYDPI;
            }
        }

        /// <summary>
        /// Rectangle form of the inverse, in place. Top and Left are scaled first, and then Bottom
        /// and Right are rebuilt from the rectangle's own Height and Width, which are read before
        /// any edge changes.
        /// </summary>
        public static void ConvertSavedDPI(LFPage page, LFRectangle rect)
        {

            LFImage image = page.Image;
            int origXDPI = image.XDotsPerInch;
            int origYDPI = image.YDotsPerInch;
            if (origYDPI > origXDPI)
            {
                int height = rect.Height;
                int width = rect.Width;
                rect.Top = rect.Top * origXDPI / origYDPI;
                rect.Bottom = height * origXDPI / origYDPI + rect.Top;
                rect.Left = rect.Left * origXDPI / origYDPI;
                rect.Right = width * origXDPI / origYDPI + rect.Left;
            }
        }
        /// <summary>
        /// Attachments have no styling defaults, so an empty info object is returned.
        /// </summary>
        private static AttachmentAnnotationInfo GetDefaultAttachmentAnnotationInfo(LFDatabase db, ILFSecurableTrustee Trustee)
        {
            AttachmentAnnotationInfo ainfo = new AttachmentAnnotationInfo();
            return ainfo;
        }
        private static BitmapAnnotationInfo GetDefaultBitmapAnnotationInfo(LFDatabase db, ILFSecurableTrustee Trustee)
        {
            BitmapAnnotationInfo ainfo = new BitmapAnnotationInfo();
            // Bitmap opacity defaults to 100 and is not read from any attribute.
            ainfo.Opacity = 100;
            return ainfo;
        }
        private static BlockAnnotationInfo GetDefaultBlackoutAnnotationInfo(LFDatabase db, ILFSecurableTrustee Trustee)
        {
            BlockAnnotationInfo ainfo = new BlockAnnotationInfo();
            // Each color default reads an "RGB(...)" attribute with a hard-coded fallback and
            // packs it with ConvertRGBtoInteger. The black fallback gives 0, and the highlight
            // fallback "RGB(255, 255, 0)" gives 65535.
            ainfo.Color = ConvertRGBtoInteger(GetAttributeForSecured(db, Trustee, "[DEFAULTS]RedactionColor", true, "RGB(0, 0, 0)"));
            return ainfo;
        }
        private static BlockAnnotationInfo GetDefaultHighlightAnnotationInfo(LFDatabase db, ILFSecurableTrustee Trustee)
        {
            BlockAnnotationInfo ainfo = new BlockAnnotationInfo();
            ainfo.Color = ConvertRGBtoInteger(GetAttributeForSecured(db, Trustee, "[DEFAULTS]HighlightColor", true, "RGB(255, 255, 0)"));
            return ainfo;
        }
        private static BlockAnnotationInfo GetDefaultStrikeoutAnnotationInfo(LFDatabase db, ILFSecurableTrustee Trustee)
        {
            BlockAnnotationInfo ainfo = new BlockAnnotationInfo();
            // Strikeout and underline share one attribute, which SaveDefaults writes for both
            // types.
            ainfo.Color = ConvertRGBtoInteger(GetAttributeForSecured(db, Trustee, "[DEFAULTS]StrikeUnderColor", true, "RGB(0, 0, 0)"));
            return ainfo;
        }
        private static BlockAnnotationInfo GetDefaultUnderlineAnnotationInfo(LFDatabase db, ILFSecurableTrustee Trustee)
        {
            BlockAnnotationInfo ainfo = new BlockAnnotationInfo();
            ainfo.Color = ConvertRGBtoInteger(GetAttributeForSecured(db, Trustee, "[DEFAULTS]StrikeUnderColor", true, "RGB(0, 0, 0)"));
            return ainfo;
        }

        /// <summary>
        /// Applies one change to a redaction, highlight, strike or underline annotation. FillColor
        /// is parsed with uint.Parse, so a negative value throws OverflowException.
        /// </summary>
        private static void UpdateBlockAnnotation(ILFLinkedAnnotation ann, AnnotationChangeInfo change, LFPage page)
        {
            if (change.Property.Equals("FillColor"))
            {
                ann.Color = uint.Parse(change.Value);

            }
            else if (change.Property.Equals("Direction"))
            {
                // Degrees are turned into the enum by integer division. 270 gives 3, and 100 gives
                // 1, the same as 90.
                ann.Direction = (Direction)Convert.ToInt32((int.Parse(change.Value) / 90));
            }
            else if (change.Property.Equals("AddRectangle"))
            {
                // "AddRectangle" holds one or more "top;bottom;left;right" groups in display
                // coordinates, separated by "###". For example, "10;40;5;90###50;80;5;90" adds two
                // rectangles. Empty groups are skipped, and each new rectangle is converted to
                // stored DPI once its edges are set.
                string[] delimiters = { "###" };
                string[] rectses = change.Value.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
                foreach (string rect in rectses)
                {


                    LFRectangle newrect = ann.AddRectangle();
                    string[] vals = rect.Split(';');
                    newrect.Top = int.Parse(vals[0]);
                    newrect.Bottom = int.Parse(vals[1]);
                    newrect.Left = int.Parse(vals[2]);
                    newrect.Right = int.Parse(vals[3]);
                    ConvertSavedDPI(page, newrect);
                }
            }
            else if (change.Property.Equals("EditRectangle"))
            {
                // "EditRectangle" is "index;top;bottom;left;right", where the index counts from 1
                // as get_Rectangle expects. The new edges are in display coordinates and are
                // converted back.
                string[] vals = change.Value.Split(';');
                int id = int.Parse(vals[0]);
                LFRectangle newrect = ann.get_Rectangle(id);
                newrect.Top = int.Parse(vals[1]);
                newrect.Bottom = int.Parse(vals[2]);
                newrect.Left = int.Parse(vals[3]);
                newrect.Right = int.Parse(vals[4]);
                ConvertSavedDPI(page, newrect);
            }
            else if (change.Property.Equals("RemoveRectangle"))
            {

                // The value is the rectangle index, counted from 1.
                int id = int.Parse(change.Value);
                ann.RemoveRectangle((ann.get_Rectangle(id)));

            }
            else if (change.Property.Equals("ClearRectangles"))
            {
                ann.RemoveAllRectangles();
            }
            else if (change.Property.Equals("TextSection"))
            {
                // "TextSection" is "start;end", the character range that GetBlockAnnotationInfo
                // reports as textStartPos and textEndPos.
                string[] vals = change.Value.Split(';');
                ann.Start = int.Parse(vals[0]);
                ann.End = int.Parse(vals[1]);
            }
        }

        /// <summary>
        /// True when the word range [wordStart, wordEnd] overlaps [start, end]. With start 10 and
        /// end 20, the words 5–12, 12–18, 18–25 and 5–25 overlap, while 0–5 and 21–30 do not.
        /// </summary>
        private static bool checkRange(int start, int end, int wordStart, int wordEnd)
        {

            if ((wordStart < start && wordEnd >= start )
                || (wordStart >= start && wordEnd <= end)
                || (wordStart <= end && wordEnd > end))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Finds the character range of the word at an index counted from 1. It walks the page
        /// text, adding each word's length plus its trailing delimiters to a running offset. For
        /// "Hello " followed by "world", index 2 gives start 6 and end 11, with the end exclusive.
        /// An index past the last word, or a word with empty text, gives (0, 0).
        /// </summary>
        public static Pair<int,int> getCharPositionOfWordIndex(LFPage page, int wordIndex)
        {

            ILFText pagetext = page.Text;

            int idx = 0;
            int start = idx;
            int end = idx;
            for (int i = 1; i <= pagetext.WordCount; ++i)
            {
                LFWord word = pagetext.get_Word(i);
                if (!String.IsNullOrEmpty(word.Text))
                {
                    start = idx;
                    end = idx + word.Text.Length;
                    if (wordIndex == i)
                    {
                        return new Pair<int, int>(start, end);


                    }
                }

                // A word with empty text still advances the offset by its trailing delimiters.
                idx += word.Text.Length + word.TrailingDelimiters.Length;


            }
            return new Pair<int, int>(0, 0);

        }

        #endregion
        #region Callout Annotation Methods

        /// <summary>
        /// The focus point is copied as stored, while the box rectangle is converted to display
        /// DPI. The direction is reported in degrees.
        /// </summary>
        private static CalloutAnnotationInfo GetCalloutAnnotationInfo(ILFCalloutAnnotation ann, LFPage page)
        {
            CalloutAnnotationInfo cInfo = new CalloutAnnotationInfo();
            cInfo.FocusPosition = new PointInfo();
            cInfo.FocusPosition.X = ((LFPoint)ann.FocusPosition).x;
            cInfo.FocusPosition.Y = ((LFPoint)ann.FocusPosition).y;
            cInfo.FocusStyle = (int)ann.FocusStyle;
            cInfo.FillColor = (int)ann.FillColor;
            cInfo.LineColor = (int)ann.LineColor;
            cInfo.LineStyle = (int)ann.LineStyle;
            cInfo.Thickness = ann.Thickness;
            cInfo.Opacity = ann.Opacity;
            cInfo.Text = ann.Text;
            cInfo.TextSize = ann.TextSize;
            cInfo.Rectangle = ConvertDisplayDPI(page, ann.Rectangle);
            cInfo.Direction = ((int)ann.Direction * 90);
            return cInfo;
        }

        /// <summary>
        /// The callout defaults mix key families: the colors, width and opacity come from the
        /// RectAnn keys, the line style from LineAnnStyle, and the arrow style from
        /// CalloutHeadStyle, with fallbacks such as width "4" and opacity "80".
        /// </summary>
        private static CalloutAnnotationInfo GetDefaultCalloutAnnotationInfo(LFDatabase db, ILFSecurableTrustee Trustee)
        {
            CalloutAnnotationInfo ainfo = new CalloutAnnotationInfo();
            ainfo.FillColor = ConvertRGBtoInteger(GetAttributeForSecured(db, Trustee, "[DEFAULTS]RectAnnFillColor", true, "RGB(255, 255, 0)"));
            ainfo.LineColor = ConvertRGBtoInteger(GetAttributeForSecured(db, Trustee, "[DEFAULTS]RectAnnLineColor", true, "RGB(0, 0, 0)"));
            ainfo.LineStyle = int.Parse(GetAttributeForSecured(db, Trustee, "[DEFAULTS]LineAnnStyle", true, "0"));
            ainfo.Thickness = int.Parse(GetAttributeForSecured(db, Trustee, "[DEFAULTS]RectAnnLineWidth", true, "4"));
            ainfo.Opacity = int.Parse(GetAttributeForSecured(db, Trustee, "[DEFAULTS]RectAnnOpacity", true, "80"));
            ainfo.FocusStyle = int.Parse(GetAttributeForSecured(db, Trustee, "[DEFAULTS]CalloutHeadStyle", true, "1"));
            return ainfo;
        }

        /// <summary>
        /// Applies one change to a callout. The focus coordinates are written without DPI
        /// conversion, and the box edges go through SetRectDim.
        /// </summary>
        private static void UpdateCalloutAnnotation(ILFCalloutAnnotation ann, AnnotationChangeInfo change, LFPage page)
        {
            if (change.Property.Equals("FocusX"))
            {
                ((LFPoint)ann.FocusPosition).x = int.Parse(change.Value);
            }
            else if (change.Property.Equals("FocusY"))
            {
                ((LFPoint)ann.FocusPosition).y = int.Parse(change.Value);
            }
            else if (change.Property.Equals("FocusStyle"))
            {
                ann.FocusStyle = (Line_Ending)int.Parse(change.Value);
            }
            else if (change.Property.Equals("FillColor"))
            {
                // FillColor is parsed as an int and then cast, so "-1" is stored as 4294967295.
                // LineColor uses uint.Parse, which rejects a negative value.
                ann.FillColor = (uint)int.Parse(change.Value);
            }
            else if (change.Property.Equals("LineColor"))
            {
                ann.LineColor = uint.Parse(change.Value);
            }
            else if (change.Property.Equals("LineStyle"))
            {
                ann.LineStyle = (Line_Style)int.Parse(change.Value);
            }
            else if (change.Property.Equals("Thickness"))
            {
                ann.Thickness = short.Parse(change.Value);
            }
            else if (change.Property.Equals("Opacity"))
            {
                ann.Opacity = short.Parse(change.Value);
            }
            else if (change.Property.Equals("TextSize"))
            {
                int val = int.Parse(change.Value);
                // Because TEXT_SIZE_FACTOR is 1, a size of 14 is stored as 14, and zero or a
                // negative value is stored as 1.
                ann.TextSize = val > 0 ? val / TEXT_SIZE_FACTOR : TEXT_SIZE_FACTOR;
            }
            else if (change.Property.Equals("Text"))
            {
                ann.Text = change.Value;
            }
            else if (change.Property.Equals("Top") || change.Property.Equals("Bottom")
                || change.Property.Equals("Left") || change.Property.Equals("Right"))
            {
                LFRectangle rect = ann.Rectangle;
                SetRectDim(change, rect, page);
            }
            else if (change.Property.Equals("Direction"))
            {
                ann.Direction = (Direction)Convert.ToInt32(int.Parse(change.Value) / 90);
            }

        }
        #endregion
        #region Line Annotation methods
        /// <summary>
        /// Both end points are converted to display DPI. The line's EndColor is reported as
        /// FillColor.
        /// </summary>
        private static LineAnnotationInfo GetLineAnnotationInfo(ILFLineAnnotation ann, LFPage page)
        {
            LineAnnotationInfo lInfo = new LineAnnotationInfo();
            lInfo.BeginPosition = new PointInfo();
            System.Drawing.Point newpt = ConvertDisplayDPI(page, ann.BeginPosition);
            lInfo.BeginPosition.X = newpt.X;
            lInfo.BeginPosition.Y = newpt.Y;
            lInfo.BeginStyle = (int)ann.BeginStyle;
            lInfo.EndPosition = new PointInfo();
            System.Drawing.Point newpt2 = ConvertDisplayDPI(page, ann.EndPosition);
            lInfo.EndPosition.X = newpt2.X;
            lInfo.EndPosition.Y = newpt2.Y;
            lInfo.EndStyle = (int)ann.EndStyle;
            lInfo.Color = (int)ann.Color;
            lInfo.LineStyle = (int)ann.LineStyle;
            lInfo.Thickness = ann.Thickness;
            lInfo.Opacity = ann.Opacity;
            lInfo.FillColor = (int)ann.EndColor;

            return lInfo;
        }

        /// <summary>
        /// With no stored attributes, a line defaults to head style 0, tail style 2, red with a
        /// black end color, width 4 and opacity 100.
        /// </summary>
        private static LineAnnotationInfo GetDefaultLineAnnotationInfo(LFDatabase db, ILFSecurableTrustee Trustee)
        {
            LineAnnotationInfo ainfo = new LineAnnotationInfo();
            ainfo.BeginStyle = int.Parse(GetAttributeForSecured(db, Trustee, "[DEFAULTS]LineAnnHead", true, "0"));
            ainfo.EndStyle = int.Parse(GetAttributeForSecured(db, Trustee, "[DEFAULTS]LineAnnTail", true, "2"));
            ainfo.Color = ConvertRGBtoInteger(GetAttributeForSecured(db, Trustee, "[DEFAULTS]LineAnnColor", true, "RGB(255, 0, 0)"));
            ainfo.LineStyle = int.Parse(GetAttributeForSecured(db, Trustee, "[DEFAULTS]LineAnnStyle", true, "0"));
            ainfo.FillColor = ConvertRGBtoInteger(GetAttributeForSecured(db, Trustee, "[DEFAULTS]LineAnnEndColor", true, "RGB(0, 0, 0)"));
            ainfo.Thickness = int.Parse(GetAttributeForSecured(db, Trustee, "[DEFAULTS]LineAnnWidth", true, "4"));
            ainfo.Opacity = int.Parse(GetAttributeForSecured(db, Trustee, "[DEFAULTS]LineAnnOpacity", true, "100"));
            return ainfo;
        }
        /// <summary>
        /// Each coordinate change goes through SetPtDim. It converts the point to display DPI,
        /// replaces one axis with the client value, and converts the point back, so the other axis
        /// survives, subject to truncation.
        /// </summary>
        private static void UpdateLineAnnotation(ILFLineAnnotation ann, AnnotationChangeInfo change, LFPage page)
        {
            if (change.Property.Equals("BeginX"))
            {
                LFPoint val = ann.BeginPosition;
                SetPtDim(change, val, page, true);
            }
            else if (change.Property.Equals("BeginY"))
            {
                LFPoint val = ann.BeginPosition;
                SetPtDim(change, val, page, false);
            }
            else if (change.Property.Equals("BeginStyle"))
            {
                ann.BeginStyle = (Line_Ending)int.Parse(change.Value);
            }

            else if (change.Property.Equals("EndX"))
            {
                LFPoint val = ann.EndPosition;
                SetPtDim(change, val, page, true);
            }
            else if (change.Property.Equals("EndY"))
            {
                LFPoint val = ann.EndPosition;
                SetPtDim(change, val, page, false);
            }
            else if (change.Property.Equals("EndStyle"))
            {
                ann.EndStyle = (Line_Ending)int.Parse(change.Value);
            }
            else if (change.Property.Equals("Color"))
            {
                ann.Color = uint.Parse(change.Value);
            }
            else if (change.Property.Equals("LineStyle"))
            {
                ann.LineStyle = (Line_Style)int.Parse(change.Value);
            }
            else if (change.Property.Equals("Thickness"))
            {
                ann.Thickness = short.Parse(change.Value);
            }
            else if (change.Property.Equals("Opacity"))
            {
                ann.Opacity = short.Parse(change.Value);
            }
            else if (change.Property.Equals("FillColor"))
            {
                ann.EndColor = uint.Parse(change.Value);
            }
        }
        #endregion
        #region Rectangle Annotation methods
        private static RectangleAnnotationInfo GetRectangleAnnotationInfo(ILFRectangleAnnotation ann, LFPage page)
        {
            RectangleAnnotationInfo newInfo = new RectangleAnnotationInfo();
            newInfo.BoxStyle = (int)ann.BoxStyle;
            newInfo.FillColor = (int)ann.FillColor;
            newInfo.LineColor = (int)ann.LineColor;
            newInfo.LineStyle = (int)ann.LineStyle;
            newInfo.Thickness = ann.Thickness;
            newInfo.Opacity = ann.Opacity;
            newInfo.Rectangle = ConvertDisplayDPI(page, ann.Rectangle);
            return newInfo;
        }

        private static RectangleAnnotationInfo GetDefaultRectangleAnnotationInfo(LFDatabase db, ILFSecurableTrustee Trustee)
        {
            RectangleAnnotationInfo ainfo = new RectangleAnnotationInfo();
            ainfo.FillColor = ConvertRGBtoInteger(GetAttributeForSecured(db, Trustee, "[DEFAULTS]RectAnnFillColor", true, "RGB(255, 255, 0)"));
            ainfo.LineStyle = int.Parse(GetAttributeForSecured(db, Trustee, "[DEFAULTS]RectAnnLineStyle", true, "0"));
            ainfo.Thickness = int.Parse(GetAttributeForSecured(db, Trustee, "[DEFAULTS]RectAnnLineWidth", true, "4"));
            ainfo.LineColor = ConvertRGBtoInteger(GetAttributeForSecured(db, Trustee, "[DEFAULTS]RectAnnLineColor", true, "RGB(0, 0, 0)"));
            ainfo.Opacity = int.Parse(GetAttributeForSecured(db, Trustee, "[DEFAULTS]RectAnnOpacity", true, "80"));
            return ainfo;
        }
        /// <summary>
        /// Looks up a default attribute on the user trustee first. When TestEveryone is set, it
        /// then tries the trustee that the database returns for a fixed SID, and finally falls back
        /// to defaultvalue. Every caller here passes true. The text is returned unchecked, so a
        /// malformed stored value makes the caller's int.Parse or ConvertRGBtoInteger throw.
        /// </summary>
        private static string GetAttributeForSecured(LFDatabase db, ILFSecurableTrustee SecurableTrustee, string attribute, bool TestEveryone, string defaultvalue)
        {
            if (SecurableTrustee.get_HasAttribute(attribute))
            {
                return SecurableTrustee.get_Attribute(attribute);
            }
            else if (TestEveryone)
            {
                ILFSecurableTrustee everyone = (ILFSecurableTrustee)db.GetTrusteeBySID("S-1-1-0");
                if (everyone.get_HasAttribute(attribute))
                {
                    return everyone.get_Attribute(attribute);
                }
                else
                {
                    return defaultvalue;
                }
            }
            else
            {
                return defaultvalue;
            }

        }

        /// <summary>
        /// Applies one change to a rectangle annotation. Colors, styles and sizes are parsed from
        /// the change text, and each edge change goes through SetRectDim in display coordinates.
        /// </summary>
        private static void UpdateRectangleAnnotation(ILFRectangleAnnotation ann, AnnotationChangeInfo change, LFPage page)
        {
            if (change.Property.Equals("BoxStyle"))
            {
                ann.BoxStyle = (Box_Style)int.Parse(change.Value);
            }
            else if (change.Property.Equals("FillColor"))
            {
                // As for callouts, FillColor accepts a negative int and wraps it to a large
                // unsigned value, while LineColor does not accept one.
                ann.FillColor = (uint)int.Parse(change.Value);
            }
            else if (change.Property.Equals("LineColor"))
            {
                ann.LineColor = uint.Parse(change.Value);
            }
            else if (change.Property.Equals("LineStyle"))
            {
                ann.LineStyle = (Line_Style)int.Parse(change.Value);
            }
            else if (change.Property.Equals("Thickness"))
            {
                ann.Thickness = short.Parse(change.Value);
            }
            else if (change.Property.Equals("Opacity"))
            {
                ann.Opacity = short.Parse(change.Value);
            }
            else if (change.Property.Equals("Top"))
            {
                LFRectangle rect = ann.Rectangle;
                SetRectDim(change, rect, page);
                ann.BoxStyle = ann.BoxStyle;
            }
            else if (change.Property.Equals("Bottom"))
            {
                LFRectangle rect = ann.Rectangle;
                SetRectDim(change, rect, page);
            }
            else if (change.Property.Equals("Left"))
            {
                LFRectangle rect = ann.Rectangle;
                SetRectDim(change, rect, page);
            }
            else if (change.Property.Equals("Right"))
            {
                LFRectangle rect = ann.Rectangle;
                SetRectDim(change, rect, page);
            }
        }
        #endregion
        #region Stamp Annotation methods

        /// <summary>
        /// Builds the stamp info. When the stored rectangle has Right and Bottom both 0, its size
        /// is read from the stamp data instead: four bytes are skipped, then the width and height
        /// are read as little-endian UInt32 values. With Left 100, Top 50, width 200 and height 80,
        /// this gives Right 300 and Bottom 130.
        /// </summary>
        private static StampAnnotationInfo GetStampAnnotationInfo(ILFStampAnnotation ann, LFDatabase db, LFPage page)
        {
            RectangleInfo rect = GetRectangleInfo(ann.Rectangle);

            if (rect.Right == 0 && rect.Bottom == 0)
            {
                BinaryReader fr = null;
                try
                {
                    MemoryStream mb0 = new MemoryStream((byte[])ann.Data);
                    fr = new BinaryReader(mb0);
                    fr.ReadBytes(4);
                    uint wid = fr.ReadUInt32();
                    uint hei = fr.ReadUInt32();
                    rect.Right = rect.Left + (int)wid;
                    rect.Bottom = rect.Top + (int)hei;
                }


                finally
                {
                    if (fr != null) fr.Close();
                }

            }

            // The same two header values are read again for every stamp as its natural width and
            // height.
            StampAnnotationInfo stampInfo = new StampAnnotationInfo();

            BinaryReader r = null;

            try
            {
                MemoryStream mb = new MemoryStream((byte[])ann.Data);
                r = new BinaryReader(mb);
                r.ReadBytes(4);
                stampInfo.NaturalWidth = (int)r.ReadUInt32();
                stampInfo.NaturalHeight = (int)r.ReadUInt32();
            }
            finally
            {
                if (r != null) r.Close();
            }


            stampInfo.Color = (int)ann.Color;
            stampInfo.Rectangle = AnnotationUtil.ConvertDisplayDPI(page, rect);
            stampInfo.Rotation = (int)ann.Rotation;
            stampInfo.IsCommon = ann.IsCommon;
            stampInfo.Opacity = ann.Opacity;
            // Names are looked up only for common stamps, from the public or the personal set
            // according to IsPublic. Any lookup error is ignored and leaves StampName at its
            // default, and stamps that are not common get null.
            if (stampInfo.IsCommon)
            {
                try
                {
                    if (ann.IsPublic)
                    {
                        LFCommonStamp p = db.GetPublicStampByID(ann.StampID);
                        stampInfo.StampName = p != null ? p.Name : string.Empty;
                    }
                    else
                    {
                        LFCommonStamp p = db.GetPersonalStampByID(ann.StampID);
                        stampInfo.StampName = p != null ? p.Name : string.Empty;
                    }

                }
                catch (Exception )
                {
                }

            }
            else
            {
                stampInfo.StampName = null;
            }

            // Public stamp ids are plain, while the others get a "P" prefix, so stamp 12 becomes
            // "12" or "P12", the form UpdateStampAnnotation parses back.
            stampInfo.StampID = (ann.IsPublic ? "" : "P") + ann.StampID;
            return stampInfo;
        }

        private static StampAnnotationInfo GetDefaultStampInfo(LFDatabase db, ILFSecurableTrustee Trustee)
        {
            StampAnnotationInfo ainfo = new StampAnnotationInfo();
            ainfo.Color = ConvertRGBtoInteger(GetAttributeForSecured(db, Trustee, "[DEFAULTS]StampAnnColor", true, "RGB(0, 0, 0)"));
            ainfo.Opacity = int.Parse(GetAttributeForSecured(db, Trustee, "[DEFAULTS]StampAnnOpacity", true, "100"));
            ainfo.Rotation = 0;//default rotation
            return ainfo;
        }

        /// <summary>
        /// Edits one edge of a stored rectangle in display coordinates. The rectangle is first
        /// converted to display DPI and written back, then the named edge is replaced, and finally
        /// the whole rectangle is converted back to stored DPI. Top and Left are clamped to at
        /// least 0, so a "Top" of -5 sets Top to 0.
        /// </summary>
        private static void SetRectDim(AnnotationChangeInfo change, LFRectangle rect, LFPage page)
        {
            RectangleInfo newrectinfo = ConvertDisplayDPI(page, rect);
            rect.Top = newrectinfo.Top;
            rect.Right = newrectinfo.Right;
            rect.Left = newrectinfo.Left;
            rect.Bottom = newrectinfo.Bottom;


            if (change.Property.Equals("Top"))
            {
                rect.Top = Math.Max(0, int.Parse(change.Value));
            }
            else if (change.Property.Equals("Bottom"))
            {
                rect.Bottom = int.Parse(change.Value);
            }
            else if (change.Property.Equals("Left"))
            {
                rect.Left = Math.Max(0, int.Parse(change.Value));
            }
            else if (change.Property.Equals("Right"))
            {
                rect.Right = int.Parse(change.Value);
            }
            ConvertSavedDPI(page, rect);

        }
        /// <summary>
        /// Resolves relativePath against baseDir, or against the current directory when baseDir is
        /// empty. It throws ArgumentException unless the full path lies under that root, compared
        /// ignoring case. So "..\\x.png" resolves outside the root and throws, while "x.png"
        /// returns the full path inside it.
        /// </summary>
        private static string GetPathInsideFolder(string baseDir, string relativePath)
        {
            string root = System.IO.Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
            string fullPath = System.IO.Path.GetFullPath(System.IO.Path.Combine(root, relativePath));
            string prefix = root.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) ? root : root + System.IO.Path.DirectorySeparatorChar;
            if (!fullPath.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("Invalid stamp file name.");
            }
            return fullPath;
        }
        /// <summary>
        /// Point form of SetRectDim. The point is converted to display DPI, one axis is replaced by
        /// the client value while the other keeps its display value, and the point is converted
        /// back to stored DPI in place.
        /// </summary>
        private static void SetPtDim(AnnotationChangeInfo change, LFPoint lfpt, LFPage page, bool isxvalue)
        {
            System.Drawing.Point newpt = ConvertDisplayDPI(page, lfpt);
            if (isxvalue)
            {
                lfpt.x = int.Parse(change.Value);
                lfpt.y = newpt.Y;
            }
            else
            {
                lfpt.x = newpt.X;
                lfpt.y = int.Parse(change.Value);
            }
            ConvertSavedDPI(page, lfpt);

        }
        /// <summary>
        /// Applies one change to a stamp: its color, its box edges through SetRectDim, its
        /// rotation, its opacity, or the stamp itself through "StampID".
        /// </summary>
        private static void UpdateStampAnnotation(ILFStampAnnotation ann, AnnotationChangeInfo change, LFDatabase db, LFPage page)
        {

            if (change.Property.Equals("FillColor"))
            {

                ann.Color = uint.Parse(change.Value);


            }
            else if (change.Property.Equals("Top") || change.Property.Equals("Bottom")
                || change.Property.Equals("Left") || change.Property.Equals("Right"))
            {
                LFRectangle rect = ann.Rectangle;
                SetRectDim(change, rect, page);
            }
            else if (change.Property.Equals("Rotation"))
            {
                // A rotation that is a multiple of 90 is stored as sent. Any other value is
                // reduced modulo 360 and rounded down to a multiple of 90, so 200 gives 180 and
                // 400 gives 0, because 40 rounds down to 0.
                int newRot = int.Parse(change.Value);
                if (newRot % 90 == 0)
                {
                    ann.Rotation = (Rotation_Amount)int.Parse(change.Value);
                }
                else
                {

                    ann.Rotation = (Rotation_Amount)((newRot % 360) / 90 * 90);
                }

            }
            else if (change.Property.Equals("StampID"))
            {
                // "P12" selects personal stamp 12, and "12" selects public stamp 12. A value
                // starting "OTS_" instead names a file under the temp directory whose bytes become
                // the stamp data. That file is read only after GetPathInsideFolder has resolved
                // the name and checked that it stays under that directory.
                bool isPublic = !change.Value.StartsWith("P");
                bool imageBased = change.Value.StartsWith("OTS_");
                if (!imageBased)
                {
                    int val = isPublic ? int.Parse(change.Value) : int.Parse(change.Value.Substring(1));
                    LFCommonStamp stamp = isPublic ? db.GetPublicStampByID(val) : db.GetPersonalStampByID(val);
                    ann.Stamp = stamp;
                }
                else
                {
                    string fileName = GetPathInsideFolder(Configuration.GetTempDirectoryPath(), change.Value.Substring(4));
                    ann.Data = System.IO.File.ReadAllBytes(fileName);
                }
            }
            else if (change.Property.Equals("Opacity"))
            {
                ann.Opacity = short.Parse(change.Value);
            }
        }
        #endregion
        #region Sticky Note Annotation Methods

        /// <summary>
        /// Reads the note's text and color, and converts its position to display DPI.
        /// </summary>
        private static StickyNoteAnnotationInfo GetStickyNoteAnnotationInfo(ILFStickyNote ann, LFPage page)
        {
            StickyNoteAnnotationInfo stickInfo = new StickyNoteAnnotationInfo();

            stickInfo.Text = ann.Text;
            stickInfo.Color = (int)ann.Color;

            stickInfo.Position = new PointInfo();
            System.Drawing.Point newpt = ConvertDisplayDPI(page, ann.Position);
            stickInfo.Position.X = newpt.X;
            stickInfo.Position.Y = newpt.Y;
            return stickInfo;
        }

        private static StickyNoteAnnotationInfo GetDefaultStickyNoteAnnotationInfo(LFDatabase db, ILFSecurableTrustee Trustee)
        {
            StickyNoteAnnotationInfo ainfo = new StickyNoteAnnotationInfo();
            // A sticky note defaults to "RGB(255, 255, 0)", which packs to 65535.
            ainfo.Color = ConvertRGBtoInteger(GetAttributeForSecured(db, Trustee, "[DEFAULTS]StickyNoteColor", true, "RGB(255, 255, 0)"));
            return ainfo;
        }

        /// <summary>
        /// Applies one change to a sticky note. KeepHistory arrives as "True" or "False" from
        /// val.ToString in ApplyAnnotationChanges and is parsed with bool.Parse.
        /// </summary>
        private static void UpdateStickyNoteAnnotation(ILFStickyNote ann, AnnotationChangeInfo change, LFPage page)
        {
            if (change.Property.Equals("Text"))
            {
                ann.Text = change.Value;

            }
            else if (change.Property.Equals("FillColor"))
            {
                ann.Color = uint.Parse(change.Value);
            }
            else if (change.Property.Equals("X"))
            {
                SetPtDim(change, ann.Position, page, true);
            }
            else if (change.Property.Equals("Y"))
            {
                SetPtDim(change, ann.Position, page, false);
            }
            else if (change.Property.Equals("KeepHistory"))
            {
                ann.KeepHistory = bool.Parse(change.Value);
            }
        }
        #endregion
        #region Textbox Annotation methods
        /// <summary>
        /// Reads the textbox styling, text and size, converts its rectangle to display DPI, and
        /// reports its direction in degrees.
        /// </summary>
        private static TextboxAnnotationInfo GetTextboxAnnotationInfo(ILFTextboxAnnotation ann, LFPage page)
        {
            TextboxAnnotationInfo textInfo = new TextboxAnnotationInfo();

            textInfo.Text = ann.Text;
            textInfo.FillColor = (int)ann.FillColor;
            textInfo.LineColor = (int)ann.LineColor;
            textInfo.LineStyle = (int)ann.LineStyle;
            textInfo.Thickness = ann.Thickness;
            textInfo.Opacity = ann.Opacity;
            textInfo.TextSize = ann.TextSize;
            textInfo.Rectangle = ConvertDisplayDPI(page, ann.Rectangle);
            textInfo.Direction = ((int)ann.Direction * 90);
            return textInfo;
        }

        /// <summary>
        /// Textbox defaults read the same keys as rectangle defaults, so the two types share one
        /// set of stored values.
        /// </summary>
        private static TextboxAnnotationInfo GetDefaultTextboxAnnotationInfo(LFDatabase db, ILFSecurableTrustee Trustee)
        {
            TextboxAnnotationInfo ainfo = new TextboxAnnotationInfo();
            ainfo.FillColor = ConvertRGBtoInteger(GetAttributeForSecured(db, Trustee, "[DEFAULTS]RectAnnFillColor", true, "RGB(255, 255, 0)"));
            ainfo.LineColor = ConvertRGBtoInteger(GetAttributeForSecured(db, Trustee, "[DEFAULTS]RectAnnLineColor", true, "RGB(0, 0, 0)"));
            ainfo.LineStyle = int.Parse(GetAttributeForSecured(db, Trustee, "[DEFAULTS]RectAnnLineStyle", true, "0"));
            ainfo.Thickness = int.Parse(GetAttributeForSecured(db, Trustee, "[DEFAULTS]RectAnnLineWidth", true, "4"));
            ainfo.Opacity = int.Parse(GetAttributeForSecured(db, Trustee, "[DEFAULTS]RectAnnOpacity", true, "80"));
            return ainfo;
        }

        /// <summary>
        /// Applies one change to a textbox. It follows the callout rules: FillColor accepts a
        /// negative int by wrapping it, a size of zero or less is stored as 1, and a direction in
        /// degrees is divided by 90.
        /// </summary>
        private static void UpdateTextboxAnnotation(ILFTextboxAnnotation ann, AnnotationChangeInfo change, LFPage page)
        {
            if (change.Property.Equals("Text"))
            {
                ann.Text = change.Value;
            }
            else if (change.Property.Equals("FillColor"))
            {
                ann.FillColor = (uint)int.Parse(change.Value);
            }
            else if (change.Property.Equals("LineColor"))
            {
                ann.LineColor = uint.Parse(change.Value);
            }
            else if (change.Property.Equals("LineStyle"))
            {
                ann.LineStyle = (Line_Style)int.Parse(change.Value);
            }
            else if (change.Property.Equals("Thickness"))
            {
                ann.Thickness = short.Parse(change.Value);
            }
            else if (change.Property.Equals("Opacity"))
            {
                ann.Opacity = short.Parse(change.Value);
            }
            else if (change.Property.Equals("TextSize"))
            {
                int val = int.Parse(change.Value);

                ann.TextSize = val > 0 ? val / TEXT_SIZE_FACTOR : TEXT_SIZE_FACTOR;
            }
            else if (change.Property.Equals("Top") || change.Property.Equals("Bottom")
                || change.Property.Equals("Left") || change.Property.Equals("Right"))
            {
                LFRectangle rect = ann.Rectangle;
                SetRectDim(change, rect, page);
            }
            else if (change.Property.Equals("Direction"))
            {
                ann.Direction = (Direction)Convert.ToInt32(int.Parse(change.Value) / 90);
            }

        }
        #endregion
        #region Vector Annotation methods

        /// <summary>
        /// Builds vector info with one array slot per point. Null points are kept as null entries
        /// so that indexes line up, and the other points are converted to display DPI. FillColor is
        /// reported only for FS_SOLID; any other fill style gives -1.
        /// </summary>
        private static VectorAnnotationInfo GetVectorAnnotation(ILFVectorAnnotation ann, LFPage page)
        {
            VectorAnnotationInfo vecInfo = new VectorAnnotationInfo();
            vecInfo.Color = (int)ann.Color;
            vecInfo.LineStyle = (int)ann.LineStyle;
            vecInfo.Thickness = ann.Thickness;
            vecInfo.Opacity = ann.Opacity;
            vecInfo.Points = new PointInfo[ann.Count];
            if (ann.FillStyle == Fill_Style.FS_SOLID)
            {
                vecInfo.FillColor = (int)ann.FillColor;
            }
            else
            {
                vecInfo.FillColor = -1;
            }

            int index = 0;
            foreach (LFPoint lfpt in ann)
            {
                PointInfo point = (lfpt == null) ? null : new PointInfo();
                if (lfpt != null)
                {
                    System.Drawing.Point newpt = ConvertDisplayDPI(page, lfpt);
                    point.X = newpt.X;
                    point.Y = newpt.Y;
                }
                vecInfo.Points[index] = point;
                index++;
            }

            return vecInfo;
        }

        /// <summary>
        /// Freehand and polygon defaults read the same keys. The PolyFillColor fallback "RGB(0, 0,
        /// -1)" packs to -65536, which means no fill.
        /// </summary>
        private static VectorAnnotationInfo GetDefaultFreehandAnnotationInfo(LFDatabase db, ILFSecurableTrustee Trustee)
        {
            VectorAnnotationInfo ainfo = new VectorAnnotationInfo();
            ainfo.Color = ConvertRGBtoInteger(GetAttributeForSecured(db, Trustee, "[DEFAULTS]LineAnnColor", true, "RGB(255, 0, 0)"));
            ainfo.FillColor = ConvertRGBtoInteger(GetAttributeForSecured(db, Trustee, "[DEFAULTS]PolyFillColor", true, "RGB(0, 0, -1)"));
            ainfo.LineStyle = int.Parse(GetAttributeForSecured(db, Trustee, "[DEFAULTS]RectAnnLineStyle", true, "0"));
            ainfo.Thickness = int.Parse(GetAttributeForSecured(db, Trustee, "[DEFAULTS]LineAnnWidth", true, "4"));
            ainfo.Opacity = int.Parse(GetAttributeForSecured(db, Trustee, "[DEFAULTS]LineAnnOpacity", true, "80"));
            return ainfo;
        }

        private static VectorAnnotationInfo GetDefaultPolygonAnnotationInfo(LFDatabase db, ILFSecurableTrustee Trustee)
        {
            VectorAnnotationInfo ainfo = new VectorAnnotationInfo();
            ainfo.Color = ConvertRGBtoInteger(GetAttributeForSecured(db, Trustee, "[DEFAULTS]LineAnnColor", true, "RGB(255, 0, 0)"));
            ainfo.FillColor = ConvertRGBtoInteger(GetAttributeForSecured(db, Trustee, "[DEFAULTS]PolyFillColor", true, "RGB(0, 0, -1)"));
            ainfo.LineStyle = int.Parse(GetAttributeForSecured(db, Trustee, "[DEFAULTS]RectAnnLineStyle", true, "0"));
            ainfo.Thickness = int.Parse(GetAttributeForSecured(db, Trustee, "[DEFAULTS]LineAnnWidth", true, "4"));
            ainfo.Opacity = int.Parse(GetAttributeForSecured(db, Trustee, "[DEFAULTS]LineAnnOpacity", true, "80"));
            return ainfo;
        }

        /// <summary>
        /// Applies one change to a freehand or polygon annotation. It returns true when the change
        /// did not take effect, which ApplyAnnotationChanges uses to try it once more after the
        /// other changes. With rethrow true, an exception from Translate propagates.
        /// </summary>
        private static bool UpdateVectorAnnotation(ILFVectorAnnotation ann, AnnotationChangeInfo change, LFPage page, bool rethrow)
        {
            bool failed = false;
            if (change.Property.Equals("Color"))
            {
                ann.Color = uint.Parse(change.Value);
            }
            else if (change.Property.Equals("FillColor"))
            {
                // A negative color clears the fill and stores 0. For example, -1 or -65536 gives
                // FS_NONE, while 255 sets a solid fill.
                if (int.Parse(change.Value) >= 0)
                {
                    ann.FillColor = uint.Parse(change.Value);
                    ann.FillStyle = Fill_Style.FS_SOLID;
                }
                else
                {
                    ann.FillColor = 0;
                    ann.FillStyle = Fill_Style.FS_NONE;
                }

            }
            else if (change.Property.Equals("LineStyle"))
            {
                ann.LineStyle = (Line_Style)int.Parse(change.Value);
            }
            else if (change.Property.Equals("Thickness"))
            {
                ann.Thickness = short.Parse(change.Value);
            }
            else if (change.Property.Equals("Opacity"))
            {
                ann.Opacity = short.Parse(change.Value);
            }
            else if (change.Property.Equals("AddPoint"))
            {
                // "AddPoint" lists "x;y" pairs separated by "###", stored as sent without DPI
                // conversion. A pair of exactly "0;0" adds a break instead of a point, so
                // "10;20###0;0###30;40" adds a point, a break, then another point.
                string[] delimiters = { "###" };
                string[] ptses = change.Value.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
                foreach (string pt in ptses)
                {
                    string[] vals = pt.Split(';');
                    if (int.Parse(vals[0]) == 0 && int.Parse(vals[1]) == 0)
                    {
                        ann.AddBreak();
                    }
                    else
                    {
                        LFPoint newpt = ann.AddPoint();
                        newpt.x = int.Parse(vals[0]);
                        newpt.y = int.Parse(vals[1]);
                    }
                }
            }
            else if (change.Property.Equals("AddBreak"))
            {
                ann.AddBreak();
            }
            else if (change.Property.Equals("Translate"))
            {
                // "Translate" is "dx;dy". The points read in the loop are checked against the page
                // image size first. If any would leave 0 to Width or 0 to Height, the method
                // returns true and nothing moves, and the second pass in ApplyAnnotationChanges
                // gets the same result.
                string[] vals = change.Value.Split(';');
                int dx = int.Parse(vals[0]);
                int dy = int.Parse(vals[1]);
                LFImage img = page.Image;
                for (int i = 1; i < ann.Count; i++)
                {
                    LFPoint pt = ann[i];
                    if (pt != null)
                    {
                        int newx = pt.x + dx;
                        int newy = pt.y + dy;
                        // if we're going to move a point out of bounds, skip the translation
                        if (newx < 0 || newx > img.Width ||
                            newy < 0 || newy > img.Height)
                        {
                            return true;
                        }
                    }
                }
                // An exception from Translate sets the failure flag. It is swallowed on the first
                // pass and rethrown on the second.
                try
                {
                    ann.Translate(dx, dy);
                }
                catch (Exception e)
                {
                    failed = true;
                    if (rethrow)
                    {
                        throw e;
                    }
                }
            }
            else if (change.Property.StartsWith("MovePoint"))
            {
                // "MovePoint" is nine characters long, so "MovePoint3" gives id 3 and moves the
                // point at index 4. With the value "5;-2", 5 is added to its x and -2 to its y,
                // without DPI conversion.
                int id = int.Parse(change.Property.Substring(9));
                string[] vals = change.Value.Split(';');
                int dx = int.Parse(vals[0]);
                int dy = int.Parse(vals[1]);
                LFPoint pt = ann[id + 1];
                if (pt != null)
                {
                    pt.x += dx;
                    pt.y += dy;
                }
            }
            else if (change.Property.Equals("ClearPoints"))
            {
                ann.RemoveAllPoints();
            }
            return failed;
        }
        #endregion
        /// <summary>
        /// The upper left corner of what an annotation covers (its rectangle, the top left of its
        /// rectangles or points, or its position), so annotations can be put in reading order.
        /// </summary>
        public static Obnevio.RepositoryAccess.Common.LfPoint GetUpperLeft(AnnotationInfo annotation)
        {
            List<RectangleInfo> rects = new List<RectangleInfo>();
            List<PointInfo> points = new List<PointInfo>();
            MoreAnnotationInfo more = annotation.MoreInfo;
            // Rectangles and points are gathered from whichever info type the annotation carries.
            // Null rectangle arrays and null point arrays are skipped.
            if (more is BlockAnnotationInfo && ((BlockAnnotationInfo)more).Rectangles != null) rects.AddRange(((BlockAnnotationInfo)more).Rectangles);
            if (more is BitmapAnnotationInfo) rects.Add(((BitmapAnnotationInfo)more).Rectangle);
            if (more is CalloutAnnotationInfo) rects.Add(((CalloutAnnotationInfo)more).Rectangle);
            if (more is RectangleAnnotationInfo) rects.Add(((RectangleAnnotationInfo)more).Rectangle);
            if (more is StampAnnotationInfo) rects.Add(((StampAnnotationInfo)more).Rectangle);
            if (more is TextboxAnnotationInfo) rects.Add(((TextboxAnnotationInfo)more).Rectangle);
            if (more is LineAnnotationInfo) points.AddRange(new[] { ((LineAnnotationInfo)more).BeginPosition, ((LineAnnotationInfo)more).EndPosition });
            if (more is VectorAnnotationInfo && ((VectorAnnotationInfo)more).Points != null) points.AddRange(((VectorAnnotationInfo)more).Points);
            if (more is StickyNoteAnnotationInfo) points.Add(((StickyNoteAnnotationInfo)more).Position);
            if (more is AttachmentAnnotationInfo) points.Add(((AttachmentAnnotationInfo)more).Position);
            foreach (RectangleInfo rect in rects)
            {
                if (rect != null)
                {
                    // Each rectangle contributes its smallest X and smallest Y, so inverted edges
                    // still yield its top-left corner.
                    points.Add(new PointInfo { X = Math.Min(rect.Left, rect.Right), Y = Math.Min(rect.Top, rect.Bottom) });
                }
            }
            // Null positions and null vector points are dropped before the minimum is taken.
            points.RemoveAll(p => p == null);
            if (points.Count == 0)
            {
                // An annotation with no usable rectangle or point is placed at (0, 0).
                return new Obnevio.RepositoryAccess.Common.LfPoint(0, 0);
            }
            // The minimum X and the minimum Y are taken separately and may come from different
            // shapes. A rectangle at Left 50, Top 10 plus a point at (20, 40) gives (20, 10).
            return new Obnevio.RepositoryAccess.Common.LfPoint(points.Min(p => p.X), points.Min(p => p.Y));
        }

        #region Things copied from WebAnnotationInfo

        /// <summary>
        /// Copies the four edges into a RectangleInfo, the same way GetRectangleInfo does.
        /// </summary>
        private static RectangleInfo MakeRect(LFRectangle rect)
        {
            return new RectangleInfo { Top = rect.Top, Bottom = rect.Bottom, Left = rect.Left, Right = rect.Right };
        }
        #endregion

        /// <summary>Every kind of annotation, in the order of its values (the PDF export leaves these out when annotations are not wanted).</summary>
        public static readonly Obnevio.RepositoryAccess.AnnotationType[] AnnTypeOrder =
            (Obnevio.RepositoryAccess.AnnotationType[])Enum.GetValues(typeof(Obnevio.RepositoryAccess.AnnotationType));
    }

    #region AnnotationInfo objects



    /// <summary>
    /// Client-facing attachment data. Position holds the stored coordinates, because
    /// GetAttachmentInfo and UpdateAttachmentAnnotation skip DPI conversion for it.
    /// </summary>
    [Serializable]
    public class AttachmentAnnotationInfo : MoreAnnotationInfo
    {
        public string Filename { get; set; }
        public string MimeType { get; set; }

        public PointInfo Position { get; set; }


    }

    /// <summary>
    /// Client-facing bitmap data. Rectangle is in display coordinates, and the natural size is the
    /// pixel size of the decoded bitmap.
    /// </summary>
    [Serializable]
    public class BitmapAnnotationInfo : MoreAnnotationInfo
    {
        public int Rotation { get; set; }
        public RectangleInfo Rectangle { get; set; }
        public int Opacity { get; set; }
        public int NaturalHeight { get; set; }
        public int NaturalWidth { get; set; }
    }

    /// <summary>
    /// Client-facing data for redaction, highlight, strike and underline annotations. Rectangles
    /// are in display coordinates, Direction is in degrees, and Color is the packed color.
    /// </summary>
    [Serializable]
    public class BlockAnnotationInfo : MoreAnnotationInfo
    {
        public RectangleInfo[] Rectangles { get; set; }

        public int Color { get; set; }
        public int Direction { get; set; }

        /// <summary>
        /// Derived flags: hasTextPos is true when the text range is set and not both 0, and
        /// hasRectangles is true when at least one rectangle exists.
        /// </summary>
        public bool hasTextPos { get; set; }
        public bool hasRectangles { get; set; }
        public int textStartPos { get; set; }
        public int textEndPos { get; set; }
    }

    /// <summary>
    /// Client-facing callout data. Rectangle is in display coordinates, FocusPosition holds stored
    /// coordinates, and Direction is in degrees.
    /// </summary>
    [Serializable]
    public class CalloutAnnotationInfo : MoreAnnotationInfo
    {
        public int FillColor { get; set; }

        public int FocusStyle { get; set; }

        public PointInfo FocusPosition { get; set; }

        public int LineColor { get; set; }

        public int LineStyle { get; set; }

        public int Thickness { get; set; }

        public int Opacity { get; set; }

        public string Text { get; set; }

        public int TextSize { get; set; }

        public RectangleInfo Rectangle { get; set; }
        public int Direction { get; set; }
    }

    /// <summary>
    /// Client-facing line data. Both positions are in display coordinates.
    /// </summary>
    [Serializable]
    public class LineAnnotationInfo : MoreAnnotationInfo
    {
        public PointInfo BeginPosition { get; set; }

        public int BeginStyle { get; set; }

        public PointInfo EndPosition { get; set; }

        public int EndStyle { get; set; }

        public int Color { get; set; }

        public int LineStyle { get; set; }

        public int Thickness { get; set; }

        public int Opacity { get; set; }

        /// <summary>
        /// Holds the line's end color, read from EndColor and written back to EndColor.
        /// </summary>
        public int FillColor { get; set; }

    }

    [Serializable]
    public class RectangleAnnotationInfo : MoreAnnotationInfo
    {
        public int BoxStyle { get; set; }

        public int FillColor { get; set; }

        public int LineColor { get; set; }

        public int LineStyle { get; set; }

        public int Thickness { get; set; }

        public int Opacity { get; set; }
        public RectangleInfo Rectangle { get; set; }
    }

    /// <summary>
    /// Client-facing stamp data. Rectangle is in display coordinates, and the natural size comes
    /// from the width and height read from the stamp data.
    /// </summary>
    [Serializable]
    public class StampAnnotationInfo : MoreAnnotationInfo
    {
        public int Color { get; set; }

        public RectangleInfo Rectangle { get; set; }


        public int Rotation { get; set; }

        public int Opacity { get; set; }

        /// <summary>
        /// Non-public stamps carry a "P" prefix, as in "P12", and public ones are the plain number.
        /// </summary>
        public string StampID { get; set; }
        public bool IsCommon { get; set; }

        public int NaturalHeight { get; set; }

        public int NaturalWidth { get; set; }


        /// <summary>
        /// Stays null for stamps that are not common, and keeps its default when the name lookup
        /// fails.
        /// </summary>
        public string StampName { get; set; }
    }

    /// <summary>
    /// Client-facing sticky note data. Position is in display coordinates.
    /// </summary>
    [Serializable]
    public class StickyNoteAnnotationInfo : MoreAnnotationInfo
    {
        public PointInfo Position { get; set; }

        public string Text { get; set; }

        public int Color { get; set; }
    }

    /// <summary>
    /// Client-facing textbox data. Rectangle is in display coordinates, and Direction is in
    /// degrees.
    /// </summary>
    [Serializable]
    public class TextboxAnnotationInfo : MoreAnnotationInfo
    {
        public int FillColor { get; set; }

        public int LineColor { get; set; }

        public int LineStyle { get; set; }

        public int Thickness { get; set; }

        public int Opacity { get; set; }

        public string Text { get; set; }

        public int TextSize { get; set; }
        public RectangleInfo Rectangle { get; set; }

        public int Direction { get; set; }
    }

    /// <summary>
    /// Client-facing freehand and polygon data. Points are in display coordinates.
    /// </summary>
    [Serializable]
    public class VectorAnnotationInfo : MoreAnnotationInfo
    {
        public int Color { get; set; }

        public int LineStyle { get; set; }

        /// <summary>
        /// -1 means no fill. Otherwise this holds the packed solid fill color.
        /// </summary>
        public int FillColor { get; set; }

        public int Thickness { get; set; }

        public int Opacity { get; set; }

        /// <summary>
        /// Entries can be null; null positions are kept so that array indexes match the
        /// annotation's point order.
        /// </summary>
        public PointInfo[] Points { get; set; }
    }
    #endregion
}
