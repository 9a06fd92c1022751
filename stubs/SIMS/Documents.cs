// Stand-in for the SIMS MIS .NET API: document management, read from the data file's DocumentTypes and
// Documents tables (a document's file is its base64 Content column).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace SIMS.Entities
{
    public class DocumentType
    {
        public int ID { get; internal set; }
        public string Code { get; internal set; }
        public string Description { get; internal set; }
    }

    public class DocManagementCache
    {
        public static List<DocumentType> DocumentTypes { get; } = new List<DocumentType>();
    }

    public class Document
    {
        public int ID { get; internal set; }
        public string AttachmentName { get; internal set; }
        public CodeDescription DocumentStatus { get; internal set; }
        public DocumentType DocumentType { get; internal set; }
        public DateTime LastModificationDate { get; internal set; }
        public string Summary { get; internal set; }
    }

    public class DocumentEntityType
    {
        public EntityValue<string> CodeAttribute { get; internal set; }
    }

    public interface IDocumentLinkedEntity
    {
        int ID { get; }
        DocumentEntityType EntityType { get; }
        ArrayList Documents { get; }
    }

    public class DocumentLinkedEntity : IDocumentLinkedEntity
    {
        public DocumentLinkedEntity(int id, string entityType)
        {
            ID = id;
            EntityType = new DocumentEntityType { CodeAttribute = new EntityValue<string> { Value = entityType } };
        }

        public int ID { get; }
        public DocumentEntityType EntityType { get; }
        public ArrayList Documents { get; } = new ArrayList();
    }

    public class DocumentLinkedEntitys
    {
        public DocumentLinkedEntity MainEntity { get; set; }
        public DocumentLinkedEntity SubEntity { get; set; }
    }
}

namespace SIMS.Processes
{
    using SIMS.Entities;

    public class DocManagementCache
    {
        public static void Populate()
        {
            Entities.DocManagementCache.DocumentTypes.Clear();
            Entities.DocManagementCache.DocumentTypes.AddRange(SIMSData.Rows("DocumentTypes").Select(r => new DocumentType
            {
                ID = SIMSData.Int(r, "ID"), Code = SIMSData.Str(r, "Code"), Description = SIMSData.Str(r, "Description")
            }));
        }
    }

    /// <summary>Fills the entity's Documents with the documents stored against that person; a document
    /// with an empty Status has no DocumentStatus.</summary>
    public class ManageEntityDocuments
    {
        public ManageEntityDocuments(IDocumentLinkedEntity entity)
        {
            foreach (DataRow row in SIMSData.Rows("Documents").Where(r => SIMSData.Int(r, "PersonID") == entity.ID))
                entity.Documents.Add(new Document
                {
                    ID = SIMSData.Int(row, "ID"), AttachmentName = SIMSData.Str(row, "AttachmentName"),
                    DocumentStatus = CodeDescription.Of(SIMSData.Str(row, "Status")), DocumentType = new DocumentType { ID = SIMSData.Int(row, "DocumentTypeID") },
                    LastModificationDate = SIMSData.Date(row, "LastModified"), Summary = SIMSData.Str(row, "Summary")
                });
        }
    }

    public class DocumentServers
    {
        /// <summary>The Content of the first document with this attachment name.</summary>
        public byte[] Download(string fileName, bool compressed)
        {
            DataRow row = SIMSData.Rows("Documents").FirstOrDefault(r => SIMSData.Str(r, "AttachmentName") == fileName);
            if (row == null)
                throw new FileNotFoundException("No stored document is named " + fileName, fileName);
            return Convert.FromBase64String(SIMSData.Str(row, "Content"));
        }

        public void DownloadFile(string fileName, string destination, bool compressed)
        {
            File.WriteAllBytes(destination, Download(fileName, compressed));
        }
    }
}
