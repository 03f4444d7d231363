// Stand-in for the EWS managed API: property definitions, property sets and the value types the project names.
using System;
using System.Collections.Generic;

namespace Microsoft.Exchange.WebServices.Data
{
    public abstract class PropertyDefinitionBase
    {
        public Type Type { get; protected set; }
    }

    public class PropertyDefinition : PropertyDefinitionBase
    {
        internal PropertyDefinition(string name, Type type)
        {
            Name = name;
            Type = type;
        }

        public string Name { get; }
    }

    public class ExtendedPropertyDefinition : PropertyDefinitionBase
    {
        public ExtendedPropertyDefinition(int tag, MapiPropertyType mapiType)
        {
            Tag = tag;
            // BinaryArray, the only MAPI type the project uses.
            Type = typeof(byte[][]);
        }

        internal int Tag { get; }

        public string Name => $"0x{Tag:X4}";
    }

    /// <summary>
    /// The stand-in returns every property of an item whatever set is asked for.
    /// </summary>
    public class PropertySet : List<PropertyDefinitionBase>
    {
        public static readonly PropertySet FirstClassProperties = new PropertySet();

        public PropertySet()
        {
        }

        public PropertySet(IEnumerable<PropertyDefinitionBase> properties) : base(properties)
        {
        }
    }

    public static class AppointmentSchema
    {
        public static readonly PropertyDefinition Recurrence = new PropertyDefinition("Recurrence", typeof(Recurrence));
        public static readonly PropertyDefinition AppointmentType = new PropertyDefinition("AppointmentType", typeof(AppointmentType));
    }

    public class ExtendedPropertyCollection
    {
        private Dictionary<int, object> m_values = new Dictionary<int, object>();

        internal void Set(ExtendedPropertyDefinition definition, object value)
        {
            if (value != null && !definition.Type.IsInstanceOfType(value))
            {
                throw new ArgumentException($"The value of property {definition.Name} must be of type {definition.Type}.");
            }
            m_values[definition.Tag] = value;
        }

        internal ExtendedPropertyCollection Copy()
        {
            return new ExtendedPropertyCollection { m_values = new Dictionary<int, object>(m_values) };
        }
    }

    public class ServiceResponse
    {
        public string ErrorCode { get; internal set; }
        public string ErrorMessage { get; internal set; }
        public Dictionary<string, string> ErrorDetails { get; } = new Dictionary<string, string>();
        public List<PropertyDefinitionBase> ErrorProperties { get; } = new List<PropertyDefinitionBase>();
    }

    /// <summary>
    /// MimeContent, StringList and GroupMemberCollection have no members in this stub. In EWS they
    /// hold MIME bytes, a list of strings and a group's members.
    /// </summary>
    public class MimeContent
    {
    }

    public class StringList
    {
    }

    public class GroupMemberCollection
    {
    }
}
