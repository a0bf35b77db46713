using UnityEngine;
using ProBuilder2.Common;

public class HighlightNearestFace : MonoBehaviour {
	public float travel = 50f;

	public float speed = 0.2f; // multiplier influences movement speed

	private pb_Object target;

	private pb_Face nearest;		// Stored in case we need to reset the color

	void Start() {
		// Create a flat plane
		target = pb_ShapeGenerator.PlaneGenerator( travel, travel, 25, 25, Axis.Up);

		// Set the faces to the default texture
		target.SetFaceMaterial(target.faces, pb_Constant.DefaultMaterial);

		// The center of the plane is in the corner, so we'll move it to be
		// planted on the XZ axis.
		target.transform.position = new Vector3(travel *.5f, 0f, travel *.5f);

		// Set the ProBuilder mesh up to display the new plane.
		target.ToMesh();

		target.Refresh(); // Calculates UV, collisions, and renders.

		var cam = Camera.main;
		cam.transform.position = new Vector3(25f, 40f, 0f);
		cam.transform.localRotation = Quaternion.Euler(new Vector3(65f, 0f, 0f));
	}

	void Update() {
		// Travel based on the Perlin Noise distribution
		float moving_time = Time.time * speed;
		// Perlin noise stays roughly within 0..1, so the point wanders over 0..travel on X and Z
		// at height 2. The +1 offset keeps Z from tracking X.
		Vector3 target_position = new Vector3(
			Mathf.PerlinNoise(moving_time, moving_time) * travel,
			2f, 
			Mathf.PerlinNoise(moving_time+1f, moving_time+1f) * travel);

		transform.position = target_position;

		if(target == null) {
			Debug.LogWarning("Missing the ProBuilder Mesh target!");
			return;
		}

		// Convert Position to the "local" position of the plane we are targeting
		Vector3 plane_position = target.transform.InverseTransformPoint(transform.position);

		// Clear the old highlight first, because nearest is overwritten by the search below.
		if(nearest != null)
			target.SetFaceColor(nearest, Color.white);
			
		// faces[0] is read before the loop, so the plane needs at least one face.
		int n = target.faces.Length;
		float distance = Mathf.Infinity;
		nearest = target.faces[0];

		for(int i = 0; i < n; i++)
		{
			// The point and the vertices are both in the plane's local space, so the plane's
			// transform does not affect the comparison.
			var dist = Vector3.Distance(plane_position, FaceCenter(target, target.faces[i]) );

			if(dist < distance) {
				distance = dist;
				nearest = target.faces[i];
			}
		}

		target.SetFaceColor(nearest, Color.blue);
		// Colour changes reach the mesh only here, after both SetFaceColor calls.
		target.RefreshColors();
	}

	// Locates a Face on the plane
	// geometric center -- smaller, more contained faces have less distance
	private Vector3 FaceCenter(pb_Object pb, pb_Face face)
	{
		Vector3[] _verts = pb.vertices;
		Vector3 v = Vector3.zero;

		foreach(int i in face.distinctIndices)
		{
			v.x += _verts[i].x;
			v.y += _verts[i].y;
			v.z += _verts[i].z;
		}
		
		// The centre is the average of the distinct vertices. Corners (0,0,0), (2,0,0), (0,0,2)
		// and (2,0,2) give (1,0,1).
		float len = face.distinctIndices.Length;
		v.x /= len;
		v.y /= len;
		v.z /= len;

		return v;
	}
}
