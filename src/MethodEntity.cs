/*
 * Records a method's name and public or private visibility; the static flag is set by the caller.
 */
using System.Reflection;

namespace dotnet2xmi {
			public class MethodEntity : VisibilityAware {
			public void Load(MethodInfo mi, NamedEntity parent) {
					model = parent.model;
					name = mi.Name;
					if (mi.IsPublic)
						visibility = Visibility.Public;
					else
						visibility = Visibility.Private;
				}
		}

}
