/*
 * Animates a mesh by moving each vertex along a sine wave on every axis. Start copies the mesh's
 * vertices and wraps each one in a WaterVertex that keeps its rest position and phase. Each Update
 * recomputes every vertex from the current time and writes the array back to the mesh. The wave is
 * skipped on frames slower than 55 fps.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds one vertex's rest position, and uses that same position as its phase so that neighboring
/// vertices ripple out of step.
/// </summary>
public class WaterVertex
{
    Vector3 phase;
    Vector3 vertex;

    public WaterVertex(Vector3 vertex, Vector3 waveScale)
    {
        this.phase = new Vector3(vertex.x, vertex.y, vertex.z);
        this.vertex = vertex;
    }

    public Vector3 Update(float time, Vector3 waveScale, Vector3 waveSpeed)
    {
        // Each axis swings by up to waveScale around the rest position. For example, with
        // waveScale.y 0.1 and waveSpeed.y 2, y repeats every pi seconds.
        return new Vector3(vertex.x + waveScale.x * Mathf.Sin(phase.x + time * waveSpeed.x),
                           vertex.y + waveScale.y * Mathf.Sin(phase.y + time * waveSpeed.y),
                           vertex.z + waveScale.z * Mathf.Sin(phase.z + time * waveSpeed.z));
    }
}

public class Waterfall : MonoBehaviour
{
    public Vector3 waveScale;
    public Vector3 waveSpeed;

    List<WaterVertex> waterVertices = new List<WaterVertex>();
    Mesh mesh;
    Vector3[] vertices;

    const float PI2 = (2 * Mathf.PI);

    void Start ()
    {
        MeshFilter filter = GetComponent<MeshFilter>();
        if (filter == null)
        {
            Debug.Log("No mesh filter");
            return;
        }

        mesh = filter.mesh;
        // mesh.vertices returns a copy, so changes to this array only appear once it is assigned
        // back.
        vertices = mesh.vertices;

        CreateWaterVertexList();
    }

    void CreateWaterVertexList()
    {
        for(int i = 0;i < vertices.Length;i++)
        {
            waterVertices.Add(new WaterVertex(vertices[i], waveScale));
        }
    }


    void Update ()
    {
        // When a frame takes longer than 1/55 second, the wave holds still for that frame. For
        // example, a 0.02 s frame means 50 fps, so it is skipped.
        if(1f / Time.deltaTime < 55f)
        {
            return;
        }

        UpdateWave();
    }

    void UpdateWave()
    {
        for (int i = 0; i < vertices.Length; i++)
        {
            // waterVertices was built from this same array, so both have the same length and the
            // same order.
            vertices[i] = waterVertices[i].Update(Time.time, waveScale, waveSpeed);
        }

        mesh.vertices = vertices;
    }
}
