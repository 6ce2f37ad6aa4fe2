using System;
using Obnevio.OfficePlugin.Base;

namespace Obnevio.OfficePlugin.Common.Event
{
    public class DocIdentityEventArgs : EventArgs
    {
        public DocIdentity DocId { get; set; }
        /// <summary>The local file to open.</summary>
        public string NewPath { get; set; }
    }

    /// <summary>
    /// Asks the add-in for the document's content before it goes to the repository: the add-in
    /// saves it (ExtraSave) and copies the file to DocDestination, and tells the extension it has.
    /// </summary>
    public class BeforeSaveToLFEventArgs : EventArgs
    {
        public DocIdentity DocId { get; set; }
        public bool HasChanges { get; set; }
        public bool ExtractText { get; set; }
        public string TextDestination { get; set; }
        public bool DiscardChange { get; set; }
        public bool ExtraSave { get; set; }
        public bool DocumentInitialization { get; set; }
        /// <summary>Name (without extension) of the file to save, or null to keep the document's.</summary>
        public string SaveName { get; set; }
        public string SaveAsExtension { get; set; }
        public string DocDestination { get; set; }
    }

    /// <summary>
    /// Asks the add-in to save a copy of the document to LocalPath.
    /// </summary>
    public class SaveAsLocalFileEventArgs : EventArgs
    {
        public DocIdentity DocId { get; set; }
        public string LocalPath { get; set; }
    }

    public class CompareDocumentsEventArgs : EventArgs
    {
        public string BaseFile { get; set; }
        public string ModifiedFile { get; set; }
        public string DiffFile { get; set; }
    }

    /// <summary>
    /// A field value of the repository to put into the document, by its invariable name.
    /// </summary>
    public class CustomPropertyDefinition
    {
        public string InvariableName { get; set; }
        public string Value { get; set; }
    }

    /// <summary>
    /// One field the document may show: Id is the field's name.
    /// </summary>
    public class CustomPropertyItem
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }

    public class CustomPropertyEventArgs : EventArgs
    {
        public DocIdentity DocId { get; set; }
        /// <summary>Insert the value at the selection, besides storing it with the document.</summary>
        public bool InsertMode { get; set; }
        /// <summary>Gives the definition to insert (its argument is not used).</summary>
        public Func<string, CustomPropertyDefinition> Handler { get; set; }
    }
}
