/*
 * Loads the scene named in SceneName as soon as this component starts, replacing the current
 * scene.
 */
using UnityEngine;

public class LoadScene : MonoBehaviour
{
	public string SceneName;
	
	private void Start ()
	{
          Application.LoadLevel(SceneName);
	}
}
