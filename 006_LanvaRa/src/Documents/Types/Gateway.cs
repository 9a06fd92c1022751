/*
 * Converts the SIMS document-type cache into local Type objects through a lazily created single
 * instance. GetAll and GetById both call DocManagementCache.Populate before reading the cache.
 * GetById stops at the first matching ID and throws DoesNotExist when none matches.
 */
using System;
using System.Collections.Generic;
using SIMS.Entities;
using SIMS.Processes;

namespace LanvaRa.Documents.Types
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

        public Type Build(SIMS.Entities.DocumentType documentType)
        {
            Type type = new Type();

            type.Id = documentType.ID;
            type.Code = documentType.Code;
            // Name takes the SIMS Description, not a separate name value.
            type.Name = documentType.Description;

            return type;
        }

        public List<Type> GetAll()
        {
            List<Type> types = new List<Type>();

            SIMS.Processes.DocManagementCache.Populate();
 
            foreach (DocumentType d in SIMS.Entities.DocManagementCache.DocumentTypes)
            {
                types.Add(this.Build(d));
            }

            return types;
        }
        
        public Type GetById(int id)
        {
            Type type = null;

            // Populate is called again on every lookup, not just the first one.
            SIMS.Processes.DocManagementCache.Populate();

            foreach (DocumentType d in SIMS.Entities.DocManagementCache.DocumentTypes)
            {
                if (d.ID == id)
                {
                    type = this.Build(d);
                    break;
                }
            }

            if (type == null)
            {
                throw new DoesNotExist(id);
            }

            return type;
        }
    }
}
