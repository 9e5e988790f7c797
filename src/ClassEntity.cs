/*
 * Turns a reflected class into its declared methods and fields, and later into the ids of the
 * model's interfaces it implements. Load runs first, from Model.Load, and
 * CheckImplementedInterfaces needs the model's interface array already merged.
 */
using System;
using System.Reflection;
using System.Collections;

namespace dotnet2xmi {

			public class ClassEntity : InterfaceEntity {
			public MemberEntity[] members;
			public string[] interfaces;

			public void CheckImplementedInterfaces() {
				// GetInterfaces also returns interfaces inherited through base types, but only
				// those found in the model keep an id. For example, a class implementing
				// IDisposable and a loaded IFoo ends up with IFoo's id alone.
				Type[] it = class_type.GetInterfaces();
				ArrayList al = new ArrayList();

				foreach (Type t in it) {
					string id;

					id = model.FindInterfaceId(t);

					if (id==null)
						continue;

					al.Add(id);
				}
				
				interfaces = (string[])al.ToArray(typeof(string));
			}

			void LoadMembers(ArrayList al, FieldInfo[] mia) {
					MemberEntity new_m;
					foreach (FieldInfo mi in mia) {
						if (mi.MemberType != MemberTypes.Field && mi.MemberType != MemberTypes.Property)
							continue;

						new_m = new MemberEntity();
						new_m.Load(mi, this);
						new_m.visibility = mi.IsPublic?Visibility.Public:Visibility.Private;
						new_m.is_static = mi.IsStatic;
						al.Add(new_m);																	
					}
				}

			public override void Load(Type t) {
					ArrayList al;

					al = new ArrayList();

					// base.Load sets class_type, name and methods before the fields are read.
					base.Load(t);

					// Load the declared instance and static fields
					LoadMembers(al, t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic));   
					LoadMembers(al, t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic));   

					members = (MemberEntity[])al.ToArray(typeof(MemberEntity));

				}
		}

}
