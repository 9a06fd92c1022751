/*
 * Settable description of a document type, as filled by Documents.Types.Gateway.Build. It holds
 * the SIMS ID that Populate matches documents against, the type's code, and its description under
 * Name.
 */
using System;

namespace LanvaRa.Documents
{
    public class Type
    {
        private int id;
        public int Id
        {
            get { return this.id; }
            set { this.id = value; }
        }

        private string name = String.Empty;
        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        private string code = String.Empty;
        public string Code
        {
            get { return this.code; }
            set { this.code = value; }
        }

        public Type()
        {
        }
    }
}
