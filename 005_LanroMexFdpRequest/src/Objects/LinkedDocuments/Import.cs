/*
 * Request data to import one linked document: the file (created by the constructor and filled in
 * place), its name, description, external ID, user and category UUIDs, and its external creation
 * date.
 */
using System;
using LanroMex.Api.Request.Objects;

namespace LanroMex.Fdp.Request.Objects.LinkedDocuments
{
    public class Import : Base
    {
        public Request.Objects.File File { get; private set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string ExternalId { get; set; }
        public string UserUuid { get; set; }
        public string CategoryUuid { get; set; }
        public DateTime DateCreatedExternal { get; set; }

        public Import()
        {
            this.File = new Request.Objects.File();
        }
    }
}
