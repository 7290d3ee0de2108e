/*
 * Moves the object along local z at 0.8 units/second, then destroys it two real-time seconds after
 * Start.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {
	float startTime;
	void Start () {
		startTime = Time.realtimeSinceStartup;
	}

	void Update () {
		if(Time.realtimeSinceStartup - startTime < 2.0f){
			transform.Translate(new Vector3(0,0,1)*0.8f*Time.deltaTime);
		}
		else{
			Destroy(this.gameObject);
		}
	}
}
