// Small types for the tests: Model.Load reads this assembly as 'Add assembly' reads a picked file.
namespace Fixtures {
	public interface IDrawable {
		void Draw();
	}

	public interface IScalable {
		void Scale(double factor);
	}

	public class Point {
		public int x;
	}

	public class Shape : IDrawable {
		public Point origin;
		public static int count;
		// A constant array initializer makes the compiler add <PrivateImplementationDetails>.
		static int[] sides = {3, 4, 5, 6, 8, 10, 12};
		public string Title { get; set; }

		public void Draw() {
		}

		public static Shape Create() {
			return new Shape();
		}

		void Reset() {
		}
	}

	public class Circle : Shape, IScalable {
		public void Scale(double factor) {
		}
	}
}
