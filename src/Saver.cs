/*
 * Holds the high score and the music flag, and survives scene reloads through DontDestroyOnLoad.
 */
using UnityEngine;

[System.Serializable]
public class Saver : MonoBehaviour
{
	public int highscore;

	public bool music = true;

	public virtual void Start()
	{
		UnityEngine.Object.DontDestroyOnLoad(gameObject);
	}

	public virtual void Update()
	{
	}
}
