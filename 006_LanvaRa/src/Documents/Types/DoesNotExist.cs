/*
 * Exception thrown by the document-type lookup when no type has the requested ID.
 */
using System;

namespace LanvaRa.Documents.Types
{
    class DoesNotExist : Exception
    {
        public DoesNotExist(int id)
        :
        base("Document Type with Id " + id + " does not exist")
        {
        }
    }
}
