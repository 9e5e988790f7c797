/*
 * Checks that exporting the fixture assembly produces XMI that parses as XML and carries the
 * expected features, generalizations, realizations and compositions. Export loads the model,
 * exports it, parses the text into doc and sets up the "UML" prefix in ns. Value then runs XPath
 * queries against that parsed document, so Value must only be called after Export.
 */
using System;
using System.Xml;
using Fixtures;
using Xunit;

namespace dotnet2xmi.Tests {
	public class ExporterTests {
		Model model = new Model();
		XmlDocument doc = new XmlDocument();
		/// <summary>
		/// Stays null until Export runs, so queries made without Export cannot use the "UML"
		/// prefix.
		/// </summary>
		XmlNamespaceManager ns;

		/// <summary>
		/// Loads the fixture assembly and exports it as the form does; parsing fails on an
		/// unescaped name such as '&lt;Title&gt;k__BackingField'.
		/// </summary>
		string Export(PoseidonVer2Settings settings) {
			model.Load(typeof(Shape).Assembly);
			string xmi = new PoseidonVer2Exporter(model, settings).Export();
			doc.LoadXml(xmi);
			ns = new XmlNamespaceManager(doc.NameTable);
			ns.AddNamespace("UML", "org.omg.xmi.namespace.UML");
			return xmi;
		}

		string Value(string xpath) {
			// A missing node throws here rather than failing an assertion, so checks for absence
			// call SelectSingleNode and Assert.Null instead.
			return doc.SelectSingleNode(xpath, ns).Value;
		}

		[Fact]
		public void ExportWritesClassesRealizationsAndCompositionsAsXmi() {
			string xmi = Export(new PoseidonVer2Settings());
			string shape = model.FindClassId(typeof(Shape));
			string point = model.FindClassId(typeof(Point));
			// The output must not hold a literal backslash followed by 'n'.
			Assert.DoesNotContain("\\n", xmi);

			string features = "//UML:Class[@xmi.id='" + shape + "']/UML:Classifier.feature/";
			Assert.Equal("public", Value(features + "UML:Attribute[@name='count']/@visibility"));
			Assert.Equal("classifier", Value(features + "UML:Attribute[@name='count']/@ownerScope"));
			// The auto-property Title shows up as its compiler-made backing field, which is a
			// private instance attribute.
			Assert.Equal("private", Value(features + "UML:Attribute[@name='<Title>k__BackingField']/@visibility"));
			Assert.Equal("instance", Value(features + "UML:Attribute[@name='<Title>k__BackingField']/@ownerScope"));
			// With default settings the Point-typed field origin is not an attribute; it becomes
			// an association end, which is checked further down.
			Assert.Null(doc.SelectSingleNode(features + "UML:Attribute[@name='origin']", ns));
			Assert.Equal("private", Value(features + "UML:Operation[@name='Reset']/@visibility"));
			Assert.Equal("instance", Value(features + "UML:Operation[@name='Reset']/@ownerScope"));
			Assert.Equal("classifier", Value(features + "UML:Operation[@name='Create']/@ownerScope"));

			Assert.Equal(shape, Value("//UML:Generalization[UML:Generalization.child/UML:Class/@xmi.idref='"
				+ model.FindClassId(typeof(Circle)) + "']/UML:Generalization.parent/UML:Class/@xmi.idref"));

			string realization = "//UML:Abstraction[UML:Dependency.client/UML:Class/@xmi.idref='" + shape + "']/";
			// The realization points to the 'realize' stereotype by id, so the two ids must match.
			Assert.Equal(Value("//UML:Stereotype[@name='realize']/@xmi.id"), Value(realization + "UML:ModelElement.stereotype/UML:Stereotype/@xmi.idref"));
			Assert.Equal(model.FindInterfaceId(typeof(IDrawable)), Value(realization + "UML:Dependency.supplier/UML:Interface/@xmi.idref"));

			string ends = "//UML:Association/UML:Association.connection[UML:AssociationEnd[@name='origin']]/";
			// The first end is the composite whole, Shape, and the second is the part, Point.
			Assert.Equal("composite", Value(ends + "UML:AssociationEnd[1]/@aggregation"));
			Assert.Equal(shape, Value(ends + "UML:AssociationEnd[1]/UML:AssociationEnd.participant/UML:Class/@xmi.idref"));
			Assert.Equal(point, Value(ends + "UML:AssociationEnd[2]/UML:AssociationEnd.participant/UML:Class/@xmi.idref"));
		}

		[Fact]
		public void WithoutCompositionsMembersAreAttributesOnly() {
			PoseidonVer2Settings settings = new PoseidonVer2Settings();
			// Turning this off puts origin back among the attributes and leaves no associations at
			// all.
			settings.members_as_compositions = false;
			Export(settings);

			Assert.NotNull(doc.SelectSingleNode("//UML:Class[@xmi.id='" + model.FindClassId(typeof(Shape))
				+ "']/UML:Classifier.feature/UML:Attribute[@name='origin']", ns));
			Assert.Null(doc.SelectSingleNode("//UML:Association", ns));
		}

		[Fact]
		public void ExportBeforeAnyLoadWritesAnEmptyModel() {
			// The doc is loaded without calling Export, so ns is unset and these queries avoid the
			// prefix by using local-name().
			doc.LoadXml(new PoseidonVer2Exporter(model, new PoseidonVer2Settings()).Export());
			Assert.NotNull(doc.SelectSingleNode("//*[@name='model 1']"));
			Assert.Null(doc.SelectSingleNode("//*[local-name()='Class']"));
		}

		[Fact]
		public void ConstructorRefusesNullModelOrSettings() {
			// Null arguments are reported as ApplicationException, not ArgumentNullException.
			Assert.Throws<ApplicationException>(() => new PoseidonVer2Exporter(null, new PoseidonVer2Settings()));
			Assert.Throws<ApplicationException>(() => new PoseidonVer2Exporter(model, null));
		}
	}
}
