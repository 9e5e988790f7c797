/*
 * Holds a field's name and type; the caller sets visibility and is_static afterwards.
 */
using System;
using System.Reflection;

namespace dotnet2xmi {

			public class MemberEntity : VisibilityAware {
			public Type member_type;
			public void Load(FieldInfo mi, NamedEntity parent) {
					model = parent.model;
					name = mi.Name;
					member_type = mi.FieldType;
				}
		}

}
