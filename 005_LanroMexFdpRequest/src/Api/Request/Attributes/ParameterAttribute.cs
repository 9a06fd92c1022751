using System;

namespace LanroMex.Api.Request.Attributes
{
    /// <summary>
    /// Names the field a request data property is sent under; a Required one must have a value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ParameterAttribute : Attribute
    {
        public string Name { get; private set; }
        public bool Required { get; set; }

        public ParameterAttribute(string name)
        {
            this.Name = name;
        }
    }
}
