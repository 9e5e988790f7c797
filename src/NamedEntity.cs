/*
 * Gives every entity an id like xmi.1, xmi.2 from one static counter at construction.
 */
namespace dotnet2xmi {
			public class NamedEntity {

			private static int id_var = 1;

			public static string NewId {
			get {return "xmi." + id_var++;}
			}

			public readonly string id = NewId;
			public Model model;
			public string name;

			public NamedEntity()  {
			}
				}

}
