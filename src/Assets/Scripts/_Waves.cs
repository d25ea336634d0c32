/*
 * Ripples a mesh in z with concentric waves centered at x = 2, y = 2, without moving its outer
 * border. Start caches the vertices, and GetSides finds the smallest and largest x and y. Each
 * Update skips any vertex lying exactly on one of those extremes and sets the others' z from time
 * and distance. It runs only on frames at 55 fps or faster.
 */
using UnityEngine;

public class waves : MonoBehaviour {

    Mesh mesh;
    Vector3[] vertices;

    const float PI2 = (2 * Mathf.PI);

    public float freq1 = 0.1f;
    public float amp1 = 0.01f;   // amplitude of the wave
    public float waveLength1 = 0.05f;

    /// <summary>
    /// These start at opposite extremes, so the first vertex GetSides checks replaces all four
    /// values.
    /// </summary>
    float minX = 99999;
    float minZ = 99999;
    float maxX = -99999;
    float maxZ = -99999;
    
	void Start () {
        MeshFilter filter = GetComponent<MeshFilter>();
        if (filter == null)
        {
            Debug.Log("No mesh filter");
            return;
        }

        mesh = filter.mesh;
        vertices = mesh.vertices;

        GetSides();
    }
	
	void Update ()
    {
		if(1f / Time.deltaTime < 55f)
        {
            return;
        }

        CalcWave();
	}

    void CalcWave()
    {
        // The time offset is counted in cycles, so with freq1 at 0.1 the wave repeats every 10
        // seconds.
        float off = Time.time * freq1;

        for (int i = 0; i < vertices.Length; i++)
        {
            Vector3 v = vertices[i];
            
            // Border vertices are matched by exact equality with the extremes read from the same
            // array, so the mesh outline stays fixed. The names with Z hold y values.
            if(v.x == minX || v.y == minZ || v.x == maxX || v.y == maxZ)
            {
                continue;
            }

            float d = (v.x - 2) * (v.x - 2) + (v.y - 2) * (v.y - 2);               
            d = (float)System.Math.Sqrt(d);
            d /= waveLength1;

            int i1 = Mathf.FloorToInt(d);
            // Only the fraction of a wavelength is kept. For example, a distance of 0.12 with
            // wavelength 0.05 gives 0.4 of a cycle.
            d -= i1;

            // z is set outright around 0 rather than offset from its rest value, so inner vertices
            // swing between -amp1 and +amp1.
            v.z = amp1 * Mathf.Sin((off + d) * PI2);
            vertices[i] = v;
        }

        mesh.vertices = vertices;
    }

    /// <summary>
    /// This scans every vertex once and records the extreme x and y values that CalcWave uses to
    /// recognize the border.
    /// </summary>
    void GetSides()
    {
        for (int i = 0; i < vertices.Length; i++)
        {
            Vector3 v = vertices[i];
            if(v.x < minX)
            {
                minX = v.x;
            }
            if(v.y < minZ)
            {
                minZ = v.y;
            }
            if(v.x > maxX)
            {
                maxX = v.x;
            }
            if(v.y > maxZ)
            {
                maxZ = v.y;
            }
        }
    }
}
