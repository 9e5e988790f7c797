/*
 * Checks which types Model.Load takes from an assembly, and how it records members, methods and
 * interface links. Canvas lives in the test assembly but implements an interface from the fixture
 * assembly. Loading the two assemblies one after the other shows that a later load keeps earlier
 * classes and links them to interfaces that arrive later.
 */
using System;
using System.Linq;
using Fixtures;
using Xunit;

namespace dotnet2xmi.Tests {
	/// <summary>
	/// Implements a fixture interface from another assembly, so the link exists only once that
	/// assembly is loaded too.
	/// </summary>
	public class Canvas : IDrawable {
		public void Draw() {
		}
	}

	public class ModelTests {
		internal static ClassEntity Class(Model model, Type t) {
			// Single throws if the type is missing or recorded twice.
			return model.classes.Single(c => c.class_type == t);
		}

		[Fact]
		public void AddAssemblyLoadsTypesMembersAndImplementedInterfaces() {
			Model model = new Model();
			model.Load(typeof(Shape).Assembly);

			// Only the three fixture classes are listed; the type the compiler adds for the sides
			// initializer is left out.
			Assert.Equal(new[] {"Circle", "Point", "Shape"}, model.classes.Select(c => c.name).OrderBy(n => n));
			Assert.Equal(new[] {"IDrawable", "IScalable"}, model.interfaces.Select(i => i.name).OrderBy(n => n));

			ClassEntity shape = Class(model, typeof(Shape));
			MemberEntity origin = shape.members.Single(m => m.name == "origin");
			Assert.Equal(typeof(Point), origin.member_type);
			Assert.Equal(Visibility.Public, origin.visibility);
			Assert.False(origin.is_static);
			Assert.True(shape.members.Single(m => m.name == "count").is_static);
			Assert.Equal(Visibility.Private, shape.members.Single(m => m.name == "sides").visibility);
			MethodEntity create = shape.methods.Single(m => m.name == "Create");
			Assert.True(create.is_static);
			Assert.Equal(Visibility.Public, create.visibility);
			Assert.Equal(Visibility.Private, shape.methods.Single(m => m.name == "Reset").visibility);
			// Circle does not list Draw, which Shape declares, so methods seem to hold declared
			// ones only.
			Assert.DoesNotContain(Class(model, typeof(Circle)).methods, m => m.name == "Draw");

			string drawable = model.FindInterfaceId(typeof(IDrawable));
			string scalable = model.FindInterfaceId(typeof(IScalable));
			// Interface links are id strings, and Circle's list also holds IDrawable, which it
			// gets through Shape.
			Assert.Equal(new[] {drawable}, shape.interfaces);
			Assert.Equal(new[] {drawable, scalable}.OrderBy(i => i), Class(model, typeof(Circle)).interfaces.OrderBy(i => i));
		}

		[Fact]
		public void LaterLoadAppendsAndLinksEarlierClassesToItsInterfaces() {
			Model model = new Model();
			model.Load(typeof(Canvas).Assembly);
			ClassEntity canvas = Class(model, typeof(Canvas));
			int before = model.classes.Length;
			// Empty for now, because IDrawable's assembly is not loaded yet.
			Assert.Empty(canvas.interfaces);

			model.Load(typeof(Shape).Assembly);

			Assert.Equal(before + 3, model.classes.Length);
			// After the second load, the newly loaded classes sit at the front of the array.
			Assert.Equal(typeof(Shape).Assembly, model.classes[0].class_type.Assembly);
			// The earlier ClassEntity is kept as the same object and is not rebuilt.
			Assert.Same(canvas, Class(model, typeof(Canvas)));
			Assert.Equal(new[] {model.FindInterfaceId(typeof(IDrawable))}, canvas.interfaces);
		}
	}
}
