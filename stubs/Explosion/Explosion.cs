// Stand-in for the explosion effect on the city briefing's explosion object (a particle
// renderer): it draws no particles; the Explode message marks it exploded and shows its renderer.
using UnityEngine;

public class Explosion : MonoBehaviour
{
	// Set once Explode has been received.
	public bool exploded { get; private set; }

	void Explode()
	{
		exploded = true;
		if (renderer != null)
			renderer.enabled = true;
	}
}
