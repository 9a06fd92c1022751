/*
 * Request data for the children of one or more parents, whose int ids are carried under the
 * parameter name "id".
 */
using System.Collections.Generic;
using LanroMex.Api.Request.Attributes;
using LanroMex.Api.Request.Objects;

namespace LanroMex.Fdp.Request.Objects.Users
{
    public class GetChildren : Base
    {
        /// <summary>
        /// Marked required but created empty in the constructor, so callers add ids before the
        /// request is used.
        /// </summary>
        [Parameter("id", Required = true)]
        public List<int> ParentIds { get; private set; }

        public GetChildren()
        {
            this.ParentIds = new List<int>();
        }
    }
}
