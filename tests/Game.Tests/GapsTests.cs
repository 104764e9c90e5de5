/*
 * Checks a two-bone IK solver and a subdividing mesh builder by stepping the engine by hand. The
 * constructor resets the engine, so every test starts from an empty scene.
 */
using UnityEngine;
using Xunit;

public class GapsTests
{
    public GapsTests() { Engine.Reset(); }

    [Fact]
    public void ArmWithinReachPutsElbowOnBothCirclesOnThePoleSide()
    {
        GameObject arm = new GameObject("Arm");
        // In this first pose both segments are √2 long, and the asserts below expect those lengths
        // to hold after the target moves.
        Transform root = new GameObject("Root").transform, elbow = new GameObject("Elbow").transform, target = new GameObject("Target").transform;
        root.position = Vector3.zero;
        elbow.position = new Vector3(1, 1, 0);
        target.position = new Vector3(2, 0, 0);
        IK2D ik = arm.AddComponent<IK2D>();
        ik.m_Root = root; ik.m_Elbow = elbow; ik.m_Target = target;
        ik.m_PoleVector = new Vector3(0, 1, 0);
        Engine.Step();

        // Both circles of radius √2 meet at x 0.8 and y ±√(2 − 0.64) ≈ ±1.166. The pole vector (0,
        // 1) picks the upper point, and 1.6 is within the full reach of 2√2 ≈ 2.83, so the target
        // keeps its position.
        target.position = new Vector3(1.6f, 0, 0);
        Engine.Step();

        Assert.Equal(Mathf.Sqrt(2), Vector2.Distance(elbow.position, root.position), 3);
        Assert.Equal(Mathf.Sqrt(2), Vector2.Distance(elbow.position, target.position), 3);
        Assert.True(elbow.position.y > 0);
        Assert.Equal(new Vector3(1.6f, 0, 0), target.position);
    }

    [Fact]
    public void CubeMeshIsSubdividedSixTimesWithinItsCorners()
    {
        CreateCube cube = new GameObject("Cube").AddComponent<CreateCube>();
        Engine.Step();
        // The first step has run Start, which filled m_GroundVertexes, so corners 1 and 2 can be
        // moved here.
        cube.m_GroundVertexes[1].localPosition = new Vector3(1, 0, 0);
        cube.m_GroundVertexes[2].localPosition = new Vector3(1, 1, 0);

        cube.CreateMesh();

        Mesh mesh = cube.GetComponent<MeshFilter>().sharedMesh;
        // Six halvings give 64 cells a side, so 64 × 64 = 4096 quads of two triangles with three
        // indices each, on a grid of 65 × 65 vertices.
        Assert.Equal(2 * 4096 * 3, mesh.triangles.Length);
        Assert.Equal(65 * 65, mesh.vertices.Length);
        Assert.All(mesh.vertices, v => Assert.InRange(v.x, 0f, 1f));
        Assert.Contains(new Vector3(0.5f, 0.5f, 0), mesh.vertices);

        // A copy already has its points; its Start adds none, so its mesh builds from four corners again.
        CreateCube copy = Object.Instantiate(cube);
        Engine.Step();
        Assert.Equal(4, copy.m_GroundVertexes.Count);
        copy.CreateMesh();
        Assert.Equal(65 * 65, copy.GetComponent<MeshFilter>().sharedMesh.vertices.Length);
    }
}
