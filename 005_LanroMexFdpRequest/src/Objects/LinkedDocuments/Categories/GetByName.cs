/*
 * Request data to look up a linked-document category by its name.
 */
using LanroMex.Api.Request.Objects;

namespace LanroMex.Fdp.Request.Objects.LinkedDocuments.Categories
{
    public class GetByName : Base
    {
        public string Name { get; set; }
    }
}
