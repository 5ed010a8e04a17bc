/*
 * Lets enum members carry a display name, with optional extra data and an integer tag, through
 * DescribeAttribute. EnumDescribe reads that name back for a given enum value.
 */
using System;
using System.Reflection;

namespace ETModel
{
    /// <summary>
    /// 枚举描述
    /// </summary>
    public class DescribeAttribute : Attribute
    {
        public readonly string Name;
        public readonly string Data;
        public readonly int Tag;

        /// <summary>
        /// Each wider constructor chains to a narrower one, so Name is always set. Data stays null
        /// and Tag stays 0 unless they are passed in.
        /// </summary>
        public DescribeAttribute(string name)
        {
            Name = name;
        }

        public DescribeAttribute(string name, string data) : this(name)
        {
            Data = data;
        }

        public DescribeAttribute(string name, int tag) : this(name)
        {
            Tag = tag;
        }

        public DescribeAttribute(string name, string data, int tag) : this(name, data)
        {
            Tag = tag;
        }

        /// <summary>
        /// A shared instance with empty strings and a tag of 0.
        /// </summary>
        public static readonly DescribeAttribute Empty = new DescribeAttribute(string.Empty, string.Empty, 0);
    }

    public class EnumDescribe<T>
    {
        /// <summary>
        /// 获取枚举类成员的描述
        /// </summary>
        public static string GetEnumDesc(Enum enumValue)
        {
            // ToString gives the member's name, which is then used to look up the field declared
            // for it.
            string name = enumValue.ToString();
            FieldInfo field = enumValue.GetType().GetField(name);
            object[] attributes = field.GetCustomAttributes(typeof(DescribeAttribute), false);    //获取描述属性
            if (attributes.Length == 0)    //当描述属性没有时，直接返回名称
            {
                return name;
            }
            // If several DescribeAttributes are found, the name from the first one is returned.
            return ((DescribeAttribute)attributes[0]).Name;
        }
    }
}
