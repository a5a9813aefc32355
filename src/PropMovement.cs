/*
 * Moves its object each frame along a set direction, destroying it outside a fixed rectangle.
 */
using UnityEngine;

public class PropMovement : MonoBehaviour {
/*----------------PRIVATE VARIABLES----------------*/
	private Vector2 _direction;
	private float _speed;

/*----------------MAIN METHODS----------------*/
	public void SetMovementOptions(ref Vector2 direction, float speed) {
		_direction = direction;
		_speed = speed;
	}

/*----------------UPDATE METHODS----------------*/
	private void Update() {
		// Unscaled delta time keeps props moving while Time.timeScale is zero.
		transform.Translate(_direction * Time.unscaledDeltaTime * _speed);

		if (transform.position.x < -25 || transform.position.x > 25 || transform.position.y < -13.5f || transform.position.y > 13.5f) {
			Destroy(gameObject);
		}
	}
}
