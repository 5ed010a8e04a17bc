/*
 * A class attribute that can be repeated on one class; each use carries one manager type name as a
 * string.
 */
using System;

namespace ETModel
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class FilterAttribute : BaseAttribute
	{
		public string ManagerTypeName { get; }

		public FilterAttribute(string managerTypeName)
		{
			ManagerTypeName = managerTypeName;
		}
	}
}
