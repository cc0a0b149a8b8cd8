/*
 * Builds a renderable mesh in the object's local space from its PolygonCollider2D outline, adding
 * a MeshRenderer and MeshFilter if they are absent. Collider points become vertices, a
 * Triangulator supplies the triangle indices, and the UVs stretch the collider's bounds over the 0
 * to 1 range. The collider is switched on only while this runs.
 */
using UnityEngine;

public class CreateMeshFromPolygonCollider : MonoBehaviour
{
    private int _objectID;

    public void CreateMesh()
    {
        bool meshFilterValid = false;
        // When the stored instance ID differs from this object's, the existing shared mesh is
        // cloned below, so the rebuild writes into a copy rather than into the mesh that was
        // assigned before.
        if (_objectID != gameObject.GetInstanceID())
        {
            _objectID = gameObject.GetInstanceID();
            meshFilterValid = true;
        }

        PolygonCollider2D collider = GetComponent<PolygonCollider2D>();
        if (collider == null)
        {
            return;
        }
        // Collider bounds are empty while the collider is disabled, so it is enabled before they
        // are read.
        collider.enabled = true;

        Bounds bounds = collider.bounds;
        // The bounds come in world space, so the center is mapped into local space and the extents
        // are divided by the lossy scale to match the local vertices.
        bounds.center = transform.InverseTransformPoint(bounds.center);
        bounds.extents = new Vector3(bounds.extents.x / transform.lossyScale.x, bounds.extents.y / transform.lossyScale.y, bounds.extents.z / transform.lossyScale.z);

        MeshRenderer meshRenderer = gameObject.GetComponent<MeshRenderer>();
        if (meshRenderer == null)
        {
            meshRenderer = gameObject.AddComponent<MeshRenderer>();
        }

        MeshFilter meshFilter = gameObject.GetComponent<MeshFilter>();
        if (meshFilter != null && meshFilterValid && meshFilter.sharedMesh != null)
        {
            Mesh clonedMesh = Instantiate(meshFilter.sharedMesh);
            meshFilter.mesh = clonedMesh;
        }
        if (meshFilter == null)
        {
            meshFilter = gameObject.AddComponent<MeshFilter>();
        }

        Mesh valueToUse = meshFilter.sharedMesh == null ? new Mesh() : meshFilter.sharedMesh;
	
        Triangulator tr = new Triangulator(collider.points);
        int[] indices = tr.Triangulate();
	
        Vector3[] vertices = new Vector3[collider.points.Length];
        Vector2[] uvs = new Vector2[collider.points.Length];
        for (int i = 0; i < collider.points.Length; i++)
        {
            // Adding the offset moves points from collider space into the transform's local space,
            // which is the mesh's space.
            vertices[i] = collider.points[i] + collider.offset;
            // Example: with center x 0 and extent 2, a vertex at x 2 gives 0.5*2/2+0.5 = 1, and a
            // vertex at x -2 gives 0.
            uvs[i] = new Vector2(0.5f * (vertices[i].x - bounds.center.x) / bounds.extents.x + 0.5f, 0.5f * (vertices[i].y - bounds.center.y) / bounds.extents.y + 0.5f);
        }
        
        // Vertices are set before triangles because Unity rejects triangle indices beyond the
        // current vertex count.
        valueToUse.vertices = vertices;
        valueToUse.triangles = indices;
        valueToUse.uv = uvs;

        valueToUse.RecalculateBounds();
        valueToUse.RecalculateNormals();

        meshFilter.sharedMesh = valueToUse;

        collider.enabled = false;
    }
}
