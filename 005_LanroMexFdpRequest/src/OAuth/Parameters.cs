/*
 * List of OAuth Parameter items; AddParameter appends, keeping order and duplicates.
 */
using System.Collections.Generic;

namespace LanroMex.OAuth
{
    public class Parameters : List<Parameter>
    {
        public void AddParameter(Parameter parameter)
        {
            this.Add(parameter);
        }
    }
}
