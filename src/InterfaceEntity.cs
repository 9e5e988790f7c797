/*
 * Reads a reflected type's name and its declared methods, public and non-public, instance ones
 * before static ones; ClassEntity extends it with fields.
 */
using System;
using System.Reflection;
using System.Collections;

namespace dotnet2xmi {

			public class InterfaceEntity : NamedEntity {
			public Type class_type;
			public MethodEntity[] methods;

			void LoadMethods(ArrayList al, MethodInfo[] mia) {
					MethodEntity new_m;
					foreach (MethodInfo mi in mia) {
						new_m = new MethodEntity();
						new_m.Load(mi, this);
						new_m.is_static = mi.IsStatic;
						// Any non-public method, protected or internal ones included, is stored as
						// Private.
						new_m.visibility = Visibility.Public;
						if (!mi.IsPublic)
							new_m.visibility = Visibility.Private;
						al.Add(new_m);																	
					}
				}

			public virtual void Load(Type t) {
					class_type = t;
					// Name is the simple name without namespace, while lookups by Type compare
					// FullName instead.
					name = t.Name;

					ArrayList al = new ArrayList();

					// Load the declared instance and static methods
					LoadMethods(al, t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic));   
					LoadMethods(al, t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic));   

					methods = (MethodEntity[])al.ToArray(typeof(MethodEntity));
				}
		}

}
