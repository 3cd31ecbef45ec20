using UnityEngine;

/// <summary>
/// Obstacle that halves a touching player's speed for about ten seconds, timing at most two players
/// at once; when a timer ends, speed is set to 20 rather than the earlier value.
/// </summary>
public class BunScript : MonoBehaviour {
	GameObject object1;
	GameObject object2;
	int end_time_1;
	int end_time_2;

	void Start () {
		object1 = null;
		object2 = null;
		end_time_1 = 0;
		end_time_2 = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if (object1 != null) {
			float time_diff = end_time_1 - Time.time;
			if(time_diff < 0)
			{
				object1.GetComponent<Movement>().speed = 20.0f;
				end_time_1 = 0;
				object1 = null;
			}
		}
		if (object2 != null) {
			float time_diff = end_time_2 - Time.time;
			if(time_diff < 0)
			{
				object2.GetComponent<Movement>().speed = 20.0f;
				end_time_2 = 0;
				object2 = null;
			}
		}
	}
	
	void OnTriggerEnter (Collider col) {
		if (col.gameObject.tag == "Player") 
		{ 
			col.gameObject.GetComponent<Movement>().speed = col.gameObject.GetComponent<Movement>().speed * 0.5f;
			
			// Slot one is reused once its timer has been cleared to zero, and a player already in
			// slot one has its timer restarted there.
			if(object1 == null || end_time_1 == 0 || object1 == col.gameObject)
			{
				object1 = col.gameObject;
				// The int cast truncates Time.time, so entering at 12.7 gives an end of 22, a
				// slowdown of 9.3 s.
				end_time_1 = (int)Time.time + 10;
			}
			else
			{
				object2 = col.gameObject;
				end_time_2 = (int)Time.time + 10;
			}
		}
	}
}
