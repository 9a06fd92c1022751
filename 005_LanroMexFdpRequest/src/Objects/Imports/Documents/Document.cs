using System;

namespace LanroMex.Fdp.Request.Objects.Imports.Documents
{
    /// <summary>
    /// The details of one imported document, read by the Import request.
    /// </summary>
    public class Document
    {
        public string ExternalId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string CategoryName { get; set; }
        public string UserUuid { get; set; }
        public string Type { get; set; }
        public DateTime ExternalCreatedDate { get; set; }
    }
}
