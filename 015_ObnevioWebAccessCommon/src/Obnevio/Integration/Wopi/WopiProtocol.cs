using System;
using System.Web;

namespace Obnevio.Integration.Wopi
{
    /// <summary>
    /// WOPI discovery actions; the numeric values are fixed and must not be reordered.
    /// </summary>
    public enum WopiAction
    {
        //
        // Summary:
        //     Normal preview/viewing action encourages a document viewing.
        View = 0,
        //
        // Summary:
        //     Document editing actions encourage client to work in an editable mode.
        Edit = 1,
        //
        // Summary:
        //     Document editing actions encourage client to work in an editable mode.
        EditNew = 2,
        //
        // Summary:
        //     Conversion action recommends clients to perform file conversion to target format.
        Convert = 3,
        //
        // Summary:
        //     Information action provides host by clients for retrieving details of action
        //     urls.
        GetInfo = 4,
        //
        // Summary:
        //     Interactive document preview encourages a document viewing.
        InteractivePreview = 5,
        //
        // Summary:
        //     This action is an extension of the view action to provide a different level of
        //     support for mobile/tablet devices.
        MobileView = 6,
        //
        // Summary:
        //     This action is an extension of the view action and should be used for any view
        //     that will be embedded into another item. It is also the default action that Office
        //     Online will use if a client hasn't specified any actions.
        EmbedView = 7,
        //
        // Summary:
        //     Default preview action recommends clients to showing document previews for different
        //     editable files.
        ImagePreview = 8,
        //
        // Summary:
        //     An action for clients to surface a broken wopi app that doesn't support the edit
        //     action, but the broken wopi app allows a form submit experience.
        FormSubmit = 9,
        //
        // Summary:
        //     An action for surface clients to surface a broken wopi app which doesn't support
        //     the edit action, but the broken wopi app allows a form edit experience.
        FormEdit = 10,
        //
        // Summary:
        //     The rest action, which is only used by broken wopi apps, requires clients to expose
        //     their apis through REST-like endpoint.
        Rest = 11,
        /// <summary>
        /// Further discovery action names, listed without descriptions.
        /// </summary>
        Present = 12,
        PresentService = 13,
        Attend = 14,
        AttendService = 15,
        Syndicate = 16,
        LegacyWebservice = 17,
        Rtc = 18,
        PreloadEdit = 19,
        PreloadView = 20
    }

    /// <summary>
    /// File operations that read information or contents only.
    /// </summary>
    public enum WopiFileOperation
    {
        //
        // Summary:
        //     Returns information about a file, a user's permissions on that file, and general
        //     information about the capabilities that the WOPI host has on the file.
        CheckFileInfo = 0,
        //
        // Summary:
        //     Returns the contents of a file.
        GetFile = 1
    }

    /// <summary>
    /// Lock operations; the WOPI client chooses which one to call depending on the lock state.
    /// </summary>
    public enum WopiLockOperation
    {
        //
        // Summary:
        //     A WOPI client calls the Lock operation to create a lock when there is no existing
        //     lock. Unlocking the file MUST release the lock.
        LOCK = 0,
        //
        // Summary:
        //     A WOPI client calls the GetLock operation to retrieve the current lock on the
        //     file. The WOPI host MUST return the lock in the X-WOPI-Lock response header.
        GET_LOCK = 1,
        //
        // Summary:
        //     A WOPI client calls the RefreshLock operation to extend the time remaining before
        //     the lock automatically expires.
        REFRESH_LOCK = 2,
        //
        // Summary:
        //     A WOPI client calls the Unlock operation to release the current lock on the file.
        UNLOCK = 3
    }

    /// <summary>
    /// Write operations, either into the file itself or as a new file next to it.
    /// </summary>
    public enum WopiUpdateOperation
    {
        //
        // Summary:
        //     Writes a stream of bytes to the file.
        PUT = 0,
        //
        // Summary:
        //     Writes a file to the container.
        PUT_RELATIVE = 1
    }

    //
    // Summary:
    //     These placeholders are defined here based on
    //     https://wopi.readthedocs.io/projects/wopirest/en/latest/scenarios/hosturl.html#common-placeholders
    //     WopiPlaceholder enum value.
    public enum WopiPlaceholder
    {
        /// <summary>
        /// Placeholder names that can appear in discovery URL templates, written in the same form
        /// used there.
        /// </summary>
        BUSINESS_USER,
        DC_LLCC,
        DISABLE_ASYNC,
        DISABLE_BROADCAST,
        DISABLE_CHAT,
        EMBEDDED,
        FULLSCREEN,
        HOST_SESSION_ID,
        PERFSTATS,
        RECORDING,
        THEME_ID,
        UI_LLCC,
        VALIDATOR_TEST_CATEGORY
    }
}
