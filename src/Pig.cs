using UnityEngine;

/// <summary>
/// Jumpy, the main character: runs right at a steady speed while the game is playing, and dies on
/// touching fire or a ditch.
/// </summary>
public class Pig : MonoBehaviour
{
	public PigTypeOfDeath typeOfDeath;
	public float speed = 8f;
	
	void Update()
	{
		if (GameManager.GameState == State.Playing)
		{
			transform.position += new Vector3(speed * Time.deltaTime, 0f, 0f);
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (GameManager.GameState != State.Playing)
		{
			return;
		}
		if (other.tag == "Fire")
		{
			GameManager.Instance.pigDied(PigTypeOfDeath.FellFire);
		}
		else if (other.tag == "Ditch")
		{
			GameManager.Instance.pigDied(PigTypeOfDeath.FellDitch);
		}
	}
}
