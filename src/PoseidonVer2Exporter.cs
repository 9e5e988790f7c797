/*
 * Writes the model as one XMI 1.2 document string of UML elements. Export writes a header, then
 * each class with its attributes, operations, generalization and interface realizations, then the
 * realize stereotype and the interfaces, then composition associations, and finally closes the
 * open elements. Everything goes through one StringBuilder that Export resets, so each call
 * returns a full document. Entities keep the ids they got at construction, while associations,
 * generalizations and abstractions draw fresh ids on every call.
 */
using System;
using System.Text;
using System.Security;

namespace dotnet2xmi {
		public enum Visibility {Public, Private, Protected};


public class PoseidonVer2Settings {
		
		public PoseidonVer2Settings() {
		}
		
		// Represent reference-based types as composition associations
		public bool members_as_compositions = true;
		
		// Represents members with arrays as aggregations
		public bool member_arrays_as_aggregations = false;
	}

	public class PoseidonVer2Exporter {

		/// <summary>
		/// Shared by every Output method; they append in call order, so the order of calls in
		/// Export is the order of the document.
		/// </summary>
		StringBuilder sb = new StringBuilder();

		/// <summary>
		/// Allocated once per export; the Abstractions written by OutputClass refer to it before
		/// the Stereotype that bears it appears.
		/// </summary>
		string realization_id;

		Model model;
		PoseidonVer2Settings settings;

		/// <summary>
		/// Export reads the model's class and interface arrays directly; before any assembly is
		/// loaded they are empty and the document holds an empty model.
		/// </summary>
		public PoseidonVer2Exporter(Model _model, PoseidonVer2Settings _settings) {
			// Both checks run before any field is set, so a failed construction never yields an
			// exporter with a null model or settings.
			if (_model == null)
				throw new ApplicationException("Model object cannot be null.");
			if (_settings == null)
				throw new ApplicationException("Settings object cannot be null.");

			model = _model;
			settings = _settings;
		}

		void OutputMethod(MethodEntity me) {
			string st =
@"
            <UML:Operation xmi.id = '{0}' name = '{1}'
              visibility = '{2}' isSpecification = 'false' ownerScope = '{3}'
              isQuery = 'false' concurrency = 'sequential' isRoot = 'false' isLeaf = 'false'
              isAbstract = 'false'>              
            </UML:Operation>";

			// ownerScope is 'classifier' for static methods and 'instance' otherwise, and the
			// lowercased enum gives 'public' or 'private'. Escape replaces XML special characters,
			// apostrophes included, which matters because every attribute is single-quoted.
			sb.AppendFormat(st, me.id, SecurityElement.Escape(me.name), me.visibility.ToString().ToLower(), me.is_static?"classifier":"instance" );
		}
		void OutputMemberSimple(MemberEntity me) {
			string st =
@"
            <UML:Attribute xmi.id='{0}' name='{1}' visibility='{3}' isSpecification='false' ownerScope='{4}'>
            <UML:StructuralFeature.type>
            <UML:DataType xmi.idref='{2}'/>
            </UML:StructuralFeature.type>
            </UML:Attribute>";

			// Arguments follow index order, not the template's reading order: {2} is the type
			// reference slot, {3} the visibility and {4} the scope.
			sb.AppendFormat(st, me.id, SecurityElement.Escape(me.name), "", me.visibility.ToString().ToLower(),me.is_static?"classifier":"instance" );
		}

		void OutputInterface(InterfaceEntity ie) {
				string st =
@"
                <UML:Interface xmi.id = '{0}' name = '{1}' visibility = 'public'
                isSpecification = 'false' isRoot = 'false' isLeaf = 'false' isAbstract = 'false'>";
				sb.AppendFormat(st, ie.id, SecurityElement.Escape(ie.name));

				// Output methods
				sb.Append("<UML:Classifier.feature>");
					foreach (MethodEntity me in ie.methods)  {
						if (me != null)
							OutputMethod(me);					
					}
				sb.Append("</UML:Classifier.feature>");
				// Close the class
				sb.Append("</UML:Interface>");

		}

		void OutputCompositions(ClassEntity ce) {
			string id;

			foreach (MemberEntity me in ce.members) {
						if (me==null)
							continue;

						// Look for member as class
						id=ce.model.FindClassId(me.member_type);
						// Class ids are tried first, then interface ids.
						if (id==null)
							id=ce.model.FindInterfaceId(me.member_type);

						// Can't output type if its not a class
						if (id!=null && !me.member_type.IsValueType && !me.member_type.IsEnum && settings.members_as_compositions)  {
							OutputComposition(ce, me, id);
						}
			}
		}

		void OutputComposition(ClassEntity ce, MemberEntity me, string member_type_id) {

				string st =
@"
                <UML:Association xmi.id = '{0}' isSpecification = 'false'
                isRoot = 'false' isLeaf = 'false' isAbstract = 'false'>
                <UML:Association.connection>
                    <UML:AssociationEnd xmi.id = '{1}' name = '{9}'
                    visibility = 'public' isSpecification = 'false' isNavigable = 'true' ordering = 'unordered'
                    aggregation = 'composite' targetScope = 'instance' changeability = 'changeable'>
                    <UML:AssociationEnd.multiplicity>
                        <UML:Multiplicity xmi.id = '{2}'>
                        <UML:Multiplicity.range>
                            <UML:MultiplicityRange xmi.id = '{3}' lower = '1'
                            upper = '1'/>
                        </UML:Multiplicity.range>
                        </UML:Multiplicity>
                    </UML:AssociationEnd.multiplicity>
                    <UML:AssociationEnd.participant>
                        <UML:Class xmi.idref = '{4}'/>
                    </UML:AssociationEnd.participant>
                    </UML:AssociationEnd>
                    <UML:AssociationEnd xmi.id = '{5}' visibility = 'public'
                    isSpecification = 'false' isNavigable = 'true' ordering = 'unordered' aggregation = 'none'
                    targetScope = 'instance' changeability = 'changeable'>
                    <UML:AssociationEnd.multiplicity>
                        <UML:Multiplicity xmi.id = '{6}'>
                        <UML:Multiplicity.range>
                            <UML:MultiplicityRange xmi.id = '{7}' lower = '1'
                            upper = '1'/>
                        </UML:Multiplicity.range>
                        </UML:Multiplicity>
                    </UML:AssociationEnd.multiplicity>
                    <UML:AssociationEnd.participant>
                        <UML:Class xmi.idref = '{8}'/>
                    </UML:AssociationEnd.participant>
                    </UML:AssociationEnd>
                </UML:Association.connection>
                </UML:Association>

                ";

				// Seven fresh ids go to the association, both ends, their multiplicities and their
				// ranges. {4} puts the owning class on the end named after the member and marked
				// composite, {8} puts the member's type on the other end, and both ends are fixed
				// at 1..1.
				sb.AppendFormat(st,
					NamedEntity.NewId,
					NamedEntity.NewId,
					NamedEntity.NewId,
					NamedEntity.NewId,
					ce.id,
					NamedEntity.NewId,
					NamedEntity.NewId,
					NamedEntity.NewId,
					member_type_id,
					SecurityElement.Escape(me.name));
		}

		void OutputClass(ClassEntity ce) {
				string id,st =
@"
                <UML:Class xmi.id = '{0}' name = '{1}' visibility = 'public'
                isSpecification = 'false' isRoot = 'false' isLeaf = 'false' isAbstract = 'false' isActive = 'false'>";
				sb.AppendFormat(st, ce.id, SecurityElement.Escape(ce.name));

				// Output members
				sb.Append("<UML:Classifier.feature>");
					foreach (MemberEntity me in ce.members)  {
						if (me==null)
							continue;
						id=model.FindClassId(me.member_type);
						if (id==null)
							id=model.FindInterfaceId(me.member_type);
						// Skips the members that OutputCompositions writes as associations: the
						// field's type is a loaded class or interface, is not a value type or
						// enum, and the setting is on. For example, a field of a loaded class type
						// becomes an association, while an int field becomes an Attribute.
						if (id!=null && !me.member_type.IsValueType && !me.member_type.IsEnum && settings.members_as_compositions)
							continue;
						OutputMemberSimple(me);
					}
					

					// Output methods
					foreach (MethodEntity me in ce.methods)  {
						if (me != null)
							OutputMethod(me);
						
					}
				sb.Append("</UML:Classifier.feature>");
				// Close the class
				sb.Append("</UML:Class>\n\n");

				// Output generalization
				id = model.FindClassId(ce.class_type.BaseType);

				if (id!=null) {
				st = @"<UML:Generalization xmi.id = '{0}' isSpecification = 'false'>
                    <UML:Generalization.child><UML:Class xmi.idref = '{1}'/></UML:Generalization.child>
                    <UML:Generalization.parent><UML:Class xmi.idref = '{2}'/></UML:Generalization.parent>
                    </UML:Generalization>" + "\n\n";
				// The Generalization gets a fresh id; {1} is the child class and {2} its base.
				sb.AppendFormat(st, NamedEntity.NewId, ce.id, id);
				}

				// Output interfaces
				foreach (string i in ce.interfaces) {
				st =
@"
                <UML:Abstraction xmi.id = '{0}' isSpecification = 'false'>
                    <UML:ModelElement.stereotype><UML:Stereotype xmi.idref = '{1}'/></UML:ModelElement.stereotype>
                    <UML:Dependency.client><UML:Class xmi.idref = '{2}'/></UML:Dependency.client>
                    <UML:Dependency.supplier><UML:Interface xmi.idref = '{3}'/></UML:Dependency.supplier>
                </UML:Abstraction>" + "\n\n";
				sb.AppendFormat(st, NamedEntity.NewId, realization_id, ce.id, i);
				}

		}

		public string Export() {
			// Reset so that a second Export on the same exporter does not repeat the first
			// document.
			sb = new StringBuilder();

			// String with placeholders
			string st =
@"<?xml version = '1.0' encoding = 'UTF-8' ?>
                        <XMI xmi.version = '1.2' xmlns:UML = 'org.omg.xmi.namespace.UML' timestamp = '{1}'>
                        <XMI.header>
                            <XMI.documentation>
                            <XMI.exporter>dotnet2xmi</XMI.exporter>
                            <XMI.exporterVersion>1.0</XMI.exporterVersion>
                            </XMI.documentation>
                        </XMI.header>

                        <XMI.content>

                            <UML:Model xmi.id = '{0}' name = 'model 1' isSpecification = 'false'
                            isRoot = 'false' isLeaf = 'false' isAbstract = 'false'>
                                <UML:Namespace.ownedElement>
                        ";
			// {0} is the model's own id and {1} the local time in sortable 's' format.
			sb.AppendFormat(st, model.id, System.DateTime.Now.ToString("s"));

			// The classes' Abstractions name the 'realize' stereotype written after them
			realization_id = NamedEntity.NewId;

			// Output classes
			foreach (ClassEntity ce in model.classes) 
				OutputClass(ce);


				// Stereotype for interface realization (output only when there are interfaces)
				if (model.interfaces.Length > 0) {
				// A class can only hold interface ids when this array is non-empty, since
				// FindInterfaceId searches it, so every Abstraction's stereotype reference finds
				// this element.
				sb.AppendFormat(@"
                    <UML:Stereotype xmi.id = '{0}' name = 'realize' isSpecification = 'false' isRoot = 'false' isLeaf = 'false' isAbstract = 'false'>
                        <UML:Stereotype.baseClass>Abstraction</UML:Stereotype.baseClass>
                    </UML:Stereotype>", realization_id);
					// Output interfaces
					foreach (InterfaceEntity ie in model.interfaces) 
						OutputInterface(ie);
				}


			// Output compositions
			foreach (ClassEntity ce in model.classes) {
				// Associations are written after every class and interface, so each participant id
				// has already appeared earlier in the document.
				OutputCompositions(ce);
			}



			// Finalize the xml document
			sb.Append("</UML:Namespace.ownedElement></UML:Model></XMI.content></XMI>");

			// The result is returned, not kept; callers write it out themselves, as MainForm does
			// to a UTF-8 file.
			return sb.ToString();
		}
		}
	
}
