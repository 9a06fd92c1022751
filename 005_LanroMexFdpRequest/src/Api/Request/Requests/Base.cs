using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using LanroMex.Api.Request.Attributes;
using LanroMex.OAuth;

namespace LanroMex.Api.Request.Requests
{
    /// <summary>
    /// One API call: its data (created here, filled in by the caller), how it is sent and the
    /// Frog method it names.
    /// </summary>
    public abstract class Base<T> where T : Objects.Base, new()
    {
        public T Data { get; private set; }

        public abstract HttpMethod HttpMethod { get; }
        public abstract string FrogMethod { get; }

        protected Base()
        {
            this.Data = new T();
        }

        /// <summary>
        /// One field per [Parameter] property of Data. Lists are sent comma-separated, a File as a
        /// file part, a date as yyyy-MM-dd. An optional property left unset (null, empty list, a
        /// File without path, 0 or false) is left out; a required one must not be null or empty.
        /// </summary>
        public virtual Parameters GenerateParameters()
        {
            var p = new Parameters();

            foreach (PropertyInfo property in this.Data.GetType().GetProperties())
            {
                ParameterAttribute attribute = (ParameterAttribute)Attribute.GetCustomAttribute(property, typeof(ParameterAttribute));
                if (attribute == null)
                    continue;

                object value = property.GetValue(this.Data, null);
                LanroMex.Fdp.Request.Objects.File file = value as LanroMex.Fdp.Request.Objects.File;
                string text = null;
                if (value is IList)
                {
                    List<string> items = new List<string>();
                    foreach (object item in (IList)value)
                        items.Add(item.ToString());
                    text = string.Join(",", items.ToArray());
                }
                else if (file != null)
                    text = file.Path;
                else if (value is DateTime)
                    text = ((DateTime)value).ToString("yyyy-MM-dd");
                else if (value != null)
                    text = value.ToString();

                if (string.IsNullOrEmpty(text))
                {
                    if (attribute.Required)
                        throw new ArgumentException("Parameter '" + attribute.Name + "' is required.");
                    continue;
                }
                if (!attribute.Required && value.GetType().IsValueType && value.Equals(Activator.CreateInstance(value.GetType())))
                    continue;

                if (file != null)
                    p.AddParameter(new FileParameter(attribute.Name, System.IO.Path.GetFileName(file.Path), file.Mime, file.Path));
                else
                    p.AddParameter(new Parameter(attribute.Name, text));
            }

            return p;
        }
    }
}
