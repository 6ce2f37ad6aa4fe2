/*
 * Builds a new Word, PowerPoint or Excel file for a DocumentInfo from an empty Office template and
 * stores it as the document's electronic file. A static map, filled once in the static
 * constructor, links each lowercase extension to its template path and MIME type. The template is
 * copied into memory, switched from template type to ordinary document type, stamped with author
 * and times, then streamed out through WriteEdoc. An extension not in the map leaves the document
 * untouched.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using Obnevio.RepositoryAccess;
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// This class provides helper functions to create a new document based 
    /// on an empty file.
    /// </summary>
    public class EmptyElectronicFile
    {
        /// <summary>
        /// Keys are lowercase extensions without a dot, because CreateDocumentFromTemplate
        /// lowercases its input before the lookup.
        /// </summary>
        private static Dictionary<string, ElectronicFileTemplateElement> s_extensionMap;
        
        static EmptyElectronicFile()
        {
            s_extensionMap = new Dictionary<string, ElectronicFileTemplateElement>();
            // The path is relative to the web application and is resolved with Server.MapPath; the
            // file is a template type (.dotx) that is converted after loading.
            s_extensionMap["docx"] = new ElectronicFileTemplateElement()
            {
                Extension = "docx",
                Mime = "application/vnd.openxmlformats-officedocument.wordprocessingml.document",
                Path = "EdocTemplates/empty.dotx"
            };
            s_extensionMap["pptx"] = new ElectronicFileTemplateElement()
            {
                Extension = "pptx",
                Mime = "application/vnd.openxmlformats-officedocument.presentationml.presentation",
                Path = "EdocTemplates/empty.potx"
            };
            s_extensionMap["xlsx"] = new ElectronicFileTemplateElement()
            {
                Extension = "xlsx",
                Mime = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet",
                Path = "EdocTemplates/empty.xltx"
            };
        }

        /// <summary>
        /// Called while the package is open for editing, so these values are saved when the package
        /// is disposed; both times are the local server time.
        /// </summary>
        private static void SetDocumentProperties(OpenXmlPackage doc, WARepository repo)
        {
            doc.PackageProperties.Created = DateTime.Now;
            doc.PackageProperties.Modified = DateTime.Now;
            doc.PackageProperties.LastModifiedBy = repo.SessionAdapter.UserName;
            doc.PackageProperties.Creator = repo.SessionAdapter.UserName;
        }

        /// <summary>
        /// Creates a new document from an empty document template.
        /// </summary>
        /// <param name="repo"></param>
        /// <param name="newDocument"></param>
        /// <param name="extension"></param>
        public static void CreateDocumentFromTemplate(HttpContext context, WARepository repo, DocumentInfo newDocument, string extension)
        {
            // Null becomes empty so ToLower cannot throw; empty is no key, so nothing is created.
            // "DOCX" becomes "docx" and matches.
            if (String.IsNullOrEmpty(extension))
            {
                extension = String.Empty;
            }
            extension = extension.ToLower();

            if (s_extensionMap.ContainsKey(extension))
            {
                ElectronicFileTemplateElement template = s_extensionMap[extension];
                using (FileStream templateFileStream = File.OpenRead(context.Server.MapPath(template.Path)))
                {
                    // Copying into a MemoryStream gives the Open XML SDK a writable, seekable
                    // stream and leaves the template file on disk unchanged.
                    using (MemoryStream docstream = new MemoryStream())
                    {
                        templateFileStream.CopyTo(docstream);
                        // Rewind after the copy so the package is read from its first byte.
                        docstream.Position = 0;

                        // Every map key needs a case here; a key added to the map without one
                        // reaches the default branch and throws.
                        switch (extension)
                        {
                            case "docx":
                                // The using block must close before the copy below, since
                                // disposing the package writes the edits into docstream.
                                using (WordprocessingDocument doc = WordprocessingDocument.Open(docstream, true))
                                {
                                    doc.ChangeDocumentType(WordprocessingDocumentType.Document);
                                    SetDocumentProperties(doc, repo);
                                }
                                break;
                            case "pptx":
                                using (PresentationDocument doc = PresentationDocument.Open(docstream, true))
                                {
                                    doc.ChangeDocumentType(PresentationDocumentType.Presentation);
                                    SetDocumentProperties(doc, repo);
                                }
                                break;
                            case "xlsx":
                                using (SpreadsheetDocument doc = SpreadsheetDocument.Open(docstream, true))
                                {
                                    doc.ChangeDocumentType(SpreadsheetDocumentType.Workbook);
                                    SetDocumentProperties(doc, repo);
                                }
                                break;
                            default:
                                throw new NotImplementedException();
                        }
                        // Both must be set before WriteEdoc, which receives MimeType.
                        newDocument.Extension = extension;
                        newDocument.MimeType = template.Mime;

                        // Rewind again because the package edits leave the position elsewhere;
                        // Length then gives the full size of the finished file.
                        docstream.Seek(0, SeekOrigin.Begin);
                        using (Stream destination = newDocument.WriteEdoc(newDocument.MimeType, docstream.Length))
                        {
                            docstream.CopyTo(destination);
                        }
                    }
                }
            }
        }
    }
}
