/*
 * Request data for the parents of one or more children, whose int ids are carried under the
 * parameter name "id".
 */
using System.Collections.Generic;
using LanroMex.Api.Request.Attributes;
using LanroMex.Api.Request.Objects;

namespace LanroMex.Fdp.Request.Objects.Users
{
    public class GetParents : Base
    {
        /// <summary>
        /// Marked required but created empty in the constructor, so callers add child ids before
        /// the request is used.
        /// </summary>
        [Parameter("id", Required = true)]
        public List<int> ChildIds { get; private set; }

        public GetParents()
        {
            this.ChildIds = new List<int>();
        }
    }
}
