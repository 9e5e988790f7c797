/*
 * Adds visibility and a static flag, shared by members and methods.
 */
namespace dotnet2xmi {
			public class VisibilityAware : NamedEntity  {

			public Visibility visibility;
			public bool is_static;
		}

}
