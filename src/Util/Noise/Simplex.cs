/*
 * Samples static 3D and 2D simplex noise, and every Noise and Noise2D overload reads the shared
 * default-constructed generator.
 */
using System;
using Unity.Mathematics;

namespace Noise
{
public class Simplex {
	#region Static Functionality

	private static OpenSimplexNoise noise;
	public static readonly OpenSimplexNoise noise2;

	static Simplex () {
		noise = new OpenSimplexNoise ();
		// The second generator's seed comes from the clock tick count, so it varies from run to
		// run.
		long seed = DateTime.Now.Ticks;
		noise2 = new OpenSimplexNoise (((seed << 1) | (seed >> 63)));
	}

	public static double Noise (double x, double y, double z) {
		return noise.Evaluate (x, y, z);
	}

	public static double Noise2D (double x, double y)
	{
		return noise.Evaluate(x, y);
	}

	public static float Noise(float3 position)
	{
		return (float)noise.Evaluate(position.x, position.y, position.z);
	}



	#endregion
}
}
