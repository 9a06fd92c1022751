/*
 * Finds a student's documents in SIMS, filters them and fetches their contents. Populate loads the
 * student's person record and builds a document-linked entity for it. It then constructs
 * ManageEntityDocuments on that entity, reads the entity's document list, and converts each
 * document that passes the filters through Build. Save and Read hand a Document's file names to
 * DocumentServers. GetMimeType looks up an extension's content type in the Windows registry.
 */
using System;
using System.Collections.Generic;
using SIMS.Entities;
using SIMS.Processes;

namespace LanvaRa.Documents
{
    public class Gateway
    {
        private static Gateway gateway;

        private Gateway()
        { 
        }
        
        public static Gateway Instance()
        {
            if (Gateway.gateway == null)
                Gateway.gateway = new Gateway();

            return Gateway.gateway;
        }

        /// <summary>
        /// Exposes the document-type gateway through this one, so callers can chain
        /// F.Documents().Types().
        /// </summary>
        public LanvaRa.Documents.Types.Gateway Types()
        {
            return LanvaRa.Documents.Types.Gateway.Instance();
        }

        /// <summary>
        /// Filters apply in this order. The attachment name must be non-empty. A null status passes
        /// only when empty_status is true, and a present status must have the code PUBLIC in any
        /// case. The type ID must match. The modification time must be on or after dateFrom,
        /// comparing full timestamps.
        /// </summary>
        public List<Document> Populate(Student student, Type documentType, DateTime dateFrom, bool empty_status)
        {
            List<Document> documentList = new List<Document>();

            IIDEntity person = new Person(student.Id);
            EditStudentInformation selectedStudentInformation = new EditStudentInformation();
            selectedStudentInformation.Load(person, DateTime.Now);
            IDocumentLinkedEntity docLinkedEntity = new DocumentLinkedEntity(selectedStudentInformation.Student.ID, "PERSON");
            DocumentLinkedEntitys linkedEntities = new DocumentLinkedEntitys();

            linkedEntities.MainEntity = new DocumentLinkedEntity(docLinkedEntity.ID, docLinkedEntity.EntityType.CodeAttribute.Value);
            linkedEntities.SubEntity = new DocumentLinkedEntity(docLinkedEntity.ID, "PERSON");

            // Only the constructor's effect is used; the instance is not kept before
            // docLinkedEntity.Documents is read below.
            new ManageEntityDocuments(docLinkedEntity);

            // The Documents collection is cast to ArrayList, so it must be one at run time or the
            // cast throws.
            foreach (SIMS.Entities.Document doc in (System.Collections.ArrayList)docLinkedEntity.Documents)
            {
                if (doc.AttachmentName != null && doc.AttachmentName.Length != 0)
                {
                    // Empty Status Is Allowed To Be Empty For Student
                    if (doc.DocumentStatus != null || empty_status)
                    {
                        // Upper-casing makes the check case-insensitive, so a code of "Public"
                        // also passes.
                        if (doc.DocumentStatus == null || doc.DocumentStatus.Code.ToString().ToUpper() == "PUBLIC")
                        {
                            if (doc.DocumentType.ID == documentType.Id && doc.LastModificationDate >= dateFrom)
                            { 
                                documentList.Add(this.Build(doc));
                            }
                        }
                    }
                }
            }

            return documentList;
        }

        public string Save(Document document, string destination)
        {
            string filePath = String.Empty;
            // Removes every character except letters, digits, dot, space and hyphen. For example,
            // "Report (v2)/final.pdf" becomes "Report v2final.pdf". The destination is joined by
            // plain concatenation, so it needs its own trailing separator.
            System.Text.RegularExpressions.Regex invalidCharacters = new System.Text.RegularExpressions.Regex("[^a-zA-Z0-9. -]");
            filePath = destination + invalidCharacters.Replace(document.FileName, "");

            DocumentServers documentServers = new DocumentServers();
            // DocumentServers is asked for the unchanged FileName; only the local target path is
            // cleaned.
            documentServers.DownloadFile(document.FileName, filePath, false);
            
            return filePath;
        }

        public byte[] Read(Document document)
        {
            DocumentServers documentServers = new DocumentServers();
            // Read uses StoredFileName while Save uses FileName; Build sets both to the attachment
            // name.
            return documentServers.Download(document.StoredFileName, false);
        }

        /// <summary>
        /// Converts to our Document object
        /// </summary>
        /// <param name="documentEnt"></param>
        /// <returns></returns>
        private Document Build(SIMS.Entities.Document documentEnt)
        {
            Document document = new Document();

            document.Id = documentEnt.ID;
            document.LastModified = documentEnt.LastModificationDate;
            document.FileName = documentEnt.AttachmentName;
            document.StoredFileName = documentEnt.AttachmentName;
            document.FileType = this.GetFileType(document.StoredFileName);
            document.Description = documentEnt.Summary;

            return document;
        }

        private string GetFileType(string fileName)
        {
            return GetMimeType(System.IO.Path.GetExtension(fileName));
        }

        private string GetMimeType( string extension )
        {
            string result = "application/unknown";
            // Looks up the lower-cased extension under the registry's classes root, so ".PDF" is
            // looked up as ".pdf". A missing key or missing Content Type value leaves the result
            // as application/unknown.
            Microsoft.Win32.RegistryKey ckey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(extension.ToLower());

            if (ckey != null)
            {
                object contentType = ckey.GetValue("Content Type");

                if (contentType != null)
                {
                    result = contentType.ToString();
                }
                // The key is closed only when it was actually opened.
                ckey.Close();
            }
            return result;
        }
    }
}
