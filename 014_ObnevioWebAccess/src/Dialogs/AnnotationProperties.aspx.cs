/*
 * Prepares the properties dialog for one or more selected annotations on a document. OnLoad first
 * fills the arrow-head, line-style and shape option lists. ProcessQueryString then reads the
 * repository, the paired annotation and page ids, the document id, the read-only flag and the
 * version. LoadAnnotation turns each id/page pair into a cached annotation record, and
 * LoadAnnotationReasons fetches the redaction reasons. On the first request, FillInInputs decides
 * which controls apply and fills their values, flagging values that differ across the selection.
 * Results collect in one AnnotationPropertiesParams object sent as Master.DialogData, with a title
 * key FillInInputs may change. Failures in these steps are logged and passed through the error
 * field instead of failing the page.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.Web;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Dialogs
{
    /// <summary>
    /// Flat set of public fields sent to the client. The has* flags say which controls apply, the
    /// ann* fields and their peers carry values, and each *Differs flag marks a value that is not
    /// the same across the selected annotations.
    /// </summary>
    public class AnnotationPropertiesParams
    {
        public bool showAppearanceTab = true;
        public bool hasOpacity = false;
        public bool hasAppearance = true;
        /// <summary>
        /// Palette names. FillInInputs replaces the fill palette for sticky notes, redactions and
        /// highlights.
        /// </summary>
        public string fillPalette = "PEN_COLORS";
        public string linePalette = "PEN_COLORS";
        public bool hasFillColor = false;
        public bool hasLineColor = false;
        public bool hasLineWidth = false;
        public bool hasLineStyle = false;
        public bool hasShape = false;
        public bool hasFocusArrow = false;
        public bool hasArrow = false;
        public bool hasTailArrow = false;
        public bool hasText = false;
        public bool hasHistory = false;
        public bool hasSaveDefault = false;
        public bool hasFile = false;
        public bool hasRotation = false;
        public bool hasDirectionProp = false;
        public bool hasTextSize = false;
        public int annFillColor = 0;
        public bool annFillColorDiffers = false;
        public bool fillTransparent = false;
        public bool fillCustom = false;
        public int annLineColor = 0;
        public bool annLineColorDiffers = false;
        public bool lineCustom = false;
        public bool lineTransparent = false;
        public int annThickness = 0;
        public bool annThicknessDiffers = false;
        public int annLineStyle = 0;
        public bool annLineStyleDiffers = false;
        public int annOpacity = 0;
        public bool annOpacityDiffers = false;
        public int annRotation = 0;
        public bool annRotationDiffers = false;
        public int annDirection = 0;
        public bool annDirectionDiffers = false;
        public int annShape = 0;
        public bool annShapeDiffers = false;
        public int annBeginArrow = 0;
        public bool annBeginArrowDiffers = false;
        public int annEndArrow = 0;
        public bool annEndArrowDiffers = false;
        /// <summary>
        /// Replaced only when a selected type has text size; it then holds the size in use, with 12
        /// standing in for a non-positive stored size.
        /// </summary>
        public int textSize = 1;
        public bool textSizeDiffers = false;
        /// <summary>
        /// creatorName, created and lastModified are filled only when exactly one annotation is
        /// selected; a null date becomes "---".
        /// </summary>
        public string creatorName = null;
        public string created = null;
        public string lastModified = null;
        public string fileName = null;
        public string fileType = null;
        public string annComment = null;
        public bool annCommentDiffers = false;
        public bool isPrivate = false;
        public bool isProtected = false;
        public bool isPrivateDisabled = false;
        public bool isProtectedDisabled = false;
        public bool restrictionDiffers = false;
        public string annText = null;
        public bool saveStickyNoteHistory = false;
        public bool keepHistory = false;
        public bool isNew = false;
        /// <summary>
        /// Holds the message of an exception raised while loading the annotations; it stays null
        /// when loading succeeds.
        /// </summary>
        public string error;
        public List<ListObj> availableLineStyles = new List<ListObj>();
        public List<ListObj> availableShapes = new List<ListObj>();
        public List<ListObj> availableBeginArrows = new List<ListObj>();
        public List<ListObj> availableEndArrows = new List<ListObj>();
        public List<CachedRedactionReasons> reasons;
        /// <summary>
        /// Redaction reason id shared by every selected annotation, or -1 once two of them
        /// disagree.
        /// </summary>
        public int AnnotationReason;
        public bool hasRedaction = false;
        public bool hasRedactionReason = false;
        /// <summary>
        /// Starts true, and any non-redaction type met in FillInInputs sets it to false, so it
        /// stays true only for an all-redaction selection.
        /// </summary>
        public bool allRedaction = true;
        public bool hasSeeThroughRedaction = false;
    }

    /// <summary>
    /// One dropdown entry: name is the display text and value is the enum's numeric value as a
    /// string.
    /// </summary>
    public class ListObj
    {
        public string name;
        public string value;
    }

    public partial class AnnotationProperties : AngularDialog
    {
        #region Properties

        /// <summary>
        /// Starts as a string-table key. FillInInputs replaces it with a per-type key, or for a
        /// multiple selection with already formatted text, before OnLoad passes it to
        /// Master.TitleKey.
        /// </summary>
        private string m_titleKey = "ANNOTATION_PROPERTIES_TITLE";
        private string m_repoName;
        public string RepositoryName { get { return m_repoName; } }
        /// <summary>
        /// Parallel to m_pageids: the i-th annotation id lives on the page with the i-th page id,
        /// and LoadAnnotation rejects arrays of different lengths.
        /// </summary>
        private string[] m_annotids;
        private int m_docid;
        public int DocID { get { return m_docid; } }
        /// <summary>
        /// Set from the "ro" query value by bool.Parse, which accepts only true or false in any
        /// letter case and throws otherwise.
        /// </summary>
        protected bool isreadonly = true;
        protected bool registeredChange;
        private long[] m_pageids;
        /// <summary>
        /// Read with Convert.ToInt32, which gives 0 when "v" is absent rather than throwing.
        /// </summary>
        private int m_version;
        /// <summary>
        /// Filled by LoadAnnotation in selection order; every pass in FillInInputs walks it in that
        /// order.
        /// </summary>
        private List<CachedAnnotationInfo> m_anninfos;

        /// <summary>
        /// A new instance is created for each request, so on a postback every field starts from its
        /// default again.
        /// </summary>
        private AnnotationPropertiesParams dialogParams = new AnnotationPropertiesParams();

        public new AngularMasterDialog Master
        {
            get { return (AngularMasterDialog)base.Master; }
        }

        #endregion

        #region Event Handlers

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);

                // The begin and end lists hold the same ten arrow heads in the same order, each
                // labelled through the string table.
                this.dialogParams.availableBeginArrows.Add(new ListObj() { name = StringTable.GetString("NONE"), value = ((int)ArrowHead.None).ToString() });
                this.dialogParams.availableBeginArrows.Add(new ListObj() { name = StringTable.GetString("OPEN"), value = ((int)ArrowHead.Open).ToString() });
                this.dialogParams.availableBeginArrows.Add(new ListObj() { name = StringTable.GetString("CLOSED"), value = ((int)ArrowHead.Closed).ToString() });
                this.dialogParams.availableBeginArrows.Add(new ListObj() { name = StringTable.GetString("OPEN_REVERSED"), value = ((int)ArrowHead.OpenReversed).ToString() });
                this.dialogParams.availableBeginArrows.Add(new ListObj() { name = StringTable.GetString("CLOSED_REVERSED"), value = ((int)ArrowHead.ClosedReversed).ToString() });
                this.dialogParams.availableBeginArrows.Add(new ListObj() { name = StringTable.GetString("BAR"), value = ((int)ArrowHead.Bar).ToString() });
                this.dialogParams.availableBeginArrows.Add(new ListObj() { name = StringTable.GetString("DIAMOND"), value = ((int)ArrowHead.Diamond).ToString() });
                this.dialogParams.availableBeginArrows.Add(new ListObj() { name = StringTable.GetString("ROUND"), value = ((int)ArrowHead.Round).ToString() });
                this.dialogParams.availableBeginArrows.Add(new ListObj() { name = StringTable.GetString("SQUARE"), value = ((int)ArrowHead.Square).ToString() });
                this.dialogParams.availableBeginArrows.Add(new ListObj() { name = StringTable.GetString("SLASH"), value = ((int)ArrowHead.Slash).ToString() });

                this.dialogParams.availableEndArrows.Add(new ListObj() { name = StringTable.GetString("NONE"), value = ((int)ArrowHead.None).ToString() });
                this.dialogParams.availableEndArrows.Add(new ListObj() { name = StringTable.GetString("OPEN"), value = ((int)ArrowHead.Open).ToString() });
                this.dialogParams.availableEndArrows.Add(new ListObj() { name = StringTable.GetString("CLOSED"), value = ((int)ArrowHead.Closed).ToString() });
                this.dialogParams.availableEndArrows.Add(new ListObj() { name = StringTable.GetString("OPEN_REVERSED"), value = ((int)ArrowHead.OpenReversed).ToString() });
                this.dialogParams.availableEndArrows.Add(new ListObj() { name = StringTable.GetString("CLOSED_REVERSED"), value = ((int)ArrowHead.ClosedReversed).ToString() });
                this.dialogParams.availableEndArrows.Add(new ListObj() { name = StringTable.GetString("BAR"), value = ((int)ArrowHead.Bar).ToString() });
                this.dialogParams.availableEndArrows.Add(new ListObj() { name = StringTable.GetString("DIAMOND"), value = ((int)ArrowHead.Diamond).ToString() });
                this.dialogParams.availableEndArrows.Add(new ListObj() { name = StringTable.GetString("ROUND"), value = ((int)ArrowHead.Round).ToString() });
                this.dialogParams.availableEndArrows.Add(new ListObj() { name = StringTable.GetString("SQUARE"), value = ((int)ArrowHead.Square).ToString() });
                this.dialogParams.availableEndArrows.Add(new ListObj() { name = StringTable.GetString("SLASH"), value = ((int)ArrowHead.Slash).ToString() });

                // Line styles are labelled with text patterns that picture the dash style rather
                // than with translated names.
                this.dialogParams.availableLineStyles.Add(new ListObj() { name = "-------------", value = ((int)LineStyles.Solid).ToString() });
                this.dialogParams.availableLineStyles.Add(new ListObj() { name = "- - - - - - -", value = ((int)LineStyles.Dashed).ToString() });
                this.dialogParams.availableLineStyles.Add(new ListObj() { name = ". . . . . . .", value = ((int)LineStyles.Dotted).ToString() });
                this.dialogParams.availableLineStyles.Add(new ListObj() { name = "_._._._._._._", value = ((int)LineStyles.DashDotted).ToString() });
                this.dialogParams.availableLineStyles.Add(new ListObj() { name = "_.._.._.._.._", value = ((int)LineStyles.DashDotDotted).ToString() });

                this.dialogParams.availableShapes.Add(new ListObj() { name = StringTable.GetString("RECTANGLE"), value = ((int)LFSO91Lib.Box_Style.BOXSTYLE_RECTANGLE).ToString() });
                this.dialogParams.availableShapes.Add(new ListObj() { name = StringTable.GetString("ROUNDED_RECTANGLE"), value = ((int)LFSO91Lib.Box_Style.BOXSTYLE_ROUND_RECTANGLE).ToString() });
                this.dialogParams.availableShapes.Add(new ListObj() { name = StringTable.GetString("ELLIPSE"), value = ((int)LFSO91Lib.Box_Style.BOXSTYLE_ELLIPSE).ToString() });

                // Loading problems are caught here, so the title, dialog data and help file below
                // are still set and the client receives the error text.
                try
                {
                    // Order matters: ProcessQueryString sets the ids, document and version that
                    // LoadAnnotation and the later steps read.
                    ProcessQueryString();

                    LoadAnnotation();

                    LoadAnnotationReasons();

                    // On a postback FillInInputs is skipped, so every flag and value sent keeps
                    // its default and the title stays the generic key.
                    if (!Page.IsPostBack)
                    {
                        FillInInputs();
                    }

                    // Checked on every request, including postbacks.
                    this.dialogParams.hasSeeThroughRedaction = hasSeeThroughRedaction();

                }
                catch (Exception exp)
                {
                    Logger.LogImportantException(exp);
                    dialogParams.error = exp.Message;
                }

                // Set after FillInInputs because that method may have changed m_titleKey.
                this.Master.TitleKey = this.m_titleKey;

                this.Master.DialogData = this.dialogParams;

                this.Master.HelpFile = WAConfigHelper.GetHelpUrl("#Annotation%20Properties.htm");
            }
            catch (Exception exception)
            {
                Logger.LogImportantException(exception);
                throw;
            }
        }

        #endregion

        #region Private/Protected

        /// <summary>
        /// Works in three passes over m_anninfos. The first pass turns on flags per annotation
        /// type, so a mixed selection mostly gets the union of its types' flags and the title of
        /// the last type. The second pass turns features off for mixed or multiple selections. The
        /// third copies values; the last annotation's value ends up in each field, and a *Differs
        /// flag is set whenever a value changes from one annotation to the next.
        /// </summary>
        protected void FillInInputs()
        {
            // Creator and dates describe one annotation, so they are shown only for a single
            // selection.
            if (m_anninfos.Count == 1)
            {
                CachedAnnotationInfo annInfo = m_anninfos[0];
                this.dialogParams.creatorName = annInfo.CreatorName;
                this.dialogParams.created = (annInfo.Created == null) ? "---" : annInfo.Created;
                this.dialogParams.lastModified = (annInfo.LastModified == null) ? "---" : annInfo.LastModified;
            }

            // Annotation type determines if we show the Appearance tab & Note History on General tab
            for (int i = 0; i < m_anninfos.Count; i++)
            {
                // Reset for each annotation, so after the loop hasRedaction reflects only the last
                // one. A redaction then a highlight ends false; a highlight then a redaction ends
                // true. A type not listed in the switch changes no flags.
                dialogParams.hasRedaction = false;
                switch (m_anninfos[i].Type)
                {
                    case LFSO91Lib.Annotation_Type.ATTACHMENTANN:
                        dialogParams.showAppearanceTab = false;
                        dialogParams.hasAppearance = false;
                        m_titleKey = "ATTACHMENT_PROPERTIES";
                        dialogParams.hasFile = true;
                        dialogParams.allRedaction = false;
                        break;
                    case LFSO91Lib.Annotation_Type.BITMAPANN:
                        this.m_titleKey = "IMAGE_PROPERTIES";
                        this.dialogParams.hasOpacity = true;
                        dialogParams.allRedaction = false;
                        break;
                    case LFSO91Lib.Annotation_Type.STICKYNOTEANN:
                        this.m_titleKey = "STICKY_NOTE_PROPERTIES";
                        this.dialogParams.hasFillColor = true;
                        this.dialogParams.hasText = true;
                        this.dialogParams.hasHistory = true;
                        this.dialogParams.hasSaveDefault = true;
                        this.dialogParams.fillPalette = "STICKYNOTE_COLORS";
                        dialogParams.allRedaction = false;
                        break;
                    case LFSO91Lib.Annotation_Type.STAMPANN:
                        this.m_titleKey = "STAMP_PROPERTIES";
                        this.dialogParams.hasFillColor = true;
                        this.dialogParams.fillCustom = true;
                        this.dialogParams.hasOpacity = true;
                        this.dialogParams.hasSaveDefault = true;
                        dialogParams.allRedaction = false;
                        break;
                    case LFSO91Lib.Annotation_Type.REDACTANN:
                        this.m_titleKey = "REDACTION_PROPERTIES";
                        this.dialogParams.hasFillColor = true;
                        this.dialogParams.hasSaveDefault = true;
                        this.dialogParams.fillPalette = "REDACTION_COLORS";
                        dialogParams.hasRedaction = true;
                        break;
                    case LFSO91Lib.Annotation_Type.HIGHLIGHTANN:
                        this.m_titleKey = "HIGHLIGHT_PROPERTIES";
                        this.dialogParams.hasFillColor = true;
                        this.dialogParams.hasSaveDefault = true;
                        this.dialogParams.fillPalette = "HIGHLIGHT_COLORS";
                        this.dialogParams.fillCustom = true;
                        dialogParams.allRedaction = false;
                        break;
                    case LFSO91Lib.Annotation_Type.STRIKEANN:
                        this.m_titleKey = "STRIKETHROUGH_PROPERTIES";
                        this.dialogParams.hasLineColor = true;
                        this.dialogParams.hasSaveDefault = true;
                        this.dialogParams.lineCustom = true;
                        this.dialogParams.hasDirectionProp = true;
                        dialogParams.allRedaction = false;
                        break;
                    case LFSO91Lib.Annotation_Type.UNDERLINEANN:
                        this.m_titleKey = "UNDERLINE_PROPERTIES";
                        this.dialogParams.hasLineColor = true;
                        this.dialogParams.hasSaveDefault = true;
                        this.dialogParams.lineCustom = true;
                        this.dialogParams.hasDirectionProp = true;
                        dialogParams.allRedaction = false;
                        break;
                    case LFSO91Lib.Annotation_Type.CALLOUTANN:
                        this.m_titleKey = "CALLOUT_TEXT_PROPERTIES";
                        this.dialogParams.hasOpacity = true;
                        this.dialogParams.hasFillColor = true;
                        this.dialogParams.hasLineColor = true;
                        this.dialogParams.hasLineWidth = true;
                        this.dialogParams.hasLineStyle = true;
                        this.dialogParams.hasArrow = true;
                        this.dialogParams.hasFocusArrow = true;
                        this.dialogParams.hasText = true;
                        this.dialogParams.hasSaveDefault = true;
                        this.dialogParams.hasDirectionProp = true;
                        this.dialogParams.fillTransparent = true;
                        this.dialogParams.fillCustom = true;
                        this.dialogParams.lineCustom = true;
                        this.dialogParams.hasTextSize = true;
                        dialogParams.allRedaction = false;
                        break;
                    case LFSO91Lib.Annotation_Type.LINEANN:
                        this.m_titleKey = "LINE_PROPERTIES";
                        this.dialogParams.hasOpacity = true;
                        this.dialogParams.hasFillColor = true;
                        this.dialogParams.hasLineColor = true;
                        this.dialogParams.hasLineWidth = true;
                        this.dialogParams.hasLineStyle = true;
                        this.dialogParams.hasArrow = true;
                        this.dialogParams.hasTailArrow = true;
                        this.dialogParams.hasSaveDefault = true;
                        this.dialogParams.fillTransparent = true;
                        this.dialogParams.fillCustom = true;
                        this.dialogParams.lineCustom = true;
                        dialogParams.allRedaction = false;
                        break;
                    case LFSO91Lib.Annotation_Type.RECTANGLEANN:
                        this.m_titleKey = "RECTANGLE_PROPERTIES";
                        this.dialogParams.hasOpacity = true;
                        this.dialogParams.hasFillColor = true;
                        this.dialogParams.hasLineColor = true;
                        this.dialogParams.hasSaveDefault = true;
                        this.dialogParams.hasLineWidth = true;
                        this.dialogParams.hasLineStyle = true;
                        this.dialogParams.hasShape = true;
                        this.dialogParams.fillTransparent = true;
                        this.dialogParams.fillCustom = true;
                        this.dialogParams.lineCustom = true;
                        dialogParams.allRedaction = false;
                        break;
                    case LFSO91Lib.Annotation_Type.TEXTBOXANN:
                        this.m_titleKey = "TEXT_BOX_PROPERTIES";
                        this.dialogParams.hasOpacity = true;
                        this.dialogParams.hasFillColor = true;
                        this.dialogParams.hasLineColor = true;
                        this.dialogParams.hasSaveDefault = true;
                        this.dialogParams.hasLineWidth = true;
                        this.dialogParams.hasLineStyle = true;
                        this.dialogParams.hasText = true;
                        this.dialogParams.fillTransparent = true;
                        this.dialogParams.fillCustom = true;
                        this.dialogParams.lineCustom = true;
                        this.dialogParams.hasDirectionProp = true;
                        this.dialogParams.hasTextSize = true;
                        dialogParams.allRedaction = false;
                        break;
                    case LFSO91Lib.Annotation_Type.FREEHANDANN:
                        this.m_titleKey = "FREEHAND_PROPERTIES";
                        this.dialogParams.hasOpacity = true;
                        this.dialogParams.hasSaveDefault = true;
                        this.dialogParams.hasLineColor = true;
                        this.dialogParams.hasLineWidth = true;
                        this.dialogParams.hasLineStyle = false;
                        this.dialogParams.lineCustom = true;
                        dialogParams.allRedaction = false;
                        break;
                    case LFSO91Lib.Annotation_Type.POLYGONANN:
                        this.m_titleKey = "POLYGON_PROPERTIES";
                        this.dialogParams.hasOpacity = true;
                        this.dialogParams.hasFillColor = true;
                        this.dialogParams.hasSaveDefault = true;
                        this.dialogParams.hasLineColor = true;
                        this.dialogParams.hasLineWidth = true;
                        this.dialogParams.hasLineStyle = true;
                        this.dialogParams.fillTransparent = true;
                        this.dialogParams.lineCustom = true;
                        this.dialogParams.fillCustom = true;
                        dialogParams.allRedaction = false;
                        break;
                }
            }

            // Show Appearance tab only if not heterogeneous types
            for (int i = 0; i < m_anninfos.Count; i++)
            {
                // Each annotation is compared with the one before it. Any adjacent mismatch means
                // the types are not all equal, so one mismatch is enough to hide the Appearance
                // tab.
                if (i == 0)
                {
                    continue;
                }
                else
                {
                    if (m_anninfos[i].Type != m_anninfos[i - 1].Type)
                    {
                        this.dialogParams.showAppearanceTab = false;
                        this.dialogParams.hasAppearance = false;
                    }

                    // These lines run for every index above 0, so any selection of two or more
                    // annotations loses history, save-default and file details, even when all are
                    // the same type.
                    this.dialogParams.hasHistory = false;
                    this.dialogParams.hasSaveDefault = false;
                    this.dialogParams.hasFile = false;
                }
            }

            // Populate fields
            for (int i = 0; i < m_anninfos.Count; i++)
            {
                CachedAnnotationInfo annInfo = m_anninfos[i];

                // When the Appearance section is off (an attachment, or mixed types), every
                // appearance value keeps its default.
                if (dialogParams.hasAppearance)
                {

                    // This annotation has opacity
                    if (dialogParams.hasOpacity)
                    {
                        // Each annotation is compared with the value the previous one left in the
                        // field, and then overwrites it. Opacities 50, 50 and 80 set
                        // annOpacityDiffers at the third annotation and leave annOpacity at 80.
                        if (i > 0)
                        {
                            if (annInfo.Opacity != dialogParams.annOpacity)
                            {
                                dialogParams.annOpacityDiffers = true;
                            }
                        }

                        dialogParams.annOpacity = annInfo.Opacity;
                    }

                    // This annotation has rotation
                    if (dialogParams.hasRotation)
                    {
                        if (i > 0)
                        {
                            if (annInfo.Rotation != dialogParams.annRotation)
                            {
                                dialogParams.annRotationDiffers = true;
                            }
                        }

                        dialogParams.annRotation = annInfo.Rotation;
                    }

                    // This annotation has fill color
                    if (dialogParams.hasFillColor)
                    {
                        if (i > 0)
                        {
                            if (annInfo.FillColor != dialogParams.annFillColor)
                            {
                                dialogParams.annFillColorDiffers = true;
                            }
                        }

                        dialogParams.annFillColor = annInfo.FillColor;
                    }

                    // This annotation has line color
                    if (dialogParams.hasLineColor)
                    {
                        if (i > 0)
                        {
                            if (annInfo.LineColor != dialogParams.annLineColor)
                            {
                                dialogParams.annLineColorDiffers = true;
                            }
                        }

                        dialogParams.annLineColor = annInfo.LineColor;
                    }

                    // This annotation has line width
                    if (dialogParams.hasLineWidth)
                    {
                        if (i > 0)
                        {
                            if (annInfo.Thickness != dialogParams.annThickness)
                            {
                                dialogParams.annThicknessDiffers = true;
                            }
                        }

                        dialogParams.annThickness = annInfo.Thickness;
                    }

                    // This annotation has line style
                    if (dialogParams.hasLineStyle)
                    {
                        if (i > 0)
                        {
                            if (annInfo.LineStyle != dialogParams.annLineStyle)
                            {
                                dialogParams.annLineStyleDiffers = true;
                            }
                        }

                        dialogParams.annLineStyle = annInfo.LineStyle;
                    }

                    // This annotation has arrow
                    if (dialogParams.hasFocusArrow)
                    {
                        if (i > 0)
                        {
                            if (annInfo.FocusArrow != dialogParams.annEndArrow)
                            {
                                dialogParams.annEndArrowDiffers = true;
                            }
                        }

                        dialogParams.annEndArrow = annInfo.FocusArrow;

                    }
                    else if (dialogParams.hasArrow)
                    {
                        if (i > 0)
                        {
                            if (annInfo.EndArrow != dialogParams.annEndArrow)
                            {
                                dialogParams.annEndArrowDiffers = true;
                            }
                        }

                        dialogParams.annEndArrow = annInfo.EndArrow;
                    }

                    // This annotation has tail arrow
                    if (dialogParams.hasTailArrow)
                    {
                        if (i > 0)
                        {
                            if (annInfo.BeginArrow != dialogParams.annBeginArrow)
                            {
                                dialogParams.annBeginArrowDiffers = true;
                            }
                        }

                        dialogParams.annBeginArrow = annInfo.BeginArrow;
                    }

                    // This annotation has shape
                    if (dialogParams.hasShape)
                    {
                        if (i > 0)
                        {
                            if (annInfo.BoxStyle != dialogParams.annShape)
                            {
                                dialogParams.annShapeDiffers = true;
                            }
                        }

                        dialogParams.annShape = annInfo.BoxStyle;
                    }

                    // This annotation has text
                    if (dialogParams.hasText)
                    {
                        dialogParams.annText = annInfo.Text;
                    }

                    // This annotation has direction
                    if (dialogParams.hasDirectionProp)
                    {
                        if (i > 0)
                        {
                            if (annInfo.Direction != dialogParams.annDirection)
                            {
                                dialogParams.annDirectionDiffers = true;
                            }
                        }

                        dialogParams.annDirection = annInfo.Direction;
                    }

                    // This annotation has text size
                    if (dialogParams.hasTextSize)
                    {
                        // A stored size of zero or less is shown as 12, and that value is the one
                        // compared across the selection.
                        int textSize = annInfo.TextSize > 0 ? annInfo.TextSize : 12;
                        textSize = textSize / 1;
                        if (i > 0)
                        {
                            if (textSize != dialogParams.textSize)
                            {
                                dialogParams.textSizeDiffers = true;
                            }
                        }

                        dialogParams.textSize = textSize;
                    }
                }

                // This annotation has a file
                if (dialogParams.hasFile)
                {
                    dialogParams.fileName = annInfo.FileName;
                    dialogParams.fileType = (annInfo.FileType == null) ? "---" : annInfo.FileType;
                }

                // When the repository saves sticky-note history, keepHistory is forced to true
                // whatever the note says; otherwise the note's own setting is used. The repository
                // is looked up again for each annotation.
                if (dialogParams.hasHistory)
                {
                    WARepository repo = this.WASession.ConnectionManager.GetRepositoryByName(this.m_repoName, false);
                    dialogParams.saveStickyNoteHistory = repo.RepositoryOptions.SaveStickyNoteHistory;

                    if (dialogParams.saveStickyNoteHistory)
                    {
                        dialogParams.keepHistory = true;
                    }
                    else
                    {
                        dialogParams.keepHistory = annInfo.KeepHistory;
                    }

                    dialogParams.isNew = annInfo.IsNew;
                }

                if (i > 0)
                {
                    if (annInfo.Comment != dialogParams.annComment)
                        dialogParams.annCommentDiffers = true;
                }

                // hasRedactionReason becomes true if any annotation has a reason id above 0.
                // AnnotationReason takes the first id and becomes -1 at the first mismatch: ids 3,
                // 3, 5 give 3, then 3, then -1.
                if (dialogParams.hasRedaction)
                {
                    if (annInfo.reasonId > 0)
                        dialogParams.hasRedactionReason = true;

                    if (i > 0)
                    {
                        if (annInfo.reasonId != dialogParams.AnnotationReason)
                            dialogParams.AnnotationReason = -1;
                    }
                    else
                    {
                        dialogParams.AnnotationReason = annInfo.reasonId;
                    }
                }
              
                dialogParams.annComment = annInfo.Comment;

                // restrictionDiffers is set when either the private or the protected flag changes
                // between neighbouring annotations; one combined flag covers both.
                if (i > 0)
                {
                    if (annInfo.IsPrivate != dialogParams.isPrivate ||
                        annInfo.Protected != dialogParams.isProtected)
                    {
                        dialogParams.restrictionDiffers = true;
                    }

                }

                dialogParams.isPrivate = annInfo.IsPrivate;
                dialogParams.isProtected = annInfo.Protected;

                // These flags only ever become true. One annotation the user may not change
                // disables the checkbox for the whole selection.
                if (!this.canModifyProtected(annInfo))
                {
                    this.dialogParams.isProtectedDisabled = true;
                }

                if (!this.canModifyPrivate(annInfo))
                {
                    this.dialogParams.isPrivateDisabled = true;
                }

                // For several annotations the title becomes formatted text rather than a key. With
                // 3 selected, the multiselect template's placeholder is filled with 3.
                if (m_anninfos.Count > 1)
                {
                    this.m_titleKey = string.Format(StringTable.GetString("ANNOTATION_PROPERTIES_TITLE_MULTISELECT"), m_anninfos.Count);
                }
            }
        }

        /// <summary>
        /// "i" and "pid" are comma-separated lists paired by position: i=7,9 with pid=101,102 gives
        /// annotation 7 on page 101 and annotation 9 on page 102. A missing "i", "pid", "d" or
        /// "ro", or a non-numeric page or document id, throws.
        /// </summary>
        protected void ProcessQueryString()
        {
            m_repoName = HttpContext.Current.Request.QueryString["r"];
            List<string> annotesid = new List<string>();
            string[] perannotid = Request.QueryString["i"].Split(',');
            foreach (string annotid in perannotid)
            {
                annotesid.Add(annotid);
            }
            m_annotids = annotesid.ToArray();

            List<long> pagesid = new List<long>();
            string[] perpageid = Request.QueryString["pid"].Split(',');
            foreach (string pageid in perpageid)
            {
                pagesid.Add(long.Parse(pageid));
            }
            m_pageids = pagesid.ToArray();

            m_docid = int.Parse(HttpContext.Current.Request.QueryString["d"]);
            isreadonly = bool.Parse(HttpContext.Current.Request.QueryString["ro"]);
            m_version = Convert.ToInt32(Request["v"]);
        }

        //Returns whether current user has permissions to modify protected attribute
        protected bool canModifyProtected(CachedAnnotationInfo annInfo)
        {
            WARepository repo = Common.Util.WebAccessSession.GetSessionObject(this.Page.Session).ConnectionManager.GetRepositoryByName(this.m_repoName, false);
            String sessionUser = repo.SessionAdapter.UserName;
            DocumentInfo doc = (DocumentInfo)(repo.OpenEntries.GetEntry(m_docid, OpenOption.ReadOnly, ShortcutOption.Link));
            String owner = doc.Owner;

            // User session is equal to annotation creator session
            if (string.Equals(annInfo.CreatorName, sessionUser, StringComparison.InvariantCultureIgnoreCase) ||
                string.Equals(owner, sessionUser, StringComparison.InvariantCultureIgnoreCase))
                return true;

            return false;
        }

        //Returns whether current user has permissions to modify private attribute
        protected bool canModifyPrivate(CachedAnnotationInfo annInfo)
        {
            WARepository repo = Common.Util.WebAccessSession.GetSessionObject(this.Page.Session).ConnectionManager.GetRepositoryByName(this.m_repoName, false);
            String sessionUser = repo.SessionAdapter.UserName;
            DocumentInfo doc = (DocumentInfo)(repo.OpenEntries.GetEntry(m_docid, OpenOption.ReadOnly, ShortcutOption.Link));

            // User session is equal to annotation creator session
            if (string.Equals(annInfo.CreatorName, sessionUser, StringComparison.InvariantCultureIgnoreCase))
                return true;

            return false;
        }

        //Returns whether the user has rights to modify markup redaction
        protected bool hasSeeThroughRedaction()
        {
            WARepository repo = Common.Util.WebAccessSession.GetSessionObject(this.Page.Session).ConnectionManager.GetRepositoryByName(this.m_repoName, false);

            EntryInfo info = (DocumentInfo)(repo.OpenEntries.GetEntry(m_docid, OpenOption.ReadOnly, ShortcutOption.Link));

           return (((int)info.GetEffectiveRights() & ((int)EntryRights.SeeThroughRedaction)) == ((int)EntryRights.SeeThroughRedaction));
        }

        /// <summary>
        /// Needs ProcessQueryString to have run first. Each page id is turned into a page number
        /// through the session's page set for this document and version. That number and the
        /// matching annotation id are then used to fetch one cached annotation record.
        /// </summary>
        protected void LoadAnnotation()
        {
            WARepository repo = ConnectionManager.GetRepositoryHelper(this.Page.Session, m_repoName);
            // A length mismatch would leave annotations without pages, so the whole list is
            // rejected; OnLoad's inner catch turns this into the dialog's error text.
            if (m_pageids.Length != m_annotids.Length)
            {
                throw new Exception("Invalid annotation list");
            }
            m_anninfos = new List<CachedAnnotationInfo>();
            for (int i = 0; i < m_pageids.Length; i++)
            {
                m_anninfos.Add(AnnotationUtil.GetAnnotationInfo(m_repoName, m_docid, m_version, this.WASession.GetPages(m_repoName, m_docid, m_version).get_ItemByPageID(m_pageids[i].ToString()).PageNum, m_annotids[i], this.WASession));
            }
        }

        /// <summary>
        /// All redaction reasons of the repository are loaded on every request, whether or not the
        /// selection holds a redaction.
        /// </summary>
        protected void LoadAnnotationReasons()
        {
            WARepository repo = ConnectionManager.GetRepositoryHelper(this.Page.Session, m_repoName);

            dialogParams.reasons = AnnotationUtil.GetAllRedactionReasons(m_repoName, this.WASession);
        }
        #endregion
    }
}
