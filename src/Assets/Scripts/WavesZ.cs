/*
 * Ripples a mesh in z with concentric waves centered at x = 2, y = 2. Start caches the vertices,
 * records the rest z from the first vertex, and precomputes each vertex's phase offset from its
 * distance to that center. Each Update advances a shared phase and sets z for every vertex
 * strictly inside the min and max x and y bounds. The update runs only when the frame took at most
 * 1/55 second.
 */
using UnityEngine;

public class WavesZ : MonoBehaviour {

    public float freq1 = 0.1f;
    public float amp1 = 0.01f;   // amplitude of the wave
    public float waveLength1 = 0.05f;

    Mesh mesh;
    Vector3[] vertices;
    float[] distances;

    /// <summary>
    /// Every animated vertex oscillates around this one z value, so the mesh is assumed to be flat
    /// at rest.
    /// </summary>
    float originalZ;

    const float PI2 = (2 * Mathf.PI);

    float phase;

    public float minX = -70;
    public float minY = -70;
    public float maxX = 70;
    public float maxY = 70;

    float refreshRate = 1.0f / 55.0f;

    // Use this for initialization
    void Start () {
        MeshFilter filter = GetComponent<MeshFilter>();
        if (filter == null)
        {
            Debug.Log("No mesh filter");
            return;
        }

        mesh = filter.mesh;
        vertices = mesh.vertices;

        originalZ = vertices[0].z;
        CalcDistances();
    }
	
	// Update is called once per frame
	void Update ()
    {
		// A frame slower than 1/55 second leaves the mesh unchanged, so the phase also pauses
		// until frames are fast again.
		if(Time.deltaTime <= refreshRate)
        {
            CalcWave();
        }
	}

    void CalcWave()
    {
        // With freq1 at 0.1, the phase gains 0.2 pi per second, which is one full cycle every 10
        // seconds.
        phase += Time.deltaTime * freq1 * PI2;

        // Wrapping at 2 pi keeps the phase small, so float precision does not degrade over long
        // sessions.
        if(phase > PI2)
        {
            phase -= PI2;
        }

        for (int i = 0; i < vertices.Length; i++)
        {
            Vector3 v = vertices[i];

            // Vertices on or outside any of the four bounds keep their current z. With the
            // defaults, that is anything at or beyond ±70.
            if(v.x <= minX)
            {
                continue;
            }
            
            if(v.y <= minY)
            {
                continue;
            }

            if(v.x >= maxX)
            {
                continue;
            }

            if(v.y >= maxY)
            {
                continue;
            }

            v.z = originalZ + amp1 * Mathf.Sin(phase + distances[i]);
            vertices[i] = v;
        }

        mesh.vertices = vertices;
    }

    public void CalcDistances()
    {
        distances = new float[vertices.Length];

        for(int i = 0;i < vertices.Length;i++)
        {
            Vector3 v = vertices[i];

            // This is the squared distance in the xy plane from the point (2, 2).
            float d = (v.x - 2) * (v.x - 2) + (v.y - 2) * (v.y - 2);
            d = (float)System.Math.Sqrt(d);
            d /= waveLength1;

            // Only the fractional part of distance divided by waveLength1 is kept. For example, a
            // distance of 0.12 with wavelength 0.05 gives 2.4, which becomes 0.4 and then 0.8 pi.
            int i1 = Mathf.FloorToInt(d);
            d -= i1;
            distances[i] = d * PI2;
        }
    }
}
