using System;

namespace Noise
{
// OpenSimplex gradient noise. The point is placed on a square (2D) or cubic (3D) lattice that is squished
// along its main diagonal; each lattice vertex within reach adds the dot product of its gradient with the
// offset to the point, weighted by (2 - squared distance)^4, which falls to zero smoothly at the edge of
// its reach. The seed shuffles which gradient each vertex gets.
public class OpenSimplexNoise {
	private const double Stretch2D = -0.211324865405187; // (1 / sqrt(2 + 1) - 1) / 2
	private const double Squish2D = 0.366025403784439;   // (sqrt(2 + 1) - 1) / 2
	private const double Stretch3D = -1.0 / 6.0;         // (1 / sqrt(3 + 1) - 1) / 3
	private const double Squish3D = 1.0 / 3.0;           // (sqrt(3 + 1) - 1) / 3
	private const double Norm2D = 47;
	private const double Norm3D = 103;
	private const long DefaultSeed = 0;

	private static readonly double[] gradients2D = { 5, 2, 2, 5, -5, 2, -2, 5, 5, -2, 2, -5, -5, -2, -2, -5 };
	private static readonly double[] gradients3D = Gradients3D ();

	private readonly short[] perm = new short[256];

	public OpenSimplexNoise () : this (DefaultSeed) {
	}

	public OpenSimplexNoise (long seed) {
		var source = new short[256];
		for (short i = 0; i < 256; i++) {
			source[i] = i;
		}
		// Fisher–Yates shuffle driven by a 64-bit linear congruential step; in the default
		// unchecked context the multiply wraps on overflow.
		for (int i = 255; i >= 0; i--) {
			seed = seed * 6364136223846793005L + 1442695040888963407L;
			int r = (int)((seed + 31) % (i + 1));
			// The seed is signed, so the remainder can be negative; adding i + 1 keeps r in 0..i.
			if (r < 0) {
				r += i + 1;
			}
			perm[i] = source[r];
			source[r] = source[i];
		}
	}

	public double Evaluate (double x, double y) {
		// Floor, not a cast, so negative coordinates round down: Floor(-0.5) is -1, where a cast
		// gives 0.
		double stretch = (x + y) * Stretch2D;
		int xsb = (int)Math.Floor (x + stretch);
		int ysb = (int)Math.Floor (y + stretch);
		double value = 0;
		// Visits vertices from one before to two after the base vertex on each axis; only those
		// with attn above zero add.
		for (int xsv = xsb - 1; xsv <= xsb + 2; xsv++) {
			for (int ysv = ysb - 1; ysv <= ysb + 2; ysv++) {
				double squish = (xsv + ysv) * Squish2D;
				double dx = x - xsv - squish;
				double dy = y - ysv - squish;
				double attn = 2 - dx * dx - dy * dy;
				if (attn > 0) {
					// & 0xFF wraps negative coordinates into 0..255; & 0x0E gives an even index
					// 0..14, so g + 1 stays inside the table.
					int g = perm[(perm[xsv & 0xFF] + ysv) & 0xFF] & 0x0E;
					attn *= attn;
					value += attn * attn * (gradients2D[g] * dx + gradients2D[g + 1] * dy);
				}
			}
		}
		return value / Norm2D;
	}

	public double Evaluate (double x, double y, double z) {
		double stretch = (x + y + z) * Stretch3D;
		int xsb = (int)Math.Floor (x + stretch);
		int ysb = (int)Math.Floor (y + stretch);
		int zsb = (int)Math.Floor (z + stretch);
		double value = 0;
		for (int xsv = xsb - 1; xsv <= xsb + 2; xsv++) {
			for (int ysv = ysb - 1; ysv <= ysb + 2; ysv++) {
				for (int zsv = zsb - 1; zsv <= zsb + 2; zsv++) {
					double squish = (xsv + ysv + zsv) * Squish3D;
					double dx = x - xsv - squish;
					double dy = y - ysv - squish;
					double dz = z - zsv - squish;
					double attn = 2 - dx * dx - dy * dy - dz * dz;
					if (attn > 0) {
						// perm values are 0..255, so % 24 picks one of the 24 gradients and * 3
						// its first component.
						int g = perm[(perm[(perm[xsv & 0xFF] + ysv) & 0xFF] + zsv) & 0xFF] % 24 * 3;
						attn *= attn;
						value += attn * attn * (gradients3D[g] * dx + gradients3D[g + 1] * dy + gradients3D[g + 2] * dz);
					}
				}
			}
		}
		return value / Norm3D;
	}

	// One component of 11 and two of 4, with the 11 on each axis and every sign
	private static double[] Gradients3D () {
		var gradients = new double[72];
		for (int i = 0; i < 24; i++) {
			for (int axis = 0; axis < 3; axis++) {
				double sign = ((i >> axis) & 1) == 0 ? 1 : -1;
				// i / 8 picks the axis of the 11 and the low three bits of i the signs: i = 10
				// gives (4, -11, 4).
				gradients[i * 3 + axis] = sign * (axis == i / 8 ? 11 : 4);
			}
		}
		return gradients;
	}
}
}
