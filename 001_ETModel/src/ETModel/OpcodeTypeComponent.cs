using System;

namespace ETModel
{
    public class OpcodeTypeComponent : Component
    {
        /// <summary>
        /// The opcode of the type's Message attribute; a type without one throws.
        /// </summary>
        public ushort GetOpcode(Type type)
        {
            MessageAttribute attribute = (MessageAttribute)Attribute.GetCustomAttribute(type, typeof(MessageAttribute), false);
            if (attribute == null)
            {
                throw new Exception($"{type.Name} has no Message attribute");
            }
            return attribute.Opcode;
        }
    }
}
