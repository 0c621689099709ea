/*
 * Moves the object every physics step: on a rail it advances along z at 0.75 × speed per second;
 * otherwise speed grows by 6 per second and it falls along y.
 */
using UnityEngine;

public class Gravity : MonoBehaviour {

	public float speed;
	public bool railing;

	void  FixedUpdate (){
		if (railing) {
						float z = transform.position.z + Time.deltaTime * 0.75f * speed;
						transform.position = new Vector3 (transform.position.x,
			                                 transform.position.y,
			                                 z);
		}
		else
				{
						speed += Time.deltaTime * 6;
			float y = transform.position.y - Time.deltaTime * speed;
			transform.position = new Vector3 (transform.position.x,
			               y,
			               transform.position.z);


				}
	}
	void Main () {
		
	}
}
