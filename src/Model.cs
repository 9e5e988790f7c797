/*
 * Collects classes and interfaces from each loaded assembly, gives them ids, and answers id
 * lookups for the exporter. Each Load places the new entities first, then recomputes every class's
 * implemented interfaces so that links across assemblies resolve.
 */
using System;
using System.Collections;
using System.Reflection;


namespace dotnet2xmi {
	/// <summary>
	/// Holds every class and interface from all added assemblies; both arrays stay empty until the
	/// first Load.
	/// </summary>
	public class Model : NamedEntity {
		public ClassEntity[] classes = new ClassEntity[0];
		public InterfaceEntity[] interfaces = new InterfaceEntity[0];
		public string realization_id = null;

		/// <summary>
		/// Matches on the simple name and returns the first hit, or null.
		/// </summary>
		public string FindClassId(string name) {
		    for (int j = 0; j < classes.Length; j++) 
				if (classes[j].name == name)
					return classes[j].id; 
		    return null;
		}

		/// <summary>
		/// Matches on FullName; with duplicates, the newest loaded entity wins because Load places
		/// new entries first.
		/// </summary>
		public string FindClassId(Type t) {
		    for (int j = 0; j < classes.Length; j++) 
				if (classes[j].class_type.FullName == t.FullName)
					return classes[j].id; 
		    return null;
		}

		public string FindInterfaceId(Type t) {
		    for (int j = 0; j < interfaces.Length; j++) 
				if (interfaces[j].class_type.FullName == t.FullName)
					return interfaces[j].id; 
		    return null;
		}

		public void Load(Assembly asm) {
		    ArrayList al = new ArrayList();
		    ArrayList al_int = new ArrayList();
		    // Structs and enums are neither IsClass nor IsInterface, so they get no entity.
		    Type[] types = asm.GetTypes();

		 	// Load classes
		    foreach(Type t in types) 
				if (t.IsClass) {
						if (t.Name == "<PrivateImplementationDetails>")
							continue;

						ClassEntity ce = new ClassEntity();
						ce.model = this;
						// model must be set before Load, since members and methods copy it from
						// their parent.
						ce.Load(t);
						al.Add(ce);
				}
				else if (t.IsInterface) {
						if (t.Name == "<PrivateImplementationDetails>")
							continue;

						InterfaceEntity ie = new InterfaceEntity();
						ie.model = this;
						ie.Load(t);
						al_int.Add(ie);
				}

		    // Merge classes in result
		    if (classes == null) 
		    classes = (ClassEntity[])al.ToArray(typeof(ClassEntity));
		    else {
		    // Example: 3 old classes and 2 new ones give an array of 5, with the new ones at
		    // indexes 0–1 and the old ones at 2–4.
		    ClassEntity[] results = (ClassEntity[])al.ToArray(typeof(ClassEntity));
		    ClassEntity[] olds = classes;
		    classes = new ClassEntity[results.Length + olds.Length];
		    Array.Copy(results, 0, classes, 0, results.Length);
		    Array.Copy(olds, 0, classes, results.Length, olds.Length);
			}

		    // Merge interfaces
		    if (interfaces == null) 
		    interfaces = (InterfaceEntity[])al_int.ToArray(typeof(InterfaceEntity));
		    else {
		    InterfaceEntity[] results = (InterfaceEntity[])al_int.ToArray(typeof(InterfaceEntity));
		    InterfaceEntity[] olds = interfaces;
		    interfaces = new InterfaceEntity[results.Length + olds.Length];
		    Array.Copy(results, 0, interfaces, 0, results.Length);
		    Array.Copy(olds, 0, interfaces, results.Length, olds.Length);
			}

			// Check interfaces

			foreach (ClassEntity ce in classes)
				ce.CheckImplementedInterfaces();
		}
		}
}
