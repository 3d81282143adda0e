using UnityEngine;

public class Coin : MonoBehaviour {

	float duration;
	float timer = 10;

	void OnEnable () {
		// Restart the countdown on every enable, so reused coins get full time.
		duration = timer;
	}
	
	// Update is called once per frame
	void Update () {
		duration -= Time.deltaTime;
		if (duration <= 0)
		{
			Deactivate();
		}
	}

	void Deactivate()
	{
		gameObject.SetActive(false);
	}
}
